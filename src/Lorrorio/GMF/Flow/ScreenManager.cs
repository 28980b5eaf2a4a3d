/*
 * Handles scene loading and unloading at runtime while protecting the Flow scene and the boot
 * sequence's always-loaded scenes. Static Load and Unload forward to the single ScreenManager
 * instance through ProxyComponent and log a warning when no instance takes the call.
 * ScreenManagerAPI wraps them with fixed arguments, so a caller supplies only a scene name. Awake
 * builds the protected name set from FlowEngine.AlwaysLoadedScenes, so that property has to be set
 * before the component is added.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lorrorio.GMF.Flow
{
    [AddComponentMenu("")]
    public sealed class ScreenManager : MonoBehaviour
    {
        static string kErrorPrefix = "[Lorrorio.Flow.ScreenManager]";

        #region Static Methods

        /// <summary>
        /// True when ProxyComponent holds a ScreenManager instance.
        /// </summary>
        public static bool Exists()
        {
            return ProxyComponent<ScreenManager>.Instance;
        }

        /// <summary>
        /// The name's directory and extension are stripped before loading; with allowMultipleLoads
        /// false, the call does nothing when a scene of that name is already open.
        /// </summary>
        public static void Load(string sceneName, LoadSceneMode mode, bool allowMultipleLoads = true)
        {
            if (!CallOnSingleInstance(m => m.LoadScene(sceneName, mode, allowMultipleLoads, true)))
            {
                Debug.LogWarningFormat("{0} Cannot Load scene named '{1}'. ScreenManager hasn't been enabled in the Flow Window or the ProxyComponent was not set up properly.", kErrorPrefix, sceneName);
            }
        }

        public static void Unload(string sceneName)
        {
            if (!CallOnSingleInstance(m => m.UnloadScene(sceneName, true)))
            {
                Debug.LogWarningFormat("{0} Cannot Unload scene named '{1}'. ScreenManager hasn't been enabled in the Flow Window or the ProxyComponent was not set up properly.", kErrorPrefix, sceneName);
            }
        }

        private static bool CallOnSingleInstance(System.Action<ScreenManager> action)
        {
            return ProxyComponent<ScreenManager>.ForwardCall(s => action(s));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Every load is performed additively. Single mode is emulated by first unloading every
        /// scene not in _doNotUnload, so the Flow scene and always-loaded scenes survive. Requests
        /// for a protected name are refused with a warning.
        /// </summary>
        void LoadScene(string sceneName, LoadSceneMode mode, bool allowMultipleLoads, bool checkSceneName = false)
        {
            if (checkSceneName)
            {
                // e.g. Assets/Scenes/Menu.unity becomes Menu, which is the form Scene.name uses.
                sceneName = GetSceneNameWithoutPath(sceneName);
            }

            // Check if the scene is loaded and the flag is set to not allow multiple loads
            if (!allowMultipleLoads)
            {
                for (int i = 0; i < SceneManager.sceneCount; i++)
                {
                    if (SceneManager.GetSceneAt(i).name == sceneName)
                        return;
                }
            }

            // Check if the _doNotUnload list contains the given sceneName
            if (_doNotUnload.Contains(sceneName))
            {
                Debug.LogWarningFormat("{0} The scene '{1}' is an always loaded scene and cannot be loaded again.", kErrorPrefix, sceneName);
                return;
            }

            switch (mode)
            {
                // Only allow 1 scene at a time
                case LoadSceneMode.Single:
                    // Names are gathered before any unload starts; they are already bare, so
                    // UnloadScene is called without stripping them again.
                    List<string> unloadScenes = new List<string>(SceneManager.sceneCount);
                    for (int i = 0; i < SceneManager.sceneCount; i++)
                    {
                        Scene scene = SceneManager.GetSceneAt(i);

                        // Check if the current scene is in the list of always loaded scenes
                        if (_doNotUnload.Contains(scene.name))
                            continue;

                        unloadScenes.Add(scene.name);
                    }

                    unloadScenes.ForEach(s => UnloadScene(s));

                    break;

                case LoadSceneMode.Additive:
                    break;

                default:
                    break;
            }

            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }

        /// <summary>
        /// Protected names are refused with a warning; otherwise an asynchronous unload is started,
        /// which completes later, not within this call.
        /// </summary>
        void UnloadScene(string sceneName, bool checkSceneName = false)
        {
            if (checkSceneName)
            {
                sceneName = GetSceneNameWithoutPath(sceneName);
            }

            // Check if the scene is in the list of always loaded scenes
            // In which case, we cannot unload at this point
            if (_doNotUnload.Contains(sceneName))
            {
                Debug.LogWarningFormat("{0} The scene '{1}' cannot be unloaded since it is set up as an always loaded scene.", kErrorPrefix, sceneName);
                return;
            }

            SceneManager.UnloadSceneAsync(sceneName);
        }

        string GetSceneNameWithoutPath(string sceneName)
        {
            return Path.GetFileNameWithoutExtension(sceneName);
        }

        #endregion

        #region MonoBehavior Events

        /// <summary>
        /// Adds the proxy through which the static methods reach this instance, then protects the
        /// Flow scene and each always-loaded scene by its bare name. AlwaysLoadedScenes is null
        /// when no boot sequence ran, leaving only the Flow scene protected.
        /// </summary>
        private void Awake()
        {
            gameObject.AddComponent<ScreenManagerProxy>();
            _doNotUnload = new HashSet<string>();
            _doNotUnload.Add(FlowEngine.kFlowSceneName);
            var alwaysLoadedScenes = FlowEngine.AlwaysLoadedScenes;
            if (alwaysLoadedScenes != null)
            {
                for (int i = 0; i < alwaysLoadedScenes.Length; i++)
                {
                    _doNotUnload.Add(GetSceneNameWithoutPath(alwaysLoadedScenes[i]._name));
                }
            }
        }

        #endregion

        #region Private Types

        /// <summary>
        /// Concrete empty subclass that Awake adds to this GameObject; the static calls reach the
        /// manager through ProxyComponent&lt;ScreenManager&gt;.
        /// </summary>
        public sealed class ScreenManagerProxy : ProxyComponent<ScreenManager>
        {
        }

        #endregion

        #region Private Field

        /// <summary>
        /// Bare scene names that may be neither loaded again nor unloaded; filled in Awake.
        /// </summary>
        HashSet<string> _doNotUnload;

        #endregion
    }

    /// <summary>
    /// Instance wrappers that take just a scene name; the IfNotLoaded variants pass
    /// allowMultipleLoads false and the others pass true.
    /// </summary>
    public sealed class ScreenManagerAPI : MonoBehaviour
    {
        public void LoadSingle(string sceneName)
        {
            Load(sceneName, LoadSceneMode.Single, true);
        }

        public void LoadSingleIfNotLoaded(string sceneName)
        {
            Load(sceneName, LoadSceneMode.Single, false);
        }

        public void LoadAdditive(string sceneName)
        {
            Load(sceneName, LoadSceneMode.Additive, true);
        }

        public void LoadAdditiveIfNotLoaded(string sceneName)
        {
            Load(sceneName, LoadSceneMode.Additive, false);
        }

        public void Unload(string sceneName)
        {
            ScreenManager.Unload(sceneName);
        }

        private void Load(string sceneName, LoadSceneMode mode, bool allowMultipleLoads)
        {
            ScreenManager.Load(sceneName, mode, allowMultipleLoads);
        }
    }
}
