/*
 * Raises a stress value every frame at a rate that grows with elapsed time, and lowers it whenever
 * a kill action event arrives.
 */
using Jam.Events;
using Jam.Events.JEvent;
using Jam.Enumerators;
using UnityEngine;

namespace Jam.Game
{
    public class StressManager : MonoBehaviour
    {
        [SerializeField] private StressData _StressData;
        [SerializeField] private float _StressIncrease = 1;
        [SerializeField] private float _StressModifier = 0.1f;
        [SerializeField] private float _Elapsed = 0f;

        private void OnEnable()
        {
            // Adding the negative of the current value zeroes stress on each enable.
            _StressData.Add(-_StressData.current);
            EventAPI.Connect<JActionEvent>(OnEnemyDeath);
        }
        private void OnDisable()
        {
            EventAPI.Disconnect<JActionEvent>(OnEnemyDeath);
        }

        private void Update()
        {
            _Elapsed += Time.deltaTime;
            // Rate grows linearly: with increase 1 and modifier 0.1, after 10 seconds it is 1 +
            // 1*0.1*10 = 2 per second.
            float amount = _StressIncrease + _StressIncrease * _StressModifier * _Elapsed;
            _StressData.Add(amount * Time.deltaTime);
        }

        private void OnEnemyDeath(IEventContext untypedContext)
        {
            // Only kill actions with a true state reduce stress; other events return early.
            if (untypedContext is not JActionEvent context) return;
            if (!context.state) return;
            if (context.action != EAction.KILL) return;
            var enemy = context.gameObject.GetComponentInChildren<Enemy>(true);

            _StressData.Add(-enemy.Config.stressDecrease);
        }

    }
}
