using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;

namespace Jam.Bootstrap
{
    internal sealed class BootstrapUtils
    {
        public static bool ValidateSceneReference(AssetReference reference)
        {
#if UNITY_EDITOR
            Debug.Assert(reference != null, $"Invalid Scene Reference: {reference}.");
            Debug.Assert(reference == null || reference.OperationHandle.IsValid() == false, $"Scene Reference Already Initialized: {reference}.");
            if (reference == null || reference.OperationHandle.IsValid() || reference.RuntimeKeyIsValid() == false)
            {
                Debug.LogError($"Invalid Scene reference. Reference={reference}.", reference?.editorAsset);
                return false;
            }
#endif

            return true;
        }
    }
}
