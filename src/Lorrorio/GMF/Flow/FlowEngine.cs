/*
 * Static entry point that builds the Flow runtime after the first scene loads. It reads the
 * enabled configuration from Resources, creates an empty Flow scene, and places the boot sequence,
 * UI manager and screen manager objects in it as the configuration allows, exposing them through
 * static properties. Order matters: the Flow scene must exist before anything is moved into it.
 * CreateBoot also sets AlwaysLoadedScenes before CreateScreenManager, whose Awake reads it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lorrorio.GMF.Flow
{
    public sealed class FlowEngine
    {
        public const string kFlowSceneName = "[Lorrorio.Flow]";
        public const string kBootSequenceObjectName = "[BootSequenceComponent]";
        public const string kUIManagerObjectName = "[UI Manager]";
        public const string kScreenManagerObjectName = "[Screen Manager]";

        public static FlowEngineConfiguration Config { get; private set; }

        public static Scene FlowScene { get; private set; }

        public static SceneResource[] AlwaysLoadedScenes { get; private set; }

        public static UIManager UI { get; private set; }

        public static ScreenManager ScreenManager { get; private set; }

        /// <summary>
        /// Runs automatically after the first scene is loaded; the finally block restores the
        /// original active scene even if a creation step throws.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        public static void Initialize()
        {
            // Cache active scene
            var originalScene = SceneManager.GetActiveScene();
            // Very sketchy way to disable running Flow inside here
            // coz we don't want to initialize Flow when editing a scene
            if (originalScene.buildIndex < 0)
                return;

            LoadConfig();

            // Unity's boolean conversion on Config is false when LoadConfig found no enabled
            // asset, so nothing is created.
            if (!Config)
            {
                return;
            }

            try
            {
                // Create Flow Scene
                CreateFlowScene();

                // Create Boot
                CreateBoot();

                // Create UIManager
                CreateUIManager();

                // Create ScreenManager
                CreateScreenManager();
            }
            finally
            {
                // Reset active scene
                SceneManager.SetActiveScene(originalScene);
            }
        }

        /// <summary>
        /// Resources.Load takes a path relative to a Resources folder without extension, so the
        /// prefix and .asset are stripped; e.g. Assets/Resources/Flow/Config.asset becomes
        /// Flow/Config. The enabled asset is cloned with Object.Instantiate, so runtime changes
        /// land on the copy.
        /// </summary>
        private static void LoadConfig()
        {
            var path = FlowEngineConfiguration.kAutoCreateLocation;
            path = path.Replace("Assets/Resources/", string.Empty).Replace(".asset", string.Empty);
            var configurationResource = Resources.Load<FlowEngineConfiguration>(path);
            if (configurationResource == null || !configurationResource.Enabled)
                return;

            Config = Object.Instantiate(configurationResource);
        }

        /// <summary>
        /// Returns null outside play mode even when Config is set.
        /// </summary>
        public static FlowEngineConfiguration GetConfiguration()
        {
            if (!Application.isPlaying)
                return null;

            return Config;
        }

        private static void CreateFlowScene()
        {
            FlowScene = SceneManager.CreateScene(kFlowSceneName);
        }

        /// <summary>
        /// StartCoroutine runs the boot sequence up to its first yield during this call, so
        /// dispatchers exist and scene loads are requested before the UI and screen managers are
        /// created. AlwaysLoadedScenes stays null when no boot data is configured.
        /// </summary>
        private static void CreateBoot()
        {
            if (Config.BootDataBuild == null)
            {
                return;
            }

            GameObject bootGameObject = new GameObject(kBootSequenceObjectName);
            BootSequence boot = bootGameObject.AddComponent<BootSequence>();
            boot.Data = Config.BootDataBuild;

            SceneManager.MoveGameObjectToScene(bootGameObject, FlowScene);
            AlwaysLoadedScenes = boot.Data.SceneResources;
            boot.StartCoroutine(boot.StartBootSequence());
        }

        /// <summary>
        /// The static state references are assigned before AddComponent, which runs the new
        /// UIManager's Awake at once.
        /// </summary>
        private static void CreateUIManager()
        {
            if (!Config.UIManagerEnabled)
                return;

            UIManager.CustomStateReferences = Config.StateReferences;
            UIManager.ReservedStateReferences = Config.ReservedStates;
            GameObject uiManagerGO = new GameObject(kUIManagerObjectName);
            UI = uiManagerGO.AddComponent<UIManager>();

            SceneManager.MoveGameObjectToScene(uiManagerGO, FlowScene);
        }

        private static void CreateScreenManager()
        {
            if (!Config.ScreenManagerEnabled)
                return;

            GameObject screenManagerGO = new GameObject(kScreenManagerObjectName);
            ScreenManager = screenManagerGO.AddComponent<ScreenManager>();

            SceneManager.MoveGameObjectToScene(screenManagerGO, FlowScene);
        }
    }
}
