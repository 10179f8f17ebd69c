using System;
using System.Collections;
using UnityEngine;

namespace Jam.Utils
{
    /// <summary>
    /// Calls an action after a delay of game time, on this object's coroutines.
    /// </summary>
    public sealed class InvokeDelay : MonoBehaviour
    {
        public void InvokeDelayed(Action action, float delay)
        {
            StartCoroutine(InvokeAfter(action, delay));
        }

        private IEnumerator InvokeAfter(Action action, float delay)
        {
            float elapsed = 0f;
            while (elapsed < delay)
            {
                elapsed += Time.deltaTime;
                yield return null;
            }

            action();
        }
    }
}
