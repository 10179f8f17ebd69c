/*
 * Contract for objects told when they die and when death finalizes.
 */
namespace Jam.Game
{
    public interface IKillable
    {
        public void OnDeath();
        public void OnDeathFinalized();
    }

}
