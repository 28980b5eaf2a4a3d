// Stand-in for the Unity engine's SceneManager and Scene (no Unity code; written for this project's callers).
// Scenes are never files: the host registers a builder for each scene name, which creates its objects in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads and unloads are queued and carried out by the host through ProcessPending, in the
    /// order they were asked for; each load runs the builder registered for that scene name while
    /// CreationSceneHandle routes new objects into it, and build indexes follow the order of
    /// registration rather than any build settings.
    /// </summary>
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        internal int handle { get { return m_Handle; } }

        private SceneManager.SceneData Data { get { return SceneManager.Find(m_Handle); } }

        public string name { get { return Data?.name; } }

        /// <summary>
        /// The path is made up from a fixed folder and the scene name here, not read from a real
        /// scene asset as in Unity.
        /// </summary>
        public string path { get { return Data != null ? "Assets/Scenes/" + Data.name + ".unity" : null; } }

        public int buildIndex { get { return Data?.buildIndex ?? -1; } }

        public bool isLoaded { get { return Data != null && Data.loaded; } }

        public bool IsValid() { return Data != null; }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineHost.GameObjects)
            {
                if (go && go.transform.parent == null && go.m_sceneHandle == m_Handle)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }

        public override bool Equals(object obj) { return obj is Scene s && Equals(s); }

        public override int GetHashCode() { return m_Handle; }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }

        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            public int handle;
            public string name;
            public int buildIndex;
            public bool loaded;
        }

        private sealed class Pending
        {
            public SceneData scene;
            public LoadSceneMode mode;
            public bool unload;
            public AsyncOperation op;
        }

        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static readonly List<string> s_buildOrder = new List<string>();
        private static readonly List<SceneData> s_scenes = new List<SceneData>();
        private static readonly List<Pending> s_pending = new List<Pending>();
        private static SceneData s_dontDestroy;
        private static int s_nextHandle;
        private static int s_activeHandle;
        private static int s_buildingHandle;
        private static bool s_firstLoadDone;

        internal static int DontDestroyOnLoadHandle { get { return s_dontDestroy.handle; } }

        /// <summary>New objects go to the scene being built, else to the active scene.</summary>
        internal static int CreationSceneHandle { get { return s_buildingHandle != 0 ? s_buildingHandle : s_activeHandle; } }

        internal static void Register(string name, Action build)
        {
            if (!s_builders.ContainsKey(name))
            {
                s_buildOrder.Add(name);
            }
            s_builders[name] = build;
        }

        internal static void Reset()
        {
            s_scenes.Clear();
            s_pending.Clear();
            s_buildingHandle = 0;
            s_firstLoadDone = false;
            s_dontDestroy = new SceneData { handle = ++s_nextHandle, name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            s_activeHandle = NewScene("", -1).handle;
        }

        private static SceneData NewScene(string name, int buildIndex)
        {
            SceneData data = new SceneData { handle = ++s_nextHandle, name = name, buildIndex = buildIndex, loaded = true };
            s_scenes.Add(data);
            return data;
        }

        internal static SceneData Find(int handle)
        {
            if (s_dontDestroy != null && handle == s_dontDestroy.handle)
            {
                return s_dontDestroy;
            }
            return s_scenes.Find(s => s.handle == handle);
        }

        public static int sceneCount { get { return s_scenes.Count; } }

        public static Scene GetSceneAt(int index) { return new Scene(s_scenes[index].handle); }

        public static Scene GetActiveScene() { return new Scene(s_activeHandle); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.handle == DontDestroyOnLoadHandle)
            {
                return false;
            }
            s_activeHandle = scene.handle;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            SceneData data = s_scenes.Find(s => s.name == name);
            return new Scene(data != null ? data.handle : 0);
        }

        public static Scene CreateScene(string name)
        {
            return new Scene(NewScene(name, -1).handle);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null)
            {
                throw new ArgumentException("Gameobject is not a root in a scene");
            }
            // The target scene is not checked here; Unity also throws when the scene to move to is
            // invalid.
            go.MoveToScene(scene.handle);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // An index outside the registered scenes throws here, where Unity logs an error that
            // the scene is not in the build settings.
            Queue(s_buildOrder[sceneBuildIndex], mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, mode)?.op; }

        private static Pending Queue(string sceneName, LoadSceneMode mode)
        {
            if (!s_builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            SceneData data = new SceneData { handle = ++s_nextHandle, name = sceneName, buildIndex = s_buildOrder.IndexOf(sceneName) };
            s_scenes.Add(data);
            // Progress starts at 0.9 here and does not climb from zero as it does in Unity.
            Pending p = new Pending { scene = data, mode = mode, op = new AsyncOperation { m_progress = 0.9f } };
            s_pending.Add(p);
            return p;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            SceneData data = s_scenes.Find(s => s.buildIndex == sceneBuildIndex);
            return UnloadSceneAsync(new Scene(data != null ? data.handle : 0));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData data = s_scenes.Find(s => s.handle == scene.handle);
            if (data == null || !data.loaded || s_scenes.FindAll(s => s.loaded).Count <= 1)
            {
                return null;
            }
            Pending p = new Pending { scene = data, unload = true, op = new AsyncOperation() };
            s_pending.Add(p);
            return p.op;
        }

        /// <summary>Carries out the loads and unloads asked for before this frame, in order.</summary>
        internal static void ProcessPending()
        {
            while (s_pending.Count > 0)
            {
                Pending p = s_pending[0];
                if (!p.unload && !p.op.allowSceneActivation)
                {
                    return;
                }
                s_pending.RemoveAt(0);
                if (p.unload)
                {
                    Unload(p.scene);
                }
                else
                {
                    Build(p);
                }
                p.op.Finish();
            }
        }

        private static void Unload(SceneData data)
        {
            foreach (GameObject go in new Scene(data.handle).GetRootGameObjects())
            {
                EngineHost.DestroyNow(go);
            }
            data.loaded = false;
            s_scenes.Remove(data);
            if (s_activeHandle == data.handle && s_scenes.Count > 0)
            {
                s_activeHandle = s_scenes.Find(s => s.loaded)?.handle ?? s_scenes[0].handle;
            }
        }

        private static void Build(Pending p)
        {
            if (p.mode == LoadSceneMode.Single)
            {
                foreach (SceneData other in s_scenes.ToArray())
                {
                    if (other != p.scene)
                    {
                        Unload(other);
                    }
                }
            }
            Lifecycle.s_deferDepth++;
            s_buildingHandle = p.scene.handle;
            try
            {
                s_builders[p.scene.name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_buildingHandle = 0;
                Lifecycle.s_deferDepth--;
            }
            p.scene.loaded = true;
            if (p.mode == LoadSceneMode.Single)
            {
                s_activeHandle = p.scene.handle;
            }
            Lifecycle.Flush();
            if (!s_firstLoadDone)
            {
                s_firstLoadDone = true;
                EngineHost.AfterFirstSceneLoad();
            }
        }
    }
}
