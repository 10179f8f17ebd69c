/*
 * Shared difficulty counter. GameplayDifficulty resets and increments it, and
 * RandomizedObjectGeneratorSO reads it to choose spawn weights.
 */
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "GameplayDifficultySO", menuName = "Jam/GameplayDifficulty/GameplayDifficultySO")]
    public class GameplayDifficultySO : ScriptableObject
    {
        /// <summary>
        /// No upper bound is kept here; RandomizedObjectGeneratorSO clamps the value to its list
        /// count.
        /// </summary>
        [SerializeField] private int _CurrentDifficulty;

        public int CurrentDifficulty
        {
            get
            {
                return _CurrentDifficulty;
            }
            set
            {
                _CurrentDifficulty = value;
            }
        }
        public void Reset()
        {
            _CurrentDifficulty = 0;
        }
        
        public void IncreaseDifficulty()
        {
            CurrentDifficulty += 1;
        }
    }
}
