/*
 * Weapon asset holding damage, cooldown and a collision prefab. Attack restarts the cooldown,
 * OnUpdate advances it, and OnAttackLand applies health damage before mask damage. Cooldown state
 * lives on the asset, so every user of the same asset shares it.
 */
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(menuName = "Jam/Weapon")]
    public sealed class Weapon : ScriptableObject, IWeapon
    {
        [SerializeField] private float _MaskDmg = 1f;
        [SerializeField] private float _HpDmg = 1f;
        [SerializeField] private float _Cooldown = 1f;
        [SerializeField] private CollisionCheck _Collider;
        [SerializeField] private float _CollisionDuration;

        public float MaskDmg => _MaskDmg;
        public float HpDmg => _HpDmg;
        /// <summary>
        /// For example, with cooldown 1, 0.4 s of updates after Attack leaves it on cooldown, and
        /// from 1.0 s it is ready. Elapsed starts at 0, so a fresh asset begins on cooldown.
        /// </summary>
        public bool IsOnCooldown => _Elapsed < _Cooldown;
        public CollisionCheck CollisionCheck => _Collider;
        public float CollisionDuration => _CollisionDuration;

        private float _Elapsed;
        public void Attack()
        {
            _Elapsed = 0;
        }
        public void OnAttackLand(IDamageable target)
        {
            // The order matters to Enemy, which rejects health damage while its mask still holds.
            target.ApplyHpDamage(HpDmg);
            target.ApplyMaskDamage(MaskDmg);
        }
        public void OnUpdate(float deltaTime)
        {
            _Elapsed += deltaTime;
        }
    }
}
