/*
 * Names which input map is active: none, menu UI, or player.
 */
namespace Jam.Input
{
    public enum EInput
    {
        None,
        MainMenu,
        Player
    }
}
