/*
 * Keeps a Cinemachine camera's targets in step with a shared CameraTargetEvent asset, copying them
 * on enable and again whenever the asset raises OnChange.
 */
using Unity.Cinemachine;
using UnityEngine;

namespace Jam.Game
{
    public sealed class CameraTargetApply : MonoBehaviour
    {
        [SerializeField] private CameraTargetEvent _Target;
        [SerializeField] private CinemachineCamera _Camera;
        private void OnEnable()
        {
            _Target.OnChange += OnTargetChange;
            // Applies the asset's current targets straight away instead of waiting for the next
            // Raise.
            OnTargetChange();
        }
        private void OnDisable()
        {
            _Target.OnChange -= OnTargetChange;
        }
        private void OnTargetChange()
        {
            _Camera.Target = _Target.Target;
        }
    }
}
