/*
 * Builds the runtime setup described by a BootSequenceData. It creates one GameObject holding the
 * global event dispatcher locator, its proxy and each dispatcher type it can resolve from the
 * data, configures each dispatcher from its data entry, and loads the listed scenes additively.
 * One frame later it moves the root objects of scenes flagged for relocation into the Flow scene
 * and parents them under a named hierarchy path that it finds or creates. It then unloads the
 * emptied source scenes and destroys its own GameObject. StartBootSequence drives all of this as a
 * coroutine and reads Data throughout, so Data must be set before the coroutine starts.
 */
using Lorrorio.GMF.Flow.ArrayExtensions;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lorrorio.GMF.Flow
{
    /// <summary>
    /// An empty menu path keeps this component out of the editor's Add Component menu.
    /// </summary>
    [AddComponentMenu("")]
    public sealed class BootSequence : MonoBehaviour
    {
        /// <summary>
        /// Name of the GameObject that carries the locator, its proxy and the dispatcher
        /// components, used by both the data and no-data paths.
        /// </summary>
        private const string kGlobalDispatcherObjectName = "[Global Event Dispatchers]";

        #region Public Properties

        /// <summary>
        /// Description of the dispatchers and scenes to set up; when it is null, StartBootSequence
        /// only creates the bare locator object.
        /// </summary>
        public BootSequenceData Data
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Everything before the yield runs inside the call that starts the coroutine; the no-data
        /// branch never yields, so it completes within that call.
        /// </summary>
        public IEnumerator StartBootSequence()
        {
            if (Data == null)
            {
                LoadNoData();
            }
            else
            {
                LoadGlobalEventDispatchers();
                LoadAlwaysLoadedScenes();

                // Relocation waits one frame because scenes requested with SceneManager.LoadScene
                // finish loading on the next frame, so their root objects are not reachable before
                // then.
                yield return null;

                RelocateAlwaysLoadedScenes();

                // Destroy this game object
                // At this point, the boot sequence should be complete
                Destroy(gameObject);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fallback when there is no data: the dispatcher object gets only the locator and proxy
        /// components and is placed in the Flow scene.
        /// </summary>
        private void LoadNoData()
        {
            var globalEventDispatcherLocatorTypes = new Type[]
            {
                    typeof(GlobalEventDispatcherLocator),
                    typeof(GlobalEventDispatcherLocatorProxy)
            };

            var globalEventDispatcherLocatorGO = new GameObject(kGlobalDispatcherObjectName, globalEventDispatcherLocatorTypes);
            SceneManager.MoveGameObjectToScene(globalEventDispatcherLocatorGO, FlowEngine.FlowScene);
        }

        private void LoadGlobalEventDispatchers()
        {
            // Each non-empty assembly-qualified name is resolved to a Type, skipping names that do
            // not resolve and types already collected, so a type listed twice is added as a
            // component only once.
            var dispatcherCount = Data.GlobalEventDispatchers.Length;
            var dispatcherTypes = new List<Type>(dispatcherCount);
            for (int i = 0; i < dispatcherCount; i++)
            {
                var dispatcherResource = Data.GlobalEventDispatchers[i];
                var assemblyQualifiedName = dispatcherResource._assemblyQualifiedTypeName;
                if (string.IsNullOrEmpty(assemblyQualifiedName))
                {
                    continue;
                }

                var dispatcherType = Type.GetType(assemblyQualifiedName);
                if (dispatcherType != null && !dispatcherTypes.Contains(dispatcherType))
                {
                    dispatcherTypes.Add(dispatcherType);
                }
            }

            // The locator and proxy always come first, and resolved dispatcher types are appended
            // after them.
            var globalEventDispatcherTypes = new Type[]
            {
                typeof(GlobalEventDispatcherLocator),
                typeof(GlobalEventDispatcherLocatorProxy)
            };

            if (dispatcherTypes.Count > 0)
            {
                globalEventDispatcherTypes = globalEventDispatcherTypes.Concat(dispatcherTypes.ToArray());
            }

            // All components are added in one step when the object is created; the dispatchers are
            // then found again through GetComponents by their IGlobalEventDispatcher interface.
            var globalEventDispatcherLocatorGO = new GameObject(kGlobalDispatcherObjectName, globalEventDispatcherTypes);
            PopulateGlobalDispatchers(globalEventDispatcherLocatorGO.GetComponents<IGlobalEventDispatcher>());

            SceneManager.MoveGameObjectToScene(globalEventDispatcherLocatorGO, SceneManager.GetSceneByName(FlowEngine.kFlowSceneName));
        }

        /// <summary>
        /// For each dispatcher component, finds the first data entry whose type name resolves to
        /// that component's exact type, copies its scheduler and wait settings, and calls Reset
        /// only after those values are in place; with duplicate entries, the first one's settings
        /// win.
        /// </summary>
        private void PopulateGlobalDispatchers(IGlobalEventDispatcher[] dispatchers)
        {
            for (int i = 0; i < dispatchers.Length; i++)
            {
                var dispatcher = dispatchers[i];
                var dispatcherResource = Array.Find(Data.GlobalEventDispatchers, t => Type.GetType(t._assemblyQualifiedTypeName) == dispatcher.GetType());

                dispatcher.Scheduler = dispatcherResource._scheduler;
                dispatcher.FramesToWait = dispatcherResource._framesToWait;
                dispatcher.SecondsToWait = dispatcherResource._secondsToWait;

                dispatcher.Reset();
            }
        }

        /// <summary>
        /// Loads scenes in an additive manner
        /// </summary>
        private void LoadAlwaysLoadedScenes()
        {
            // Skips null entries, empty names and any scene whose name matches one SceneManager
            // already reports, so an open scene is not loaded a second time.
            for (int i = 0; i < Data.SceneResources.Length; i++)
            {
                var resource = Data.SceneResources[i];
                if (resource == null || string.IsNullOrEmpty(resource._name) || SceneIsSetToBeLoaded(resource._name))
                {
                    continue;
                }

                SceneManager.LoadScene(resource._name, LoadSceneMode.Additive);
            }
        }

        /// <summary>
        /// Linear scan by name over the scenes SceneManager currently reports; it compares names
        /// only, not paths.
        /// </summary>
        private bool SceneIsSetToBeLoaded(string sceneName)
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                if (SceneManager.GetSceneAt(i).name == sceneName)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The Flow scene is made active first because GetParentTarget searches the active scene's
        /// roots and CreateHierarchy creates its objects in the active scene. The previous active
        /// scene is restored at the end only if it is still loaded.
        /// </summary>
        private void RelocateAlwaysLoadedScenes()
        {
            Scene flowScene = SceneManager.GetSceneByName(FlowEngine.kFlowSceneName);
            Scene activeScene = SceneManager.GetActiveScene();
            SceneManager.SetActiveScene(flowScene);

            for (int i = 0; i < Data.SceneResources.Length; i++)
            {
                var resource = Data.SceneResources[i];
                if (resource == null || string.IsNullOrEmpty(resource._name) || !resource._moveUnderFlowScene)
                {
                    continue;
                }

                // Without a custom path the target is a single root named after the scene in
                // brackets, e.g. scene Menu goes under [Menu].
                GameObject[] roots = SceneManager.GetSceneByName(resource._name).GetRootGameObjects();
                string targetPath = string.Empty;
                if (resource._customPath)
                {
                    targetPath = resource._moveToPath;
                }
                else
                {
                    targetPath = "[" + resource._name + "]";
                }

                // The path is split on '/', so a custom path such as UI/Popups yields the segments
                // UI and Popups.
                Transform target = GetParentTarget(targetPath.Split('/'));

                // Each root is moved into the Flow scene before it is parented, so it and the
                // target share a scene; after the loop the source scene is empty and is unloaded.
                for (int j = 0; j < roots.Length; j++)
                {
                    SceneManager.MoveGameObjectToScene(roots[j], flowScene);
                    roots[j].transform.SetParent(target);
                }

                SceneManager.UnloadSceneAsync(resource._name);
            }

            if(activeScene.isLoaded)
                SceneManager.SetActiveScene(activeScene);
        }

        /// <summary>
        /// Tries each root of the active scene and keeps the match that needed the fewest trailing
        /// segments dropped, returning at once on a full match. Otherwise the dropped segments are
        /// created under the best partial match, or the whole path is created at scene root when
        /// nothing matched. Example: for UI/Popups/Shop with UI/Popups existing, the best match
        /// drops one segment, so Shop is created under Popups.
        /// </summary>
        private Transform GetParentTarget(string[] paths)
        {
            GameObject[] activeSceneRoots = SceneManager.GetActiveScene().GetRootGameObjects();
            Transform longestExistingLine = null;
            int removedForLongestExisting = int.MaxValue;

            for (int i = 0; i < activeSceneRoots.Length; i++)
            {
                Transform root = activeSceneRoots[i].transform;
                int removed = 0;
                Transform parent = GetLongestExistingPath(root, paths, ref removed);

                if (parent != null && removed < removedForLongestExisting)
                {
                    removedForLongestExisting = removed;
                    longestExistingLine = parent;

                    // We found a complete line
                    if (removed == 0)
                        return longestExistingLine;
                }
            }

            // No complete line is present, hence we need to actually create a new hierarchy
            return CreateHierarchy(longestExistingLine, removedForLongestExisting < int.MaxValue ? paths.SubArray((paths.Length - removedForLongestExisting), removedForLongestExisting) : paths);
        }

        /// <summary>
        /// Creates one GameObject per non-empty segment, each parented to the previous one; empty
        /// segments, as from a doubled slash, are skipped. With a null root the first new object
        /// stays at scene root, and an empty segment list returns root unchanged.
        /// </summary>
        private Transform CreateHierarchy(Transform root, string[] paths)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                string path = paths[i];
                if (string.IsNullOrEmpty(path))
                    continue;

                var child = new GameObject(path);
                if (root != null)
                    child.transform.SetParent(root);

                root = child.transform;
            }

            return root;
        }

        /// <summary>
        /// Recursive search for the longest prefix of paths that exists starting at root. removed
        /// counts the trailing segments dropped so far and, on return, tells the caller how many
        /// are missing. Each step joins the kept segments and accepts root if its name equals that
        /// whole string. Otherwise root's name must equal the first segment, and the rest is looked
        /// up with Transform.Find. A failed lookup drops one more segment and retries. A differing
        /// first segment, or dropping every segment, gives null.
        /// </summary>
        public static Transform GetLongestExistingPath(Transform root, string[] paths, ref int removed)
        {
            if (removed >= paths.Length)
                return null;

            string combinedPath = string.Join("/", paths.SubArray(0, paths.Length - removed));
            if (root.name == combinedPath)
            {
                return root;
            }

            int forwardSlashIndex = combinedPath.IndexOf('/');
            string currentLocalPath = forwardSlashIndex >= 0 ? combinedPath.Substring(0, forwardSlashIndex) : combinedPath;
            string remainingPath = forwardSlashIndex >= 0 ? combinedPath.Substring(forwardSlashIndex + 1) : string.Empty;

            if (root.name == currentLocalPath)
            {
                if (!string.IsNullOrEmpty(remainingPath))
                {
                    Transform child = root.Find(remainingPath);
                    if (child != null)
                        return child;
                }
                else
                {
                    return root;
                }
            }
            else
            {
                return null;
            }

            removed++;
            return GetLongestExistingPath(root, paths, ref removed);
        }

        #endregion
    }
}
