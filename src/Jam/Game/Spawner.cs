/*
 * On a random timer, spawns a random-sized batch of prefabs from the object generator, at
 * positions from the position generator around this spawner. The enemy cap is checked once per
 * batch, not per spawn, so a batch that starts below the maximum still spawns in full.
 */
using UnityEngine;
using Unity.Mathematics;

namespace Jam.Game
{
    public class Spawner : MonoBehaviour
    {
        [SerializeField] private EnemyCountSO _EnemyCountSO;
        [SerializeField] private PositionGeneratorSO _PositionGeneratorSO;
        [SerializeField] private ObjectGeneratorSO _ObjectGeneratorSO;
        [SerializeField] private float _MinSpawnInterval;
        [SerializeField] private float _MaxSpawnInterval;        
        [SerializeField] private float _MinObjectCount;
        [SerializeField] private float _MaxObjectCount;

        private float _SpawnTimer;

        private void Awake()
        {
            ResetTimer();
        }
        private void Update()
        {
            _SpawnTimer -= Time.deltaTime;
            if (_SpawnTimer < 0)
            {
                ResetTimer();
                // The timer is reset before the cap check, so a skipped batch waits a full new
                // interval.
                if (_EnemyCountSO.IsMaxCountReached() == true)
                    return;

                SpawnMultiple();
            }
        }

        private void ResetTimer()
        {
            _SpawnTimer = UnityEngine.Random.Range(_MinSpawnInterval, _MaxSpawnInterval);
        }
        private void SpawnMultiple()
        {
            // The count is a float. For example, 1 to 3 might give 2.4, and the loop runs for i =
            // 0, 1 and 2, spawning three objects.
            var count = UnityEngine.Random.Range(_MinObjectCount, _MaxObjectCount);

            for (int i = 0; i < count; i++)
            {
                Spawn();
            }
        }
        private void Spawn()
        {
            var position = _PositionGeneratorSO.GetPosition(this.transform.position);
            // Uses identity rotation; the Mathematics quaternion converts to Unity's Quaternion.
            Instantiate(_ObjectGeneratorSO.GetGameObject(), position, quaternion.identity);
        }
    }
}
