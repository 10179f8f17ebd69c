/*
 * Shared count of live enemies, raised and lowered by Enemy, that Spawner compares with a
 * configured maximum before spawning.
 */
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "EnemyCountSO", menuName = "Jam/Spawning/EnemyCountSO")]
    public class EnemyCountSO : ScriptableObject
    {
        [SerializeField] private int _MaxCount;

        public int CurrentEnemyCount { get; set; }

        public bool IsMaxCountReached()
        {
            // Counts as reached at or above the maximum, so a maximum of 0 blocks every batch.
            return CurrentEnemyCount >= _MaxCount;
        }
        public void ResetCurrentCount()
        {
            CurrentEnemyCount = 0;
        }
    }
}
