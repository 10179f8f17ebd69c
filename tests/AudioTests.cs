/*
 * Drives the audio manager through the test host's Engine and checks that one instance survives
 * scene loads, that the theme loops after Start, and that sound sources come from a bounded pool
 * and are freed when done. It also checks that replaced music fades out and that volume follows
 * mute. Action events for the player check delayed action sounds and animator parameters.
 */
using System.Linq;
using Jam.Enumerators;
using Jam.Events;
using Jam.Events.JEvent;
using Jam.Game;
using Jam.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Jam.Tests
{
    public class AudioTests
    {
        /// <summary>
        /// Includes inactive children so that released sources are searched too. The stub's
        /// isPlaying is false under an inactive object, so only sources audible now on that clip
        /// pass the filter.
        /// </summary>
        private static AudioSource[] Playing(AudioClip clip) =>
            AudioManager.instance.gameObject.GetComponentsInChildren<AudioSource>(true).Where(source => source.isPlaying && source.clip == clip).ToArray();

        [Fact]
        public void StartButtonLoadsGameplayAndLoopsTheMainTheme()
        {
            GameSetup game = Play.Menu();
            game.Buttons["Start"].onClick.Invoke();
            Engine.Run(0.1f);

            Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
            Assert.True(Assert.Single(Playing(game.Theme)).loop);
        }

        [Fact]
        public void OneManagerSurvivesSceneLoadsAndReleasesFinishedSounds()
        {
            GameSetup game = Play.Menu();
            AudioManager manager = AudioManager.instance;
            GameObject duplicate = new GameObject("Duplicate");
            duplicate.AddComponent<AudioManager>();
            game.Buttons["Start"].onClick.Invoke();
            Engine.Run(0.1f);
            // The bool conversion is false for a destroyed object, so the second manager must have
            // been destroyed during the load.
            Assert.False(duplicate);
            Assert.True(manager);
            Assert.Same(manager, AudioManager.instance);

            manager.PlaySound(game.Sound);
            AudioSource source = Assert.Single(Playing(game.Sound));
            // 0.6 s is taken as long enough for game.Sound to end. The finished source must then
            // be deactivated and its clip cleared.
            Engine.Run(0.6f);
            Assert.False(source.gameObject.activeSelf);
            Assert.Null(source.clip);
        }

        [Fact]
        public void BusyPoolDropsSoundsMusicFadesOutAndVolumeFollowsMute()
        {
            GameSetup game = Play.Menu();
            AudioManager manager = AudioManager.instance;
            // Nine requests but eight playing sources: the ninth is expected to be dropped while
            // every source is busy.
            for (int i = 0; i < 9; i++)
            {
                manager.PlaySound(game.Sound);
            }
            Assert.Equal(8, Playing(game.Sound).Length);

            manager.PlayMusic(game.Theme);
            AudioSource first = Assert.Single(Playing(game.Theme));
            // After restarting the same theme, 0.3 s later exactly one source plays it and it is
            // not the first, so the old source fades and stops within that time.
            manager.PlayMusic(game.Theme);
            Engine.Run(0.3f);
            Assert.Single(Playing(game.Theme));
            Assert.DoesNotContain(first, Playing(game.Theme));

            manager.ToggleMute();
            Assert.Equal(0f, AudioListener.volume);
            // A volume of 2 must clamp to 1, and the second toggle must restore full volume 1
            // rather than the 0.3 just set.
            manager.SetVolume(2f);
            Assert.Equal(1f, AudioListener.volume);
            manager.SetVolume(0.3f);
            manager.ToggleMute();
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void ActionSoundPlaysOneSecondLaterAndNullClipPlaysNothing()
        {
            GameSetup game = Play.Gameplay();
            GameObject player = game.PlayerController.transform.parent.gameObject;
            EventAPI.Emit(new JActionEvent(player, EAction.Attack));
            // The Attack sound is due one second after the event: nothing at 0.9 s, playing by 1.1
            // s.
            Engine.Run(0.9f);
            Assert.Empty(Playing(game.Sound));
            Engine.Run(0.2f);
            Assert.Single(Playing(game.Sound));

            Engine.Run(0.5f);
            EventAPI.Emit(new JActionEvent(player, EAction.Move, true));
            Engine.Run(1.1f);
            Assert.Empty(Playing(game.Sound));
        }

        [Fact]
        public void AnimationFollowsActionsOfItsOwnCharacter()
        {
            GameSetup game = Play.Gameplay();
            GameObject player = game.PlayerController.transform.parent.gameObject;
            Animator animator = player.GetComponentInChildren<Animator>();

            EventAPI.Emit(new JActionEvent(player, EAction.Attack));
            EventAPI.Emit(new JActionEvent(player, EAction.Flash, true));
            // An action on an unrelated object must not reach the player's animator.
            EventAPI.Emit(new JActionEvent(new GameObject("Other"), EAction.DeMask, true));
            Assert.True(animator.GetBool("Attack"));
            Assert.True(animator.GetBool("Flash"));
            Assert.False(animator.GetBool("DeMask"));

            EventAPI.Emit(new JActionEvent(player, EAction.Flash, false));
            Assert.False(animator.GetBool("Flash"));
        }
    }
}
