/*
 * Shared asset through which PlayerController publishes itself, so enemy behaviours can reach the
 * player.
 */
using UnityEngine;

namespace Jam.Game
{
    [CreateAssetMenu(fileName = "PlayerReference", menuName = "Jam/PlayerReference")]
    public class PlayerReference : ScriptableObject
    {
        public PlayerController player;
    }
}
