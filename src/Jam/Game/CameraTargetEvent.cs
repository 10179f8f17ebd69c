/*
 * Shared asset holding a follow and a look-at transform, which scene components read as one
 * Cinemachine CameraTarget and are told about through OnChange.
 */
using System;
using Unity.Cinemachine;
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "CameraTarget", menuName = "Jam/CameraTarget")]
    public sealed class CameraTargetEvent : ScriptableObject
    {
        [SerializeField] private Transform _LookAt;
        [SerializeField] private Transform _Follow;

        public event Action OnChange;

        public Transform Follow => _Follow;
        public Transform LookAt => _LookAt;

        /// <summary>
        /// A new CameraTarget is built on every read, so it always reflects the latest setter
        /// calls.
        /// </summary>
        public CameraTarget Target =>
            new CameraTarget { TrackingTarget = Follow, LookAtTarget = LookAt };

        public void Raise()
        {
            OnChange?.Invoke();
        }

        /// <summary>
        /// Neither setter raises OnChange, so callers set both targets and then call Raise once, as
        /// CameraTargetSet does.
        /// </summary>
        public void SetLookAt(Transform target)
        {
            _LookAt = target;
        }
        public void SetFollow(Transform target)
        {
            _Follow = target;
        }
    }
}
