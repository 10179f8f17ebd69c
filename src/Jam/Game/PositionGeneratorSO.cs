/*
 * Base asset for picking spawn positions; Spawner passes its own position as the seed.
 */
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "PositionGeneratorSO", menuName = "Jam/Spawning/PositionGenerator")]
    public abstract class PositionGeneratorSO : ScriptableObject
    {
        public abstract Vector3 GetPosition(Vector3 seed);
    }
}
