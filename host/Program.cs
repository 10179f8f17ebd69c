/*
 * Drives one scripted session and prints its state. It opens the bootstrap scene, pages through
 * the menu popup and closes it, then clicks Start. After that, up to 6000 steps feed a virtual
 * gamepad until GameEnd has been seen, the Menu scene is active again and its Start button is
 * alive. Exit code 0 means the session came back to the menu; 1 means it never did.
 */
using System;
using Jam.Bootstrap;
using Jam.Events;
using Jam.Events.JEvent;
using Jam.Game;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

namespace Jam.Host
{
    /// <summary>
    /// Entry point: does the engine's part for one game session, from the bootstrap scene through a
    /// match back to the menu.
    /// </summary>
    public static class Program
    {
        private const string k_Stick = "<Gamepad>/leftStick";
        private const string k_Attack = "<Gamepad>/buttonSouth";

        public static int Main()
        {
            Engine.Start(typeof(SceneAPI).Assembly);
            // A fixed seed makes UnityEngine.Random's draws repeat from run to run.
            UnityEngine.Random.InitState(7);
            Application.logMessageReceived += (message, stackTrace, type) => Console.WriteLine($"  {type}: {message}");

            // GameSetup is constructed before OpenScene because its constructor registers the
            // Bootstrap builder that the open needs.
            GameSetup game = new GameSetup();
            Engine.OpenScene("Bootstrap");
            Engine.Run(0.5f);
            Print(game, "menu");

            game.Popup.OpenPopup();
            Engine.Run(0.5f);
            Click(game, "Next");
            Click(game, "Next");
            Click(game, "Close");
            Engine.Run(0.5f);
            Console.WriteLine($"popup open: {game.Popup.IsOpen()}");

            bool ended = false;
            // The handler is connected before Start is clicked, so it is in place for the match's
            // end; the lambda sets the local flag that the loop checks.
            EventAPI.Connect<GameEnd>(context => ended = true);
            Click(game, "Start");

            Vector2[] directions = { new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(-1f, 0f), new Vector2(0f, -1f), Vector2.zero };
            for (int frame = 1; frame <= 6000; frame++)
            {
                if (frame % 75 == 0)
                {
                    // Every 75 steps the stick turns. Step 75 gives index 1, up; 150 gives left;
                    // 225 gives down; 300 gives zero; 375 wraps to index 0, right.
                    VirtualDevice.Send(k_Stick, directions[frame / 75 % directions.Length]);
                }
                if (frame % 40 == 0)
                {
                    // Attack is pressed on each multiple of 40 and released one step later, for
                    // example down at 40 and up at 41.
                    VirtualDevice.Send(k_Attack, 1f);
                }
                if (frame % 40 == 1)
                {
                    VirtualDevice.Send(k_Attack, 0f);
                }
                Engine.Step();
                if (frame % 50 == 0)
                {
                    Print(game, $"{frame / 50}s");
                }
                // ended alone is not enough. The menu must be active again, and the Start entry
                // must be a live button, since Unity's bool conversion gives false for a destroyed
                // one.
                if (ended && SceneManager.GetActiveScene().name == "Menu" && game.Buttons["Start"])
                {
                    Print(game, "game over");
                    return 0;
                }
            }
            Console.WriteLine("The session did not end.");
            return 1;
        }

        private static void Click(GameSetup game, string button)
        {
            Console.WriteLine($"click {button}");
            game.Buttons[button].onClick.Invoke();
            Engine.Run(0.2f);
        }

        private static void Print(GameSetup game, string when)
        {
            float progress = game.Stress.progress;
            ConverterGroups.TryConvert(ref progress, out StyleScale bar);
            Transform target = game.Camera ? game.Camera.Target.TrackingTarget : null;
            Vector3 position = game.PlayerController ? game.PlayerController.transform.position : Vector3.zero;
            Console.WriteLine($"[{when}] scene={SceneManager.GetActiveScene().name} stress bar={bar.value.value.x:F2} enemies={game.EnemyCount.CurrentEnemyCount} " +
                $"difficulty={game.Difficulty.CurrentDifficulty} player={position} camera={(target ? target.name : "none")}");
        }
    }
}
