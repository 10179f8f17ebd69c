/*
 * Runs one enemy. Each frame it picks a movement behaviour, giving flee priority over idle. It
 * tracks two health pools, and the mask pool must be emptied before health damage counts. It emits
 * action events on the parent object for flashes, mask removal and death. It keeps a shared
 * live-enemy count in step with its own lifetime, and death destroys the parent object after a
 * 2-second delay.
 */
using UnityEngine;
using Unity.Mathematics;

using Jam.Enumerators;
using Jam.Events;
using Jam.Events.JEvent;
using Jam.Utils;

namespace Jam.Game
{
    public class Enemy : MonoBehaviour, IDamageable, IKillable, IMaskRemovable, ISpawnable
    {
        [SerializeField] private EnemyCountSO _EnemyCountSO;
        [SerializeField] private EnemySO _Config;

        [SerializeField] private PlayerReference _Reference;
        [SerializeField] private VelocityApply _Velocity;
        [SerializeField] private AbstractBehaviour _FleeBehaviour;
        [SerializeField] private AbstractBehaviour _IdleBehaviour;

        [SerializeField] private GameObject _Visuals;
        [SerializeField] private InvokeDelay _Delay;

        [Space(5)]
        [Header("Temp")]
        [SerializeField] private Material _UnamskedMaterial;
        [SerializeField] private Material _DeadMaterial;
        [SerializeField] private Renderer _Renderer;

        /// <summary>
        /// Behaviour run on the last frame; null when neither behaviour could run.
        /// </summary>
        private AbstractBehaviour _Current;

        private float _MaskHp;
        private float _Hp;

        public EnemySO Config => _Config;

        /// <summary>
        /// Behaviours are initialized here so they are ready before the first Update. The count
        /// increment pairs with the decrement in OnDestroy.
        /// </summary>
        private void Awake()
        {
            _FleeBehaviour.Initialize(this, _Reference);
            _IdleBehaviour.Initialize(this, _Reference);
            _EnemyCountSO.CurrentEnemyCount++;
            OnSpawn();
        }
        private void OnDestroy()
        {
            _EnemyCountSO.CurrentEnemyCount--;
        }
        public void SetVelocity(Vector3 velocity)
        {
            _Velocity.ApplyVelocity(velocity);
        }
        private void Update()
        {
            //Behaviours
            var available = GetAvailableBehaviour();
            // The old behaviour is stopped before the new one starts, so its OnStop velocity reset
            // happens before the new behaviour sets its own.
            if (_Current != available)
            {
                _Current?.OnStop();
                _Current = available;
                _Current?.OnStart();
            }
            if (_Current != null)
            {
                _Current.OnUpdate(Time.deltaTime);
            }
        }
        /// <summary>
        /// Flee is checked first, so it wins whenever both behaviours can run.
        /// </summary>
        private AbstractBehaviour GetAvailableBehaviour()
        {
            if (_FleeBehaviour.CanRun())
            {
                return _FleeBehaviour;
            }
            if (_IdleBehaviour.CanRun())
            {
                return _IdleBehaviour;
            }
            return null;
        }
        public void ApplyMaskDamage(float damage)
        {
            // Damage under 0.1 is ignored, as are hits on a mask that is already gone. For
            // example, mask 3 hit for 5 clamps to 0 and calls OnMaskRemove once, because later
            // hits return at the 0.01 check.
            if (damage < 0.1f)
                return;
            if (_MaskHp < 0.01f)
                return;

            _MaskHp = math.max(0, _MaskHp - damage);
            EventAPI.Emit(new JActionEvent(this.transform.parent.gameObject, EAction.Flash, true));
            if (_MaskHp <= 0)
            {
                OnMaskRemove();
            }
        }
        public void ApplyHpDamage(float damage)
        {
            if (damage < 0.1f)
                return;
            if (_Hp < 0.01f)
                return;
            // Health ignores damage while the mask is above 0.01. Weapon.OnAttackLand applies
            // health damage before mask damage, so the hit that strips a mask deals no health
            // damage.
            if (_MaskHp > 0.01f)
                return;

            // Clamped at zero so OnDeath runs once; later calls return at the 0.01 check.
            _Hp = math.max(0, _Hp - damage);

            if (_Hp <= 0)
            {
                OnDeath();
            }
            else
            {
               EventAPI.Emit(new JActionEvent(this.transform.parent.gameObject, EAction.Flash, true));
            }
        }

        public void OnDeath()
        {
            Debug.Log("Death");
            // The parent stays alive for 2 seconds after the Death event is emitted, then
            // OnDeathFinalized destroys it.
            _Delay.InvokeDelayed(OnDeathFinalized, 2);
            EventAPI.Emit(new JActionEvent(this.transform.parent.gameObject, EAction.Death, true));
        }

        public void OnMaskRemove()
        {
            Debug.Log("Mask Removed");
            EventAPI.Emit(new JActionEvent(this.transform.parent.gameObject, EAction.DeMask));
        }

        /// <summary>
        /// Called from Awake; refills both pools from Config and re-enables the visuals.
        /// </summary>
        public void OnSpawn()
        {
            Debug.Log("Spawned");
            _Visuals.SetActive(true);
            _Hp = Config.enemyHealth;
            _MaskHp = Config.makHealth;

            EventAPI.Emit(new JActionEvent(this.transform.parent.gameObject, EAction.Death));
        }

        public void OnDeathFinalized()
        {
            // Destroying the parent also destroys this component, which runs OnDestroy and lowers
            // the shared count.
            Destroy(this.transform.parent.gameObject);
        }
    }
}
