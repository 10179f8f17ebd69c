/*
 * Start runs after Awake, so a SceneLoaderInitialize in the same scene has already initialized
 * SceneAPI.
 */
using Jam.Enumerators;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

namespace Jam.Bootstrap
{
    internal sealed class LoadInitialScene : MonoBehaviour
    {
        [SerializeField] private EScene _Scene = default;

        private void Start() => SceneAPI.LoadScene(_Scene);
    }
}
