/*
 * Builds all of the game's assets, prefabs and scenes in code. Field initializers create the
 * ScriptableObject assets first. The constructor body then tunes those assets, builds the prefabs
 * that use them and registers one builder method per scene key with Engine. The builders read this
 * instance's shared assets when they are called, and that is how objects in separate scenes meet:
 * the player and the camera share CameraTarget, and the player and every enemy share Player. The
 * builders also store what Program inspects: Popup, Camera, PlayerController, Input and the named
 * Buttons.
 */
using System.Collections.Generic;
using Jam.Bootstrap;
using Jam.Config;
using Jam.Enumerators;
using Jam.Game;
using Jam.Input;
using Jam.UI;
using Jam.Utils;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;

namespace Jam.Host
{
    /// <summary>
    /// What a designer sets up in the editor: the assets, the prefabs and the scenes, built in code.
    /// The scene builders are registered as Addressables keys and keep their main objects here.
    /// </summary>
    public sealed class GameSetup
    {
        /// <summary>
        /// Names in EAction order, Attack through Cough. Every AnimationController made by
        /// Listeners gets this one array, so it must stay in step with EAction and with the clip
        /// array given beside it.
        /// </summary>
        public static readonly string[] Animations = { "Attack", "Move", "Flash", "Death", "DeMask", "Cough" };

        /// <summary>
        /// Asset is static because C# field initializers cannot call instance methods; each call
        /// makes a new in-memory instance with the given name.
        /// </summary>
        public readonly GlobalConfig Config = Asset<GlobalConfig>("GlobalConfig");
        public readonly PlayerReference Player = Asset<PlayerReference>("PlayerReference");
        public readonly CameraTargetEvent CameraTarget = Asset<CameraTargetEvent>("CameraTarget");
        public readonly EnemySO EnemyConfig = Asset<EnemySO>("EnemySO");
        public readonly EnemyCountSO EnemyCount = Asset<EnemyCountSO>("EnemyCountSO").Set("_MaxCount", 6);
        public readonly GameplayDifficultySO Difficulty = Asset<GameplayDifficultySO>("GameplayDifficultySO");
        public readonly StressData Stress = Asset<StressData>("StressData");
        public readonly RadiusPositionGeneratorSO Positions = Asset<RadiusPositionGeneratorSO>("RadiusPositionGeneratorSO").Set("_Radius", 4f);
        public readonly RandomizedObjectGeneratorSO Enemies = Asset<RandomizedObjectGeneratorSO>("RandomizedObjectGeneratorSO");
        public readonly Weapon Slap = Asset<Weapon>("Slap");
        public readonly Weapon Cough = Asset<Weapon>("Cough");

        /// <summary>
        /// Blank clips with a length stand for the missing audio art.
        /// </summary>
        public readonly AudioClip Theme = AudioClip.Create("MainTheme", 44100 * 30, 1, 44100, false);
        /// <summary>
        /// A clip's length is samples divided by frequency: the theme's 44100 * 30 samples at 44100
        /// Hz give 30 s, and this clip's 22050 samples give 0.5 s. Both are mono and not streamed.
        /// </summary>
        public readonly AudioClip Sound = AudioClip.Create("Sound", 22050, 1, 44100, false);

        public readonly GameObject FxSource;
        public readonly GameObject MusicSource;
        public readonly GameObject SlapCheck;
        public readonly GameObject CoughCheck;
        public readonly GameObject EnemyA;
        public readonly GameObject EnemyB;

        /// <summary>
        /// ButtonObject fills this under each button's name. The indexer overwrites a repeated
        /// name, so a later button with the same name replaces the earlier entry.
        /// </summary>
        public readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
        /// <summary>
        /// Each stays null until the builder that sets it runs. Input belongs to whichever of the
        /// menu or gameplay builders ran last.
        /// </summary>
        public MultipleViewPopup Popup;
        public CinemachineCamera Camera;
        public PlayerController PlayerController;
        public InputController Input;

        /// <summary>
        /// These scene keys match the names given to Engine.RegisterScene. The gameplay description
        /// also names Environment, another registered scene, in _DepependencyKeys.
        /// </summary>
        private readonly SceneDescription _MenuScene = Asset<SceneDescription>("Menu").Set("_SceneId", EScene.Menu).Set("_SceneKey", "Menu");
        private readonly SceneDescription _GameplayScene = Asset<SceneDescription>("Gameplay")
            .Set("_SceneId", EScene.Gameplay).Set("_SceneKey", "Gameplay").Set("_DepependencyKeys", new[] { "Environment" });

