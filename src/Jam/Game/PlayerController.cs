/*
 * Moves the player from input events and runs two weapons: a slap fired on attack input, and a
 * cough that fires on its own whenever its cooldown ends. Each weapon's collision check is
 * instantiated under its slot in Awake. Hits the check reports go to the weapon asset, which
 * damages the target. Attacks and coughs emit action events on the parent object.
 */
using Jam.Enumerators;
using Jam.Events;
using Jam.Events.JEvent;
using UnityEngine;
namespace Jam.Game
{
    public class PlayerController : MonoBehaviour
    {
        [SerializeField] private PlayerReference _Reference;
        [SerializeField] private Transform _VisualTransform;
        [SerializeField] private VelocityApply _Velocity;
        [SerializeField] private float _Speed = 1f;

        [SerializeField] private WeaponSetup _Slap;
        [SerializeField] private WeaponSetup _Cough;

        /// <summary>
        /// Publishes this player through the shared reference. The checks must be created here,
        /// because OnEnable, which runs after Awake, subscribes to their events.
        /// </summary>
        private void Awake()
        {
            _Reference.player = this;
            _Slap.Instantiate();
            _Cough.Instantiate();
        }
        private void OnEnable()
        {
            EventAPI.Connect<PlayerMove>(OnMove);
            EventAPI.Connect<PlayerAttack>(OnAttack);
            _Slap.check.OnCollision += OnSlap;
            _Cough.check.OnCollision += OnCough;
        }
        private void OnDisable()
        {
            EventAPI.Disconnect<PlayerMove>(OnMove);
            EventAPI.Disconnect<PlayerAttack>(OnAttack);
            _Slap.check.OnCollision -= OnSlap;
            _Cough.check.OnCollision -= OnCough;
        }

        private void Update()
        {
            _Slap.config.OnUpdate(Time.deltaTime);
            _Cough.config.OnUpdate(Time.deltaTime);

            // The cough needs no input: once its cooldown has elapsed it attacks again, so it
            // repeats about once per cooldown.
            if (_Cough.config.IsOnCooldown == false)
            {
                _Cough.config.Attack();
                _Cough.check.EnableFor(_Cough.config.CollisionDuration);
                EventAPI.Emit(new JActionEvent(this.transform.parent.gameObject, EAction.Cough));
            }
        }

        private void OnMove(IEventContext eventContext)
        {
            var input = ((PlayerMove)eventContext).input;
            // Input is flattened onto the ground plane and normalized, so diagonal movement is as
            // fast as straight movement and zero input gives zero velocity.
            var direction = GetDirection(input) * _Speed;
            _Velocity.ApplyVelocity(direction);
        }

        private void OnAttack(IEventContext eventContext)
        {
            // Attack input during the cooldown is dropped, not queued.
            if (_Slap.config.IsOnCooldown == true)
                return;

            _Slap.config.Attack();
            _Slap.check.EnableFor(_Slap.config.CollisionDuration);
            EventAPI.Emit(new JActionEvent(this.transform.parent.gameObject, EAction.Attack));
        }
        private Vector3 GetDirection(Vector2 vector)
        {
            return new Vector3(vector.x, 0, vector.y).normalized;
        }

        private void OnSlap(IDamageable damageable)
        {
            _Slap.config.OnAttackLand(damageable);
        }
        private void OnCough(IDamageable damageable)
        {
            _Cough.config.OnAttackLand(damageable);
        }

        /// <summary>
        /// Pairs a weapon asset with the slot its collision check attaches to; check is filled in
        /// at runtime by Instantiate.
        /// </summary>
        [System.Serializable]
        private class WeaponSetup
        {
            public Weapon config;
            public Transform slot;
            public CollisionCheck check;

            public void Instantiate()
            {
                check = Object.Instantiate(config.CollisionCheck, slot);
            }
        }
    }
}
