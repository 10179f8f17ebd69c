/*
 * Switches between Addressables scenes so that one described scene and its dependency scenes are
 * loaded at a time. A switch unloads the current scene and then its dependencies. It then loads
 * the new scene's dependencies additively and runs their AbstractSceneInitialize components.
 * Finally it loads the scene itself additively, runs its initializers and makes it Unity's active
 * scene, with each step awaiting the previous one. Per-scene state lives in a SceneHandle that the
 * constructor builds once per id, and the load handles stored there on one switch are what the
 * next switch unloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jam.Enumerators;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace Jam.Bootstrap
{
    internal sealed class SceneLoader
    {
        /// <summary>
        /// Mutable record for one id; the dependency arrays are sized to the description's
        /// Dependencies and indexed in the same order.
        /// </summary>
        private class SceneHandle
        {
            public SceneDescription description;
            public AsyncOperationHandle<SceneInstance> loadHandle;
            public AsyncOperationHandle<SceneInstance> unloadHandle;
            public AsyncOperationHandle<SceneInstance>[] loadDependencyHandles;
            public AsyncOperationHandle<SceneInstance>[] unloadDependencyHandles;
        }

        private Dictionary<EScene, SceneHandle> _Scenes;

        private SceneHandle _ActiveHandle = default;

        private bool _Loading = default;
        internal bool Loading => _Loading;

        internal SceneLoader(SceneDescription[] scenes)
        {
            _Scenes = new Dictionary<EScene, SceneHandle>();
            foreach (SceneDescription description in scenes)
            {
                // A duplicate id is logged and skipped, so the first description with that id
                // wins.
                if (_Scenes.ContainsKey(description.Id))
                {
                    Debug.LogError($"Trying to Initialize multiple Scenes with same ID. Id:[{description.Id}]");
                    continue;
                }

                SceneHandle handle = new SceneHandle
                {
                    description = description,
                    loadDependencyHandles = new AsyncOperationHandle<SceneInstance>[description.Dependencies.Length],
                    unloadDependencyHandles = new AsyncOperationHandle<SceneInstance>[description.Dependencies.Length]
                };

                _Scenes.Add(description.Id, handle);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id that has no description. _Loading is set before
        /// the unload, so a request made during the unload is kept as pending.
        /// </summary>
        internal async Task LoadSceneAsync(EScene scene)
        {
            _Loading = true;
            Log("Unloading.", _ActiveHandle);
            await UnloadSceneInternalAsync(_ActiveHandle);
            Log("Unload Complete.", _ActiveHandle);
            _ActiveHandle = null;

            // Reuses the id's existing SceneHandle; its new load handles overwrite the ones from
            // any earlier visit.
            _ActiveHandle = _Scenes[scene];

            Log("Loading", _ActiveHandle);
            await LoadSceneInternalAsync(_ActiveHandle);
            Log("Load Complete.", _ActiveHandle);

            // The scene was loaded additively, so it is made active explicitly once loading and
            // initialization are done.
            SceneManager.SetActiveScene(_ActiveHandle.loadHandle.Result.Scene);
            _Loading = false;
        }

        private void Log(string message, SceneHandle handle)
        {
            string handleName = handle != null ? $"[{handle.description.name}]" : "[None]";
            Debug.Log($"Loader::{message}. Handle:{handleName}");
        }

        private async Task UnloadSceneInternalAsync(SceneHandle scene)
        {
            if (scene == null)
            {
                return;
            }

            // The scene is unloaded first, and its dependency scenes only after that unload
            // completes.
            await UnloadSceneAsync(scene);
            await UnloadSceneDependenciesAsync(scene);
        }

        private async Task LoadSceneInternalAsync(SceneHandle scene)
        {
            // Dependency scenes are loaded and initialized before the scene itself is loaded, so
            // the scene's initializers run with them present.
            await LoadSceneDependenciesAsync(scene);
            await InitializeSceneDependenciesAsync(scene);
            await LoadScene(scene);
            await InitializeScene(scene);
        }

        private Task UnloadSceneDependenciesAsync(SceneHandle scene)
        {
            // Uses the load handles from the last LoadSceneDependenciesAsync; with no dependencies
            // the loop is skipped and Task.WhenAll over an empty set completes at once.
            for (int i = 0; i < scene.loadDependencyHandles.Length; i++)
            {
                scene.unloadDependencyHandles[i] =
                    Addressables.UnloadSceneAsync(scene.loadDependencyHandles[i]);
            }

            return Task.WhenAll(scene.unloadDependencyHandles.Select(handle => handle.Task));
        }

        private Task UnloadSceneAsync(SceneHandle scene)
        {
            scene.unloadHandle = Addressables.UnloadSceneAsync(scene.loadHandle);
            

            return scene.unloadHandle.Task;
        }

        private Task LoadSceneDependenciesAsync(SceneHandle scene)
        {
            for (int i = 0; i < scene.description.Dependencies.Length; i++)
            {
                string sceneDependency = scene.description.Dependencies[i];
                // Dependencies start loading together; index i of the handle array matches key i,
                // so keys [A, B] fill slots 0 and 1.
                scene.loadDependencyHandles[i] = Addressables.LoadSceneAsync(sceneDependency, LoadSceneMode.Additive);
            }

            return Task.WhenAll(scene.loadDependencyHandles.Select(handle => handle.Task));
        }

        private Task InitializeSceneDependenciesAsync(SceneHandle scene)
        {
            List<Task<bool>> initTasks = new List<Task<bool>>();
            foreach (AsyncOperationHandle<SceneInstance> handle in scene.loadDependencyHandles)
            {
                // Initializers of all dependency scenes are started together and awaited as one
                // group.
                initTasks.AddRange(InitializeScene(handle));
            }

            return Task.WhenAll(initTasks);
        }

        private Task LoadScene(SceneHandle scene)
        {
            scene.loadHandle = Addressables.LoadSceneAsync(scene.description.Scene, LoadSceneMode.Additive);
            return scene.loadHandle.Task;
        }

        private Task InitializeScene(SceneHandle scene)
        {
            // Task.WhenAll enumerates the deferred sequence once, which is when each
            // InitializeAsync is called.
            return Task.WhenAll(InitializeScene(scene.loadHandle));
        }

        private TComponent[] GetComponents<TComponent>(GameObject[] source) where TComponent : Component
        {
            List<TComponent> all = new List<TComponent>();
            foreach (GameObject go in source)
            {
                // GetComponentsInChildren includes the root itself and by default skips inactive
                // objects.
                all.AddRange(go.GetComponentsInChildren<TComponent>());
            }

            return all.ToArray();
        }

        private IEnumerable<Task<bool>> InitializeScene(AsyncOperationHandle<SceneInstance> handle)
        {
            GameObject[] rootObjects = handle.Result.Scene.GetRootGameObjects();
            AbstractSceneInitialize[] initializers = GetComponents<AbstractSceneInitialize>(rootObjects);
            // Lazy: InitializeAsync runs only when the returned sequence is enumerated, once per
            // enumeration.
            return initializers.Select(init => init.InitializeAsync());
        }
    }
}
