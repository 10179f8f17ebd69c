/*
 * Moves a CharacterController each frame by the last velocity it was given, flattened to
 * horizontal. It adds its own gravity, which builds while the target is above a height limit and
 * resets at or below it. It turns the target to face the movement and emits a Move action event on
 * the parent object only when moving starts or stops.
 */
using Jam.Enumerators;
using Jam.Events;
using Jam.Events.JEvent;
using Unity.Mathematics;
using UnityEngine;

namespace Jam.Game
{
    public sealed class VelocityApply : MonoBehaviour
    {
        [SerializeField] private CharacterController _Character;
        [SerializeField] private Transform _Target;
        [SerializeField] private Vector3 _Velocity;
        [SerializeField] private float _Gravity = -9.81f;
        [SerializeField] private float _HeightLimit = 0.1f;

        private float _VerticalVelocity;
        private bool isMoving;

        /// <summary>
        /// The stored velocity is reapplied every frame until it is replaced, which is why
        /// behaviours set zero when they stop.
        /// </summary>
        public void ApplyVelocity(Vector3 velocity)
        {
            _Velocity = velocity;
        }
        private void Update()
        {
            var vel = _Velocity * Time.deltaTime;
            // Input velocity is per second and scaled here by the frame time; any y component is
            // dropped.
            vel.y = 0;

            // Grounding is judged by the target's world y against _HeightLimit. For example, at y
            // 0.5 with default gravity, vertical speed gains -9.81 per second.
            if (_Target.transform.position.y > _HeightLimit)
            {
                _VerticalVelocity += _Gravity * Time.deltaTime;
            }
            else
            {
                _VerticalVelocity = 0f; // Stop vertical velocity when grounded
            }

            var finalVelocity = vel + Vector3.up * _VerticalVelocity * Time.deltaTime;
            _Character.Move(finalVelocity); 

            // Uses the unflattened velocity, so a purely vertical input still counts as moving.
            var isActuallyMoving = math.length(_Velocity) > 0.01f;

            if (isActuallyMoving != isMoving)
            {
                isMoving = isActuallyMoving;
                EventAPI.Emit(new JActionEvent(this.transform.parent.gameObject, EAction.Move, isActuallyMoving));
            }

            if (isActuallyMoving)
            {
                // Facing uses the full stored velocity, including any y component.
                _Target.transform.forward = _Velocity;
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.white;
            Gizmos.DrawLine(transform.position, transform.position + transform.forward * 5);
        }
    }
}
