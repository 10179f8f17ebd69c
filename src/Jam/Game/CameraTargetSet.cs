/*
 * On enable, points both the follow and look-at targets of the shared asset at one transform, then
 * raises the change event so listeners apply it.
 */
using UnityEngine;

namespace Jam.Game
{
    public sealed class CameraTargetSet : MonoBehaviour
    {
        [SerializeField] private CameraTargetEvent _Target;
        [SerializeField] private Transform _CameraTarget;
        private void OnEnable()
        {
            _Target.SetFollow(_CameraTarget);
            _Target.SetLookAt(_CameraTarget);
            _Target.Raise();
        }
    }
}
