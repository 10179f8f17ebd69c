using Jam.Host;
using Jam.Input;
using Jam.InputSystem;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace Jam.Tests
{
    public class InputTests
    {
        [Fact]
        public void DeviceInputReachesThePlayerOnlyInPlayerMode()
        {
            GameSetup game = Play.Gameplay();
            Transform player = game.PlayerController.transform.parent;

            InputController.SetInput(EInput.MainMenu);
            VirtualDevice.Send(Play.Stick, new Vector2(1f, 0f));
            Engine.Run(0.5f);
            Assert.Equal(0f, player.position.x);

            InputController.SetInput(EInput.Player);
            VirtualDevice.Send(Play.Stick, new Vector2(1f, 0f));
            Engine.Run(0.5f);
            Assert.InRange(player.position.x, 1.9f, 2.1f);
        }

        [Fact]
        public void ModesEnableTheirMapAndNoneDisablesBoth()
        {
            GameSetup game = Play.Menu();
            JamInputSystem input = Play.Get<JamInputSystem>(game.Input, "_Input");
            Assert.True(input.UI.enabled);
            Assert.False(input.Player.enabled);

            InputController.SetInput(EInput.Player);
            Assert.True(input.Player.enabled);
            Assert.False(input.UI.enabled);

            InputController.SetInput(EInput.None);
            Assert.False(input.Player.enabled);
            Assert.False(input.UI.enabled);
        }
    }
}
