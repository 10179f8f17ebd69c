/*
 * Contract for a weapon: mask and hit-point damage values, cooldown state, collision check and
 * duration, attacking, landing hits and per-frame updating by elapsed time.
 */
namespace Jam.Game
{
    public interface IWeapon
    {
        public float MaskDmg { get; }
        public float HpDmg { get; }
        public bool IsOnCooldown { get; }
        public CollisionCheck CollisionCheck { get; }
        public float CollisionDuration { get; }
        public void OnAttackLand(IDamageable target);
        public void Attack();
        public void OnUpdate(float deltaTime);
    }
}
