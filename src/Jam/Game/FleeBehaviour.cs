/*
 * While the player is inside the detection radius, makes an enemy run straight away from the
 * player on the ground plane at sprint speed. A Perlin noise value swings the heading by up to
 * plus or minus _PanicAngle degrees, so the path wobbles smoothly instead of being a straight
 * line.
 */
using Unity.Mathematics;
using UnityEngine;

namespace Jam.Game
{
    public sealed class FleeBehaviour : AbstractBehaviour
    {
        [SerializeField] private float _PanicAngle = 15;
        [SerializeField] private float _NoiseSpeed = 1;

        private float _Noise;

        /// <summary>
        /// Distance is measured in 3D, including height, and must be strictly below the radius.
        /// </summary>
        protected override bool CanRunInternal(Enemy enemy, PlayerController player)
        {
            return math.distance(enemy.transform.position, player.transform.position) < enemy.Config.detectionRadius;
        }

        protected override void OnStartInternal(Enemy enemy, PlayerController player)
        {
           
        }
        protected override void OnStopInternal(Enemy enemy, PlayerController player)
        {
            // Velocity is zeroed on stop because VelocityApply keeps applying the last velocity it
            // was given.
            enemy.SetVelocity(Vector3.zero);
        }
        protected override void OnUpdateInternal(Enemy enemy, PlayerController player, float deltaTime)
        {
            // The noise sample advances at _NoiseSpeed units per second, so the heading drifts
            // gradually rather than jumping.
            _Noise += Time.deltaTime * _NoiseSpeed;
            var playerPos = player.transform.position;
            // Both heights are zeroed so the flee direction stays horizontal.
            playerPos.y = 0;
            var enemyPos = enemy.transform.position;
            enemyPos.y = 0;
            var direction = enemyPos - playerPos;
            direction = ModifyDirectionByNoise(direction);
            enemy.SetVelocity(direction.normalized * enemy.Config.sprintSpeed);
        }
        private Vector3 ModifyDirectionByNoise(Vector3 initialDirection)
        {
            // The noise is remapped to about -1..1. With _PanicAngle 15, a sample of 0.75 gives
            // 0.5 and a 7.5 degree turn about the up axis.
            float noiseValue = Mathf.PerlinNoise(_Noise, 0f) * 2 - 1; 
            Quaternion rotation = Quaternion.AngleAxis(noiseValue * _PanicAngle, Vector3.up);
            return (rotation * initialDirection).normalized;
        }
    }
}
