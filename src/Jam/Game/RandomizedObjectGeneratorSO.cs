/*
 * Picks a prefab by weighted random choice, using a separate list of integer weights for each
 * difficulty level read from GameplayDifficultySO. Weight i belongs to _GameObjects[i].
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jam.Game
{
    [System.Serializable]
    public class RandomizationChances
    {
        public List<int> Chances;
    }

    [CreateAssetMenu(fileName = "RandomizedObjectGeneratorSO", menuName = "Jam/Spawning/RandomizedObjectGeneratorSO")]
    public class RandomizedObjectGeneratorSO : ObjectGeneratorSO
    {
        [SerializeField] private GameplayDifficultySO _GameDifficulty;

        [SerializeField] private GameObject[] _GameObjects;
        [SerializeField] private List<RandomizationChances> _RandomizationChances;

        public override GameObject GetGameObject()
        {
            // Difficulty is clamped to the chance lists, one per difficulty level.
            var difficulty = System.Math.Clamp(_GameDifficulty.CurrentDifficulty, 0, _RandomizationChances.Count - 1);
            var chances = _RandomizationChances[difficulty];
            var totalWeight = 0;
            foreach (var chance in chances.Chances)
            {
                totalWeight += chance;
            }

            // With weights 1 and 3 the total is 4 and the roll is 0 to 3: a roll of 0 picks index
            // 0, and rolls of 1 to 3 pick index 1.
            var randomValue = Random.Range(0, totalWeight);
            var cumulativeWeight = 0;

            for (int i = 0; i < chances.Chances.Count; i++)
            {
                cumulativeWeight += chances.Chances[i];
                if (randomValue < cumulativeWeight)
                {
                    return _GameObjects[i];
                }
            }

            // Reached only when no cumulative weight exceeds the roll, such as when every weight
            // is zero; each prefab is then equally likely.
            var randomIndex = Random.Range(0, _GameObjects.Length);
            return _GameObjects[randomIndex];
        }
    }
}
