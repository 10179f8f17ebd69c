/*
 * Static entry point for scene switches, backed by one SceneLoader that Initialize builds from the
 * descriptions. LoadScene starts a switch when none is running. Otherwise it stores the id as the
 * single pending request, overwriting any earlier one, and the running call starts that request
 * once its own load finishes. For example, asking for Game and then Menu during a load leaves only
 * Menu to run next. Initialize must run before LoadScene, since _Loader is used without a null
 * check.
 */
using System.Runtime.CompilerServices;
using Jam.Enumerators;
using UnityEngine;

namespace Jam.Bootstrap
{
    public static class SceneAPI
    {
        private static SceneLoader _Loader;
        private static EScene? _PendingScene;

        /// <summary>
        /// Runs on play start, before the first scene wakes, so static state from an earlier play
        /// session is not reused when domain reload is off.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        public static void Cleanup()
        {
            _Loader = null;
            _PendingScene = null;
        }

        internal static void Initialize(SceneDescription[] scenes)
        {
            _Loader = new SceneLoader(scenes);
        }

        public static async void LoadScene(EScene scene)
        {
            Debug.Log($"Test:: Load:{scene}. AlreadyLoading:{_Loader.Loading}.");
            if (_Loader.Loading == false)
            {
                Debug.Log($"Test:: Loading:{scene}. AlreadyLoading:{_Loader.Loading}.");
                await _Loader.LoadSceneAsync(scene);
                // This runs after the awaited load has cleared Loading, so the pending id starts a
                // fresh load instead of being queued again.
                TryLoadPending();
                return;
            }

            Debug.Log($"Test:: Pending:{scene}. AlreadyLoading:{_Loader.Loading}.");
            _PendingScene = scene;
        }

        private static void TryLoadPending()
        {
            if (_PendingScene.HasValue == false)
            {
                return;
            }
            EScene scene = _PendingScene.Value;
            _PendingScene = null;
            
            LoadScene(scene);
        }

        private class SceneHandle
        {
            public SceneDescription description;
            public UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<UnityEngine.ResourceManagement.ResourceProviders.SceneInstance> handle;
            public UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<UnityEngine.ResourceManagement.ResourceProviders.SceneInstance>[] dependencyHandles;
        }
    }
}
