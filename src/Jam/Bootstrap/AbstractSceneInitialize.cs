/*
 * Base for components that SceneLoader awaits after their scene loads.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace Jam.Bootstrap
{
    public abstract class AbstractSceneInitialize : MonoBehaviour
    {
        public abstract Task<bool> InitializeAsync();
    }
}
