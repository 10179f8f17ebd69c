/*
 * On Awake, hands its assigned GlobalConfig asset to ConfigAPI, so ConfigAPI.Global returns it, or
 * null if unassigned.
 */
using UnityEngine;

namespace Jam.Config
{
    public sealed class ConfigInitialize : MonoBehaviour
    {
        [SerializeField]
        private GlobalConfig _GlobalConfig;

        private void Awake()
        {
            ConfigAPI.InitializeGlobalConfig(_GlobalConfig);
        }
    }
}
