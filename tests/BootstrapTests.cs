/*
 * Checks scene loading through SceneAPI and the bootstrap components, with each scene built by a
 * callback registered through Engine.RegisterScene. RecordLoads wraps those callbacks to log the
 * order in which scenes are built. The tests cover dependencies loading first, waiting on scene
 * initializers, collapsing requests made during a load or unload, duplicate scene IDs, additive
 * scene references and the reset of the global config.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jam.Bootstrap;
using Jam.Config;
using Jam.Enumerators;
using Jam.Host;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using Xunit;

namespace Jam.Tests
{
    public class BootstrapTests
    {
        /// <summary>
        /// Registers the three scenes again so that each build is logged before it runs. The tests
        /// expect a second registration of a name to replace the first.
        /// </summary>
        private static List<string> RecordLoads(GameSetup game)
        {
            List<string> loads = new List<string>();
            Engine.RegisterScene("Menu", () => { loads.Add("Menu"); game.BuildMenu(); });
            Engine.RegisterScene("Environment", () => { loads.Add("Environment"); game.BuildEnvironment(); });
            Engine.RegisterScene("Gameplay", () => { loads.Add("Gameplay"); game.BuildGameplay(); });
            return loads;
        }

        [Fact]
        public void InitialSceneLoadsDependencyFirstThenBecomesActive()
        {
            GameSetup game = Play.Start();
            List<string> loads = RecordLoads(game);
            Engine.RegisterScene("Bootstrap", () =>
            {
                game.BuildBootstrap();
                // The loader's _Scene is set during the Bootstrap build so that it points at
                // Gameplay when it loads. Environment must then be built first, as Gameplay's
                // dependency.
                Object.FindFirstObjectByType<LoadInitialScene>().Set("_Scene", EScene.Gameplay);
            });
            Engine.OpenScene("Bootstrap");
            Engine.Run(0.1f);

            Assert.Equal(new[] { "Environment", "Gameplay" }, loads);
            Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LoadAwaitsInitializersAndUnloadsThePreviousSceneWithItsDependencies()
        {
            GameSetup game = Play.Start();
            TaskCompletionSource<bool> initialized = new TaskCompletionSource<bool>();
            Engine.RegisterScene("Gameplay", () =>
            {
                game.BuildGameplay();
                // Gameplay's initializer returns this task, so the load cannot finish until the
                // test completes it.
                new GameObject("Init").AddComponent<Initializer>().task = initialized.Task;
            });
            Engine.OpenScene("Bootstrap");
            Engine.Run(0.1f);
            SceneAPI.LoadScene(EScene.Gameplay);
            Engine.Run(0.1f);
            Assert.NotEqual("Gameplay", SceneManager.GetActiveScene().name);

            initialized.SetResult(true);
            // A single step after the task completes must be enough for Gameplay to become active.
            Engine.Step();
            Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);

            SceneAPI.LoadScene(EScene.Menu);
            Engine.Run(0.1f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            // Loading Menu must also unload Gameplay's Environment dependency, so objects built in
            // either scene compare as destroyed.
            Assert.False(game.Camera, "the Environment dependency is unloaded too");
            Assert.False(game.PlayerController);
        }

        [Fact]
        public void OnlyTheLatestRequestMadeWhileLoadingIsKept()
        {
            GameSetup game = Play.Menu();
            List<string> loads = RecordLoads(game);
            // Three requests arrive in one frame: the first starts and the last replaces the
            // middle one, so the log shows Gameplay twice and never Menu.
            SceneAPI.LoadScene(EScene.Gameplay);
            SceneAPI.LoadScene(EScene.Menu);
            SceneAPI.LoadScene(EScene.Gameplay);
            Engine.Run(0.3f);

            Assert.Equal(new[] { "Environment", "Gameplay", "Environment", "Gameplay" }, loads);
        }

        [Fact]
        public void RequestDuringTheUnloadDoesNotUnloadTheSameSceneTwice()
        {
            Play.Gameplay();
            List<string> logs = Play.Logs();
            // The second request arrives while Gameplay is unloading, yet that unload must be
            // logged only once.
            SceneAPI.LoadScene(EScene.Menu);
            SceneAPI.LoadScene(EScene.Menu);
            Engine.Run(0.3f);

            Assert.Single(logs, "Loader::Unloading.. Handle:[Gameplay]");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void DuplicateSceneIdKeepsTheFirstDescription()
        {
            GameSetup game = Play.Menu();
            List<string> logs = Play.Logs();
            // Both descriptions claim the Menu ID. Keeping the first maps Menu to the Environment
            // key, which is why Environment becomes the active scene.
            SceneDescription first = ScriptableObject.CreateInstance<SceneDescription>().Set("_SceneId", EScene.Menu).Set("_SceneKey", "Environment");
            SceneDescription second = ScriptableObject.CreateInstance<SceneDescription>().Set("_SceneId", EScene.Menu).Set("_SceneKey", "Menu");
            SceneAPI.Initialize(new[] { first, second });
            SceneAPI.LoadScene(EScene.Menu);
            Engine.Run(0.1f);

            Assert.Contains(logs, log => log.StartsWith("Trying to Initialize multiple Scenes with same ID"));
            Assert.Equal("Environment", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SceneReferenceLoadsAdditiveSceneAndUnloadsItWithTheComponent()
        {
            GameSetup game = Play.Start();
            // The Additive load with _SetActive makes Environment the active scene, and destroying
            // the holder's object must unload it again.
            Engine.RegisterScene("Holder", () => new GameObject("Reference").AddComponent<LoadSceneReference>()
                .Set("_Scene", new AssetReference("Environment")).Set("_Mode", LoadSceneMode.Additive).Set("_SetActive", true));
            Engine.OpenScene("Holder");
            Engine.Run(0.1f);
            Assert.Equal("Environment", SceneManager.GetActiveScene().name);

            Object.Destroy(Object.FindFirstObjectByType<LoadSceneReference>().gameObject);
            Engine.Run(0.1f);
            Assert.False(game.Camera);

            Engine.RegisterScene("Holder", () => new GameObject("Reference").AddComponent<LoadSceneReference>()
                .Set("_Scene", new AssetReference("Environment")).Set("_Mode", LoadSceneMode.Single));
            Engine.OpenScene("Holder");
            Engine.Run(0.1f);
            Assert.True(game.Camera, "a Single load is not unloaded by its destroyed holder");
        }

        [Fact]
        public void InspectorMenuLoadsTheMenuAndTheGameScene()
        {
            Play.Menu();
            LoadSceneTests menu = new GameObject("Tests").AddComponent<LoadSceneTests>();
            menu.LoadGameScene();
            Engine.Run(0.1f);
            Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);

            menu.LoadMenuScene();
            Engine.Run(0.1f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void GlobalConfigIsTheBootstrapAssetUntilTheLoadReset()
        {
            GameSetup game = Play.Menu();
            Assert.Same(game.Config, ConfigAPI.Global);

            // Engine.Start resets the host, and that reset must clear ConfigAPI.Global.
            Engine.Start(typeof(SceneAPI).Assembly);
            Assert.Null(ConfigAPI.Global);
        }

        /// <summary>
        /// Lets a test hold a scene load open: InitializeAsync hands back whatever task the test
        /// assigns.
        /// </summary>
        private sealed class Initializer : AbstractSceneInitialize
        {
            public Task<bool> task;

            public override Task<bool> InitializeAsync() => task;
        }
    }
}
