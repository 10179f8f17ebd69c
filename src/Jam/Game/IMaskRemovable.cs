/*
 * Contract for objects that react when their mask is removed.
 */
namespace Jam.Game
{
    public interface IMaskRemovable
    {
        public void OnMaskRemove();
    }

}