        public GameSetup()
        {
            EnemyConfig.makHealth = 1;
            EnemyConfig.enemyHealth = 1;
            EnemyConfig.detectionRadius = 3;
            EnemyConfig.movementSpeed = 1f;
            EnemyConfig.sprintSpeed = 2f;
            EnemyConfig.stressDecrease = 5f;
            Stress.max = 25f;

            FxSource = Engine.Prefab(() => new GameObject("FxSource").AddComponent<AudioSource>().gameObject);
            MusicSource = Engine.Prefab(() => new GameObject("MusicSource").AddComponent<AudioSource>().gameObject);
            // The checks are built before the weapons are set up, because each weapon is handed
            // its check prefab's CollisionCheck.
            SlapCheck = CheckPrefab("SlapCheck", 1.5f);
            CoughCheck = CheckPrefab("CoughCheck", 2.5f);
            // Slap gets 1 mask and 1 hp damage, a 0.5 cooldown and the 1.5 radius check. Cough
            // gets 0.5 and 0.5, a 1.5 cooldown and the 2.5 radius check. Both get a 0.2 collision
            // duration.
            Slap.Set("_MaskDmg", 1f).Set("_HpDmg", 1f).Set("_Cooldown", 0.5f).Set("_Collider", SlapCheck.GetComponent<CollisionCheck>()).Set("_CollisionDuration", 0.2f);
            Cough.Set("_MaskDmg", 0.5f).Set("_HpDmg", 0.5f).Set("_Cooldown", 1.5f).Set("_Collider", CoughCheck.GetComponent<CollisionCheck>()).Set("_CollisionDuration", 0.2f);

            EnemyA = EnemyPrefab("EnemyA");
            EnemyB = EnemyPrefab("EnemyB");
            // Each chance list holds one weight per entry of _GameObjects, EnemyA first and EnemyB
            // second. The three lists go from 3 to 1 for EnemyA, through even, to 1 to 3 for
            // EnemyB. Which list applies is left to the generator, which is also given Difficulty.
            Enemies.Set("_GameDifficulty", Difficulty).Set("_GameObjects", new[] { EnemyA, EnemyB }).Set("_RandomizationChances", new List<RandomizationChances>
            {
                new RandomizationChances { Chances = new List<int> { 3, 1 } },
                new RandomizationChances { Chances = new List<int> { 1, 1 } },
                new RandomizationChances { Chances = new List<int> { 1, 3 } },
            });

            Engine.RegisterScene("Bootstrap", BuildBootstrap);
            Engine.RegisterScene("Menu", BuildMenu);
            Engine.RegisterScene("Environment", BuildEnvironment);
            Engine.RegisterScene("Gameplay", BuildGameplay);
        }

        /// <summary>
        /// Only this builder hands out the scene descriptions, the global config and the audio
        /// prefabs. The initial scene, EScene.Menu, maps through _MenuScene to the Menu key that
        /// BuildMenu is registered under.
        /// </summary>
        public void BuildBootstrap()
        {
            GameObject bootstrap = new GameObject("Bootstrap");
            bootstrap.AddComponent<SceneLoaderInitialize>().Set("_Scenes", new[] { _MenuScene, _GameplayScene });
            bootstrap.AddComponent<ConfigInitialize>().Set("_GlobalConfig", Config);
            bootstrap.AddComponent<LoadInitialScene>().Set("_Scene", EScene.Menu);
            new GameObject("AudioManager").AddComponent<AudioManager>().Set("fxAudioPrefab", FxSource).Set("musicAudioPrefab", MusicSource);
        }

        public void BuildMenu()
        {
            Input = InputObject(EInput.MainMenu);
            GameStart start = new GameObject("GameStart").AddComponent<GameStart>().Set("mainTheme", Theme);
            // With no parent the button is a root object; Program clicks it by the name Start.
            ButtonObject(null, "Start").onClick.AddListener(start.StartGame);

            // Popup holds the CanvasGroup and the Background button; Foreground holds the three
            // views and the Close, Previous, Next and AdvanceOptions children. The same Sound clip
            // fills both clip fields.
            GameObject popup = new GameObject("Popup");
            GameObject foreground = Child(popup, "Foreground");
            List<GameObject> views = new List<GameObject> { Child(foreground, "View1"), Child(foreground, "View2"), Child(foreground, "View3") };
            Popup = popup.AddComponent<MultipleViewPopup>()
                .Set("canvasGroup", popup.AddComponent<CanvasGroup>())
                .Set("foreground", foreground.transform)
                .Set("background", ButtonObject(popup, "Background"))
                .Set("closeButton", ButtonObject(foreground, "Close"))
                .Set("shrinkClip", Sound)
                .Set("previousView", ButtonObject(foreground, "Previous"))
                .Set("nextView", ButtonObject(foreground, "Next"))
                .Set("advanceOptions", Child(foreground, "AdvanceOptions"))
                .Set("changeViewClip", Sound)
                .Set("viewContentList", views);
        }

        public void BuildEnvironment()
        {
            // CameraTargetApply here and the player's CameraTargetSet in BuildGameplay are given
            // the same CameraTarget asset. That asset links this camera to the player, which is
            // built in another scene.
            Camera = new GameObject("Camera").AddComponent<CinemachineCamera>();
            Camera.gameObject.AddComponent<CameraTargetApply>().Set("_Target", CameraTarget).Set("_Camera", Camera);
        }

