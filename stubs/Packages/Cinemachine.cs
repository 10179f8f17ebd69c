// Stand-in for Unity's Cinemachine package, written from this project's calls; not Unity's code.
// The camera only holds its target: nothing is rendered.
using UnityEngine;

namespace Unity.Cinemachine
{
    public struct CameraTarget
    {
        public Transform TrackingTarget;
        public Transform LookAtTarget;
    }

    public class CinemachineCamera : MonoBehaviour
    {
        public CameraTarget Target;
    }
}
