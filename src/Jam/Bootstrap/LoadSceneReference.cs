/*
 * Loads one Addressables scene as soon as its object wakes, using the serialized mode, and can
 * make that scene the active scene once it has loaded. When destroyed, it unloads an additively
 * loaded scene and releases the stored handle if that handle is still valid.
 */
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace Jam.Bootstrap
{
    internal sealed class LoadSceneReference : MonoBehaviour
    {
        [SerializeField] private AssetReference _Scene = default;
        [SerializeField] private LoadSceneMode _Mode = default;
        [SerializeField] private bool _SetActive = default;
        private AsyncOperationHandle<SceneInstance> _Handle = default;

        private void Awake() => LoadInternal();

        private async void LoadInternal()
        {
            _Handle = _Scene.LoadSceneAsync(_Mode);

            // Without activation, the load is started but not awaited.
            if (_SetActive == false)
            {
                return;
            }

            await _Handle.Task;
            SceneManager.SetActiveScene(_Handle.Task.Result.Scene);
        }

        private void OnDestroy()
        {
            // A Single-mode load closes the other scenes, so nothing is unloaded here.
            if (_Mode == LoadSceneMode.Single)
            {
                return;
            }

            _Scene.UnLoadScene();

            if (_Handle.IsValid())
            {
                _Handle.Release();
            }
        }
    }
}