        public void BuildGameplay()
        {
            Input = InputObject(EInput.Player);

            // The root carries the body, and VelocityApply is given that body with the root as its
            // target. Logic holds the scripts and listeners. Visuals, which carries the Animator,
            // is a sibling of Logic here but a child of Logic in enemies.
            GameObject player = new GameObject("Player");
            CharacterController body = player.AddComponent<CharacterController>();
            GameObject logic = Child(player, "Logic");
            GameObject visuals = Child(player, "Visuals");
            visuals.AddComponent<Animator>();
            VelocityApply velocity = logic.AddComponent<VelocityApply>().Set("_Character", body).Set("_Target", player.transform);
            // The dotted names set config and slot on the player's _Slap and _Cough members; each
            // slot is a separate child of Logic.
            PlayerController = logic.AddComponent<PlayerController>()
                .Set("_Reference", Player).Set("_VisualTransform", visuals.transform).Set("_Velocity", velocity).Set("_Speed", 4f)
                .Set("_Slap.config", Slap).Set("_Slap.slot", Child(logic, "SlapSlot").transform)
                .Set("_Cough.config", Cough).Set("_Cough.slot", Child(logic, "CoughSlot").transform);
            Listeners(logic);
            logic.AddComponent<CameraTargetSet>().Set("_Target", CameraTarget).Set("_CameraTarget", player.transform);

            GameObject rules = new GameObject("Rules");
            // Spawner is given intervals of 1 to 2 and counts of 1 to 2, positions from the
            // radius-4 generator and objects from Enemies. It shares EnemyCount with
            // GameplayDifficulty and with every enemy.
            rules.AddComponent<Spawner>().Set("_EnemyCountSO", EnemyCount).Set("_PositionGeneratorSO", Positions).Set("_ObjectGeneratorSO", Enemies)
                .Set("_MinSpawnInterval", 1f).Set("_MaxSpawnInterval", 2f).Set("_MinObjectCount", 1f).Set("_MaxObjectCount", 2f);
            rules.AddComponent<GameplayDifficulty>().Set("_EnemyCountSO", EnemyCount).Set("_GameplayDifficultySO", Difficulty).Set("_IncreaseeInterval", 5f);
            rules.AddComponent<StressManager>().Set("_StressData", Stress);
            rules.AddComponent<GameManager>();
        }

        private InputController InputObject(EInput mode)
        {
            GameObject input = new GameObject("Input");
            return input.AddComponent<InputController>().Set("_PlayerInput", input.AddComponent<PlayerInputListener>())
                .Set("_UIInput", input.AddComponent<UIInputListener>()).Set("_InitialInput", mode);
        }

        private GameObject CheckPrefab(string name, float radius) => Engine.Prefab(() =>
        {
            GameObject check = new GameObject(name);
            Collider trigger = check.AddComponent<Collider>();
            trigger.isTrigger = true;
            trigger.radius = radius;
            // The check starts disabled. Its collider is a trigger of the given radius: 1.5 for
            // SlapCheck and 2.5 for CoughCheck.
            check.AddComponent<CollisionCheck>().enabled = false;
            return check;
        });

        /// <summary>
        /// Root with the body and its destroy callback; a logic child with the enemy's scripts; a
        /// visuals child with the Animator.
        /// </summary>
        private GameObject EnemyPrefab(string name) => Engine.Prefab(() =>
        {
            GameObject enemy = new GameObject(name);
            CharacterController body = enemy.AddComponent<CharacterController>();
            enemy.AddComponent<OnDestroyCallback>();
            GameObject logic = Child(enemy, "Logic");
            GameObject visuals = Child(logic, "Visuals");
            visuals.AddComponent<Animator>();
            logic.AddComponent<Enemy>()
                .Set("_EnemyCountSO", EnemyCount).Set("_Config", EnemyConfig).Set("_Reference", Player)
                .Set("_Velocity", logic.AddComponent<VelocityApply>().Set("_Character", body).Set("_Target", enemy.transform))
                .Set("_FleeBehaviour", logic.AddComponent<FleeBehaviour>())
                .Set("_IdleBehaviour", logic.AddComponent<IdleBehaviour>().Set("_IdleSpeed", 1f).Set("_MaxIdleStillDuration", 2f))
                .Set("_Visuals", visuals).Set("_Delay", logic.AddComponent<InvokeDelay>());
            Listeners(logic);
            return enemy;
        });

        private void Listeners(GameObject logic)
        {
            logic.AddComponent<AnimationController>().Set("_Animations", Animations);
            // Both arrays follow EAction order: the clips are Sound for Attack, Flash, Death and
            // DeMask, and null for Move and Cough.
            logic.AddComponent<AudioController>().Set("_AudioClips", new[] { Sound, null, Sound, Sound, Sound, null });
        }

        private Button ButtonObject(GameObject parent, string name)
        {
            GameObject button = parent ? Child(parent, name) : new GameObject(name);
            return Buttons[name] = button.AddComponent<Button>();
        }

        private static T Asset<T>(string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        public static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }
    }
}
