using System;
using UnityEngine;

namespace Jam.Utils
{
    /// <summary>
    /// Tells its handlers when this object is destroyed, since a destroyed object gets no trigger
    /// exit.
    /// </summary>
    public sealed class OnDestroyCallback : MonoBehaviour
    {
        public event Action<GameObject> Value;

        private void OnDestroy()
        {
            Value?.Invoke(gameObject);
        }
    }
}
