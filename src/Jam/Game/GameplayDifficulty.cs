/*
 * Raises the shared difficulty by one every _IncreaseeInterval seconds. On Awake it first resets
 * the level to zero, so each time this component is created the level starts again from 0.
 */
using UnityEngine;

namespace Jam.Game
{
    public class GameplayDifficulty : MonoBehaviour
    {
        [SerializeField] private EnemyCountSO _EnemyCountSO;
        [SerializeField] private GameplayDifficultySO _GameplayDifficultySO;
        [SerializeField] private float _IncreaseeInterval;

        private float _Timer;

        private void Awake()
        {
            _GameplayDifficultySO.Reset();
            UpdateTimer();
        }
        private void Update()
        {
            _Timer -= Time.deltaTime;
            // The timer is refilled rather than carrying its overshoot forward. With an interval
            // of 0 or less, the level rises once per frame.
            if (_Timer < 0)
            {
                UpdateTimer();
                _GameplayDifficultySO.IncreaseDifficulty();
            }
        }
        private void UpdateTimer()
        {
            _Timer = _IncreaseeInterval;
        }
    }
}
