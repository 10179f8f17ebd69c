/*
 * Exposes StartGame, which loads the gameplay scene and starts the main theme through the
 * AudioManager instance.
 */
using Jam.Bootstrap;
using Jam.Enumerators;
using UnityEngine;

namespace Jam.Game
{
    public class GameStart : MonoBehaviour
    {
        [SerializeField] private AudioClip mainTheme;
        public void StartGame()
        {
            SceneAPI.LoadScene(EScene.Gameplay);
            AudioManager.instance.PlayMusic(mainTheme, true);
        }
    }
}
