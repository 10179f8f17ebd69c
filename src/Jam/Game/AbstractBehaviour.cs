/*
 * Base for enemy behaviours that stores the enemy and player reference given to Initialize and
 * forwards each public call to the matching abstract hook, passing both along. Initialize must run
 * before OnStart, OnStop, CanRun or OnUpdate, because each of them reads the stored fields.
 */
using UnityEngine;

namespace Jam.Game
{
    public abstract class AbstractBehaviour : MonoBehaviour
    {
        private Enemy _Enemy;
        private PlayerReference _Player;

        /// <summary>
        /// This is read again on every access, so hooks get whichever player the reference holds at
        /// call time.
        /// </summary>
        private PlayerController Player => _Player.player;

        protected abstract void OnStartInternal(Enemy enemy, PlayerController player);

        protected abstract void OnStopInternal(Enemy enemy, PlayerController player);

        protected abstract bool CanRunInternal(Enemy enemy, PlayerController player);

        protected abstract void OnUpdateInternal(Enemy enemy, PlayerController player, float deltaTime);

        public void Initialize(Enemy enemy, PlayerReference player)
        {
            _Enemy = enemy;
            _Player = player;
        }

        public void OnStart()
        {
            OnStartInternal(_Enemy, Player);
        }

        public void OnStop()
        {
            OnStopInternal(_Enemy, Player);
        }

        public bool CanRun()
        {
            return CanRunInternal(_Enemy, Player);
        }

        public void OnUpdate(float deltaTime)
        {
            OnUpdateInternal(_Enemy, Player, deltaTime);
        }
    }
}
