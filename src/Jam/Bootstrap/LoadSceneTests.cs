/*
 * Inspector context-menu entries that request the Menu or Game scene through SceneAPI, so switches
 * can be triggered by hand.
 */
using Jam.Enumerators;
using UnityEngine;

namespace Jam.Bootstrap
{
    public sealed class LoadSceneTests : MonoBehaviour
    {
        [ContextMenu("LoadMenuScene")] public void LoadMenuScene() => SceneAPI.LoadScene(EScene.Menu);

        [ContextMenu("LoadGameScene")] public void LoadGameScene() => SceneAPI.LoadScene(EScene.Game);
    }
}
