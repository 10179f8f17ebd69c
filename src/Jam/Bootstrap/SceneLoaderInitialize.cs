/*
 * Passes its serialized scene descriptions to SceneAPI on Awake and clears SceneAPI's static state
 * when destroyed.
 */
using System;
using UnityEngine;

namespace Jam.Bootstrap
{
    public sealed class SceneLoaderInitialize : MonoBehaviour
    {
        [SerializeField] private SceneDescription[] _Scenes = Array.Empty<SceneDescription>();

        private void Awake() => SceneAPI.Initialize(_Scenes);

        private void OnDestroy() => SceneAPI.Cleanup();
    }
}
