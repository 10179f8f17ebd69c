/*
 * Listens for the GameEnd event while enabled and loads the menu scene when it arrives.
 */
using Jam.Bootstrap;
using Jam.Enumerators;
using Jam.Events;
using Jam.Events.JEvent;
using UnityEngine;

namespace Jam.Game
{
    public class GameManager : MonoBehaviour
    {
        private void OnEnable()
        {
            EventAPI.Connect<GameEnd>(OnGameEnd);
        }
        private void OnDisable()
        {
            EventAPI.Disconnect<GameEnd>(OnGameEnd);
        }
        
        private void OnGameEnd(IEventContext context)
        {
            // Ignores any context that is not a GameEnd.
            if (context is not GameEnd)
            {
                return;
            }
            SceneAPI.LoadScene(EScene.Menu);
        }
        
    }
}
