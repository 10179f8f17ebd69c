/*
 * Fallback wandering for an enemy. It alternates between standing still for a random time and
 * walking at _IdleSpeed toward a random point on the ground plane, within a random radius of where
 * it stood. Its own run check returns true. On start a coin flip decides whether it begins by
 * waiting or by moving, and on stop it zeroes velocity.
 */
using UnityEngine;
using Unity.Mathematics;

namespace Jam.Game
{
    public sealed class IdleBehaviour : AbstractBehaviour
    {
        /// <summary>
        /// With the defaults, the radius is a fixed 2 units and the pause 1 second. With _IdleSpeed
        /// 0 the enemy never comes within 1 unit of a 2-unit target, so it stays in Move.
        /// </summary>
        [SerializeField] private float _MaxIdleRadius = 2f;
        [SerializeField] private float _MinIdleRadius = 2f;
        [SerializeField] private float _IdleSpeed = 0f;
        [SerializeField] private float _MinIdleStillDuration = 1f;
        [SerializeField] private float _MaxIdleStillDuration = 1f;

        [Space(5)]
        [Header("Readonly")]
        [SerializeField] private EState _State = EState.Idle;
        [SerializeField] private Vector3 _Target;
        [SerializeField] private float _ElapsedTime = 0f;
        [SerializeField] private float _IdleDuration = 0f;

        protected override bool CanRunInternal(Enemy enemy, PlayerController player)
        {
            return true;
        }
        protected override void OnUpdateInternal(Enemy enemy, PlayerController player, float deltaTime)
        {
            switch (_State)
            {
                case EState.Idle:
                    _ElapsedTime += deltaTime;
                    if (_ElapsedTime >= _IdleDuration)
                        StartMove(enemy);
                    break;
                case EState.Move:
                    // Arrival means within 1 unit, measured from this component's own transform in
                    // 3D.
                    if (math.distance(_Target, this.transform.position) < 1)
                    {
                        StartIdle(enemy);
                    }
                    else
                    {
                        var moveDir = (_Target - this.transform.position).normalized;
                        enemy.SetVelocity(moveDir * _IdleSpeed);
                    }
                    break;
            }
        }

        private void StartIdle(Enemy enemy)
        {
            _State = EState.Idle;
            _ElapsedTime = 0f;
            // Float Random.Range includes both ends, so equal minimum and maximum give a fixed
            // pause.
            _IdleDuration = UnityEngine.Random.Range(_MinIdleStillDuration, _MaxIdleStillDuration);
            enemy.SetVelocity(Vector3.zero);
        }
        private void StartMove(Enemy enemy)
        {
            _State = EState.Move;

            var radius = UnityEngine.Random.Range(_MinIdleRadius, _MaxIdleRadius);
            var randomDirection = UnityEngine.Random.insideUnitCircle;
            var direction = new Vector3(randomDirection.x, 0, randomDirection.y);

            // The direction is normalized, so the target lies exactly the chosen radius away. For
            // example, radius 2 gives a point 2 units off in a random horizontal direction.
            _Target = enemy.transform.position + direction.normalized * radius;
        }

        protected override void OnStartInternal(Enemy enemy, PlayerController player)
        {
            // Integer Random.Range excludes the upper bound, so this is an even choice between 0
            // and 1.
            if (UnityEngine.Random.Range(0,2) == 0)
            {
                StartIdle(enemy);
            }
            else
            {
                StartMove(enemy);
            }
        }
        protected override void OnStopInternal(Enemy enemy, PlayerController player)
        {
            enemy.SetVelocity(Vector3.zero);
        }
        private enum EState
        {
            Idle,
            Move
        }
    }
}
