// Stand-in for Unity's Addressables and ResourceManagement packages, written from this project's calls;
// not Unity's code. A scene key loads what the host registered with Engine.RegisterScene; loads and
// unloads complete on a later frame.
using System;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public SceneInstance(Scene scene) => Scene = scene;

        public Scene Scene { get; }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        private readonly Operation _Operation;

        internal AsyncOperationHandle(Func<TObject> complete)
        {
            Operation operation = _Operation = new Operation();
            Engine.Later(() => operation.source.SetResult(complete()));
        }

        public Task<TObject> Task => _Operation?.source.Task;

        public TObject Result => _Operation != null && _Operation.source.Task.IsCompleted ? _Operation.source.Task.Result : default;

        public bool IsValid() => _Operation != null && _Operation.released == false;

        public void Release() => _Operation.released = true;

        private sealed class Operation
        {
            public readonly TaskCompletionSource<TObject> source = new TaskCompletionSource<TObject>();
            public bool released;
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single) =>
            new AsyncOperationHandle<SceneInstance>(() => new SceneInstance(Engine.OpenScene((string)key, loadMode)));

        /// <summary>
        /// The load handle passed in is never released here, so its IsValid stays true after the
        /// unload; Addressables' UnloadSceneAsync releases it by default.
        /// </summary>
        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(AsyncOperationHandle<SceneInstance> handle) =>
            new AsyncOperationHandle<SceneInstance>(() =>
            {
                Engine.CloseScene(handle.Result.Scene);
                return handle.Result;
            });
    }

    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID;
        private AsyncOperationHandle<SceneInstance> _Handle;

        public AssetReference()
        {
        }

        public AssetReference(string guid) => m_AssetGUID = guid;

        public AsyncOperationHandle<SceneInstance> LoadSceneAsync(LoadSceneMode loadMode = LoadSceneMode.Single) =>
            _Handle = Addressables.LoadSceneAsync(m_AssetGUID, loadMode);

        public AsyncOperationHandle<SceneInstance> UnLoadScene() => Addressables.UnloadSceneAsync(_Handle);
    }
}
