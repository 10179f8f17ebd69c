/*
 * Contract for objects that need a callback when they are spawned.
 */
namespace Jam.Game
{
    public interface ISpawnable
    {
        public void OnSpawn();
    }
}
