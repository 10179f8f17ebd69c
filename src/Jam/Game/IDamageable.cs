/*
 * Contract for objects that take mask damage and hit-point damage separately.
 */
namespace Jam.Game
{
    public interface IDamageable
    {
        public void ApplyMaskDamage(float damage);
        public void ApplyHpDamage(float damage);
    }
}
