/*
 * Checks gameplay rules by driving the scene through virtual input, direct calls and elapsed time,
 * then reading positions, counters and the JActionEvents recorded by Play.Record. Actions narrows
 * those events to one character and drops Move, so a test can compare the exact order of that
 * character's attacks, coughs, flashes, mask losses and deaths. Enemy places an EnemyA instance at
 * a chosen spot for the hit, flight, damage and stress tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Jam.Enumerators;
using Jam.Events;
using Jam.Events.JEvent;
using Jam.Game;
using Jam.Host;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;
using Xunit;

namespace Jam.Tests
{
    public class GameTests
    {
        private static GameObject Enemy(GameSetup game, float x, float z = 0f) =>
            Object.Instantiate(game.EnemyA, new Vector3(x, 0f, z), Quaternion.identity);

        private static EAction[] Actions(List<JActionEvent> events, GameObject character) =>
            events.Where(e => e.gameObject == character && e.action != EAction.Move).Select(e => e.action).ToArray();

        [Fact]
        public void PlayerMovesSlapsOffCooldownCoughsByItselfAndHits()
        {
            GameSetup game = Play.Gameplay();
            game.EnemyConfig.sprintSpeed = 0f;
            List<JActionEvent> events = Play.Record();
            GameObject player = game.PlayerController.transform.parent.gameObject;

            // The stick is held at (1, 1) for one second, and the player must end between 2.7 and
            // 2.9 on both x and z. The step after the release lets the stop take effect.
            VirtualDevice.Send(Play.Stick, new Vector2(1f, 1f));
            Engine.Run(1f);
            VirtualDevice.Send(Play.Stick, Vector2.zero);
            Engine.Step();
            Assert.InRange(player.transform.position.x, 2.7f, 2.9f);
            Assert.InRange(player.transform.position.z, 2.7f, 2.9f);

            GameObject enemy = Enemy(game, player.transform.position.x + 1f, player.transform.position.z);
            Engine.Step();
            // Press, release and press again in the same frame: only one Attack may appear, so the
            // second press falls within the cooldown. The enemy one unit away must lose its mask.
            VirtualDevice.Send(Play.AttackButton, 1f);
            VirtualDevice.Send(Play.AttackButton, 0f);
            VirtualDevice.Send(Play.AttackButton, 1f);
            Assert.Single(Actions(events, player), EAction.Attack);
            Assert.Contains(EAction.DeMask, Actions(events, enemy));

            // Counting from the first cough, the next must come after 1.4 s but by 1.6 s.
            Play.Until(() => Actions(events, player).Contains(EAction.Cough));
            Engine.Run(1.4f);
            Assert.Single(Actions(events, player), EAction.Cough);
            Engine.Run(0.2f);
            Assert.Equal(2, Actions(events, player).Count(action => action == EAction.Cough));
        }

        [Fact]
        public void VelocityMovesFacesAndFallsWithMoveEventsOnStartAndStop()
        {
            GameSetup game = Play.Gameplay();
            List<JActionEvent> events = Play.Record();
            Transform player = game.PlayerController.transform.parent;
            VelocityApply velocity = game.PlayerController.GetComponent<VelocityApply>();

            // 2 units per second along z for 1 s should leave z near 2, and the later -x velocity
            // must turn the player to face -x.
            velocity.ApplyVelocity(new Vector3(0f, 0f, 2f));
            Engine.Run(1f);
            Assert.InRange(player.position.z, 1.9f, 2.1f);
            velocity.ApplyVelocity(new Vector3(-3f, 0f, 0f));
            Engine.Run(0.5f);
            Assert.Equal(-1f, player.forward.x, 3);
            velocity.ApplyVelocity(Vector3.zero);
            Engine.Step();
            // Only one start and one stop: changing direction while moving must not emit another
            // Move event.
            Assert.Equal(new[] { true, false }, events.Where(e => e.action == EAction.Move).Select(e => e.state));

            player.position = new Vector3(0f, 2f, 0f);
            Engine.Run(1f);
            Assert.InRange(player.position.y, -0.5f, 0.1f);
        }

        [Fact]
        public void HitCheckReportsOnlyInItsWindowOnceEachAndForgetsDestroyed()
        {
            GameSetup game = Play.Gameplay();
            // The check sits at x = 10 with enemies 0.5 away. The first enemy arrives before the
            // window opens and must not be reported.
            CollisionCheck check = Object.Instantiate(game.SlapCheck, new Vector3(10f, 0f, 0f), Quaternion.identity).GetComponent<CollisionCheck>();
            List<IDamageable> hits = new List<IDamageable>();
            check.OnCollision += hits.Add;

            GameObject first = Enemy(game, 10.5f);
            Engine.Step();
            Assert.Empty(hits);
            check.EnableFor(0.5f);
            GameObject second = Enemy(game, 9.5f);
            Engine.Run(0.1f);
            Assert.Equal(2, hits.Distinct().Count());
            Assert.Equal(2, hits.Count);

            // 0.1 s plus 0.5 s runs past the 0.5 s window, so the enemy added at (10, 0, 0.5) goes
            // unreported.
            Engine.Run(0.5f);
            Enemy(game, 10f, 0.5f);
            Engine.Step();
            Assert.Equal(2, hits.Count);

            Object.Destroy(first);
            Engine.Step();
            check.EnableFor(0.5f);
            // Re-enabling reports the two enemies still present at once, and the destroyed first
            // enemy must be absent from the new entries.
            Assert.Equal(4, hits.Count);
            Assert.DoesNotContain(first.GetComponentInChildren<IDamageable>(true), hits.Skip(2));
        }

        [Fact]
        public void EnableFor2sLastsTwoSeconds()
        {
            GameSetup game = Play.Gameplay();
            CollisionCheck check = Object.Instantiate(game.SlapCheck, Vector3.zero, Quaternion.identity).GetComponent<CollisionCheck>();
            // EnableFor2s is non-public, so it is called through reflection. The check must still
            // be enabled at 1.9 s and off by 2.1 s.
            typeof(CollisionCheck).GetMethod("EnableFor2s", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(check, null);
            Engine.Run(1.9f);
            Assert.True(check.enabled);
            Engine.Run(0.2f);
            Assert.False(check.enabled);
        }

        [Fact]
        public void EnemyFleesLosesMaskThenHealthAndIsRemovedAfterDeath()
        {
            GameSetup game = Play.Gameplay();
            List<JActionEvent> events = Play.Record();
            GameObject root = Enemy(game, 2f);
            Enemy enemy = root.GetComponentInChildren<Enemy>();
            Assert.Equal(1, game.EnemyCount.CurrentEnemyCount);

            // Placed 2 units from the player, the enemy must move away along +x: past 2.2 after
            // 0.2 s and past 3 after 1.2 s.
            Engine.Run(0.2f);
            Assert.True(root.transform.position.x > 2.2f, "flees from the player");
            Engine.Run(1f);
            Vector3 idle = root.transform.position;
            Assert.True(idle.x > 3f);

            enemy.ApplyMaskDamage(1f);
            enemy.ApplyHpDamage(1f);
            // The list opens with a Death action recorded before any damage. One mask hit then
            // gives Flash and DeMask, and the health hit gives the final Death, whose state is
            // true.
            Assert.Equal(new[] { EAction.Death, EAction.Flash, EAction.DeMask, EAction.Death }, Actions(events, root));
            Assert.True(events.Last().state);
            Engine.Run(1.9f);
            Assert.True(root);
            Engine.Run(0.2f);
            Assert.False(root);
            Assert.Equal(0, game.EnemyCount.CurrentEnemyCount);
        }

        [Fact]
        public void EnemyIgnoresHealthDamageUnderTheMaskAndHitsUnderATenth()
        {
            GameSetup game = Play.Gameplay();
            List<JActionEvent> events = Play.Record();
            // With two mask points, the first full mask hit only flashes and the second also
            // removes the mask.
            game.EnemyConfig.makHealth = 2;
            GameObject root = Enemy(game, 5f);
            Enemy enemy = root.GetComponentInChildren<Enemy>();

            // Health damage under the mask and a 0.05 mask hit, below a tenth, add nothing beyond
            // the opening Death.
            enemy.ApplyHpDamage(5f);
            enemy.ApplyMaskDamage(0.05f);
            Assert.Equal(new[] { EAction.Death }, Actions(events, root));
            enemy.ApplyMaskDamage(1f);
            // The enemy is still masked after one point, so this 5 health damage is ignored. The
            // 0.05 health hit after DeMask is ignored for being under a tenth.
            enemy.ApplyHpDamage(5f);
            enemy.ApplyMaskDamage(1f);
            enemy.ApplyHpDamage(0.05f);
            Assert.Equal(new[] { EAction.Death, EAction.Flash, EAction.Flash, EAction.DeMask }, Actions(events, root));
            enemy.ApplyHpDamage(1f);
            enemy.ApplyHpDamage(1f);
            Assert.Equal(EAction.Death, Actions(events, root).Last());
            Assert.Equal(5, Actions(events, root).Length);
        }

        [Fact]
        public void SpawnerSpawnsInTheRadiusWhileUnderTheCapAndDifficultyRises()
        {
            GameSetup game = Play.Gameplay(spawn: true);
            Engine.Run(5.1f);
            Assert.InRange(game.EnemyCount.CurrentEnemyCount, 1, 7);
            Assert.Equal(1, game.Difficulty.CurrentDifficulty);
            for (int i = 0; i < 50; i++)
            {
                // Points for (1, 3, 1) must lie within 4 of (1, 0, 1) at y = 0, so the height is
                // dropped. 50 samples cover the random spread.
                Vector3 point = game.Positions.GetPosition(new Vector3(1f, 3f, 1f));
                Assert.True(Vector3.Distance(point, new Vector3(1f, 0f, 1f)) <= 4f && point.y == 0f);
            }

            // With the count forced far above any cap, three more seconds must not spawn anything.
            game.EnemyCount.CurrentEnemyCount = 100;
            Engine.Run(3f);
            Assert.Equal(100, game.EnemyCount.CurrentEnemyCount);
        }

        [Fact]
        public void GeneratorPicksByTheChanceListOfTheCurrentDifficulty()
        {
            GameSetup game = Play.Start();
            // The lists are indexed by difficulty. The first two are equal, so EnemyA wins whether
            // the starting difficulty is 0 or 1. Difficulty 5 lies beyond the three lists and must
            // use the last one, which only allows EnemyB.
            game.Enemies.Set("_RandomizationChances", new List<RandomizationChances>
            {
                new RandomizationChances { Chances = new List<int> { 1, 0 } },
                new RandomizationChances { Chances = new List<int> { 1, 0 } },
                new RandomizationChances { Chances = new List<int> { 0, 1 } },
            });
            Assert.Same(game.EnemyA, game.Enemies.GetGameObject());
            game.Difficulty.CurrentDifficulty = 5;
            Assert.Same(game.EnemyB, game.Enemies.GetGameObject());
        }

        [Fact]
        public void StressRisesFasterWithTimeFallsOnDeathAndEndsTheGameAtMax()
        {
            GameSetup game = Play.Gameplay();
            Engine.Run(1f);
            float firstSecond = game.Stress.current;
            Engine.Run(1f);
            Assert.True(game.Stress.current - firstSecond > firstSecond);

            game.Stress.Add(10f);
            float before = game.Stress.current;
            Enemy(game, 8f).GetComponentInChildren<Enemy>().OnDeath();
            // Killing an enemy must lower stress by exactly the config's stressDecrease, to three
            // decimal places.
            Assert.Equal(before - game.EnemyConfig.stressDecrease, game.Stress.current, 3);

            game.Stress.Add(game.Stress.max);
            Engine.Run(0.2f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void HandlerDisconnectedWhileAnEventRunsIsSkipped()
        {
            Play.Start();
            List<string> calls = new List<string>();
            System.Action<IEventContext> second = context => calls.Add("second");
            // The first handler removes the second while the event is being dispatched, so only
            // "first" may be recorded. PlayerAttack has no handler here and adds nothing.
            EventAPI.Connect<GameEnd>(context => { calls.Add("first"); EventAPI.Disconnect<GameEnd>(second); });
            EventAPI.Connect<GameEnd>(second);
            Engine.Step();
            EventAPI.Emit(new GameEnd());
            EventAPI.Emit(new PlayerAttack());
            Assert.Equal(new[] { "first" }, calls);
        }

        [Fact]
        public void StressClampsAndEndsTheGameOnlyAtMax()
        {
            Play.Start();
            int ends = 0;
            EventAPI.Connect<GameEnd>(context => ends++);
            StressData stress = ScriptableObject.CreateInstance<StressData>();
            stress.max = 10f;

            // The -5 must clamp at 0: otherwise 9.5 would leave 4.5 and a scale of 0.45 rather
            // than 0.95 out of a max of 10.
            stress.Add(-5f);
            stress.Add(9.5f);
            Assert.Equal(0, ends);
            Assert.Equal(0.95f, stress.scale.x, 3);
            stress.Add(20f);
            Assert.Equal(10f, stress.current);
            Assert.Equal(1, ends);
        }

        [Fact]
        public void CameraFollowsAndLooksAtThePlayer()
        {
            GameSetup game = Play.Gameplay();
            Transform player = game.PlayerController.transform.parent;
            Assert.Same(player, game.Camera.Target.TrackingTarget);
            Assert.Same(player, game.Camera.Target.LookAtTarget);
        }

        [Fact]
        public void ProgressConvertsToHorizontalScale()
        {
            Play.Menu();
            float progress = 0.25f;
            // Progress 0.25 must become a scale of (0.25, 1, 1), which stretches only x. Comparing
            // ToString output absorbs float error.
            Assert.True(ConverterGroups.TryConvert(ref progress, out StyleScale scale));
            Assert.Equal(new Vector3(0.25f, 1f, 1f).ToString(), scale.value.value.ToString());
        }
    }
}
