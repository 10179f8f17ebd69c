/*
 * Picks a uniformly random point within _Radius of the seed on the horizontal plane, always at
 * height zero whatever the seed's y.
 */
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "SimplePositionGeneratorSO", menuName = "Jam/Spawning/RadiusPositionGeneratorSO")]
    public class RadiusPositionGeneratorSO : PositionGeneratorSO
    {
        [SerializeField] private float _Radius; 

        public override Vector3 GetPosition(Vector3 seed)
        {
            return GetRandomPointXZ(seed, _Radius);
        }
        private Vector3 GetRandomPointXZ(Vector3 center, float radius)
        {
            // For example, seed (10, 3, 5) with offset (1, -2) gives (11, 0, 3).
            Vector2 randomPoint = Random.insideUnitCircle * radius;
            return new Vector3(center.x + randomPoint.x, 0, center.z + randomPoint.y);
        }
    }
}
