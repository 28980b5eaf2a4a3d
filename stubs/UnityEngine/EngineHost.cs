// Stand-in for the Unity player loop: the host surface that the player and the tests drive
// (reset the engine, register scenes, step a frame, feed input). No Unity code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        private static readonly List<Component> s_components = new List<Component>();
        private static readonly List<(Object obj, float time)> s_pendingDestroy = new List<(Object, float)>();

        /// <summary>Called once a frame after the behaviours' Update, with scaled and unscaled delta (the tween stand-in hooks here).</summary>
        public static event Action<float, float> OnFrameUpdate;

        /// <summary>Every message logged through Debug since the last reset.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Exceptions thrown by the game's messages and coroutines since the last reset.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Set when the game calls Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static string DataFolder { get; private set; }

        internal static IEnumerable<GameObject> GameObjects { get { return s_gameObjects.ToArray(); } }

        internal static void RegisterGameObject(GameObject go) { s_gameObjects.Add(go); }

        internal static void RegisterComponent(Component c) { s_components.Add(c); }

        /// <summary>A fresh engine: every object is destroyed, time, input, scenes and logs are cleared, and the
        /// data folder (persistent and cache paths, PlayerPrefs) is set.</summary>
        public static void Reset(string dataFolder)
        {
            foreach (GameObject go in s_gameObjects.ToArray())
            {
                if (go && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_gameObjects.Clear();
            s_components.Clear();
            s_pendingDestroy.Clear();
            Coroutines.s_running.Clear();
            Lifecycle.s_deferred.Clear();
            Lifecycle.s_deferDepth = 0;
            OnFrameUpdate = null;
            DataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            PlayerPrefs.Load();
            SceneManager.Reset();
            Log.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            ResetHooks?.Invoke();
        }

        /// <summary>Called at each reset, so that the other stand-ins clear their own state.</summary>
        public static event Action ResetHooks;

        /// <summary>An asset object (a prefab): inactive and in no scene, so scene loads and unloads leave it alone.</summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            go.MoveToScene(0);
            return go;
        }

        public static void RegisterScene(string name, Action build) { SceneManager.Register(name, build); }

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Step(float dt = 1f / 30f)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            SceneManager.ProcessPending();
            Component[] all = s_components.ToArray();
            foreach (Component c in all)
            {
                if (!c.m_started && Running(c) && Messages.Has(c, "Start"))
                {
                    c.m_started = true;
                    Messages.Send(c, "Start", null);
                }
            }
            Call(all, "Update");
            Coroutines.Tick(false);
            OnFrameUpdate?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            Call(all, "LateUpdate");
            Call(all, "OnGUI");
            Coroutines.Tick(true);
            DestroyPending();
        }

        /// <summary>Steps frames of dt until seconds of real time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += dt)
            {
                Step(dt);
            }
        }

        private static bool Running(Component c)
        {
            return !c.m_destroyed && c.m_awoken && c.m_enabledCalled && c.m_gameObject.activeInHierarchy;
        }

        private static void Call(Component[] all, string message)
        {
            foreach (Component c in all)
            {
                if (c.m_started && Running(c))
                {
                    Messages.Send(c, message, null);
                }
                else if (!c.m_started && Running(c) && !Messages.Has(c, "Start"))
                {
                    c.m_started = true;
                    Messages.Send(c, message, null);
                }
            }
        }

        /// <summary>A touch at a screen position: it begins on the next frame and ends on the one after.</summary>
        public static void Tap(Vector2 position) { Input.Tap(position); }

        /// <summary>A key pressed on the next frame and released on the one after.</summary>
        public static void PressKey(KeyCode key) { Input.PressKey(key); }

        /// <summary>A click on the active object of that name (the last one made, when several have it); false if none.</summary>
        public static bool Click(string name)
        {
            GameObject target = null;
            foreach (GameObject go in s_gameObjects)
            {
                if (go && go.activeInHierarchy && go.name == name)
                {
                    target = go;
                }
            }
            if (target == null)
            {
                return false;
            }
            Vector3 at = target.transform.position;
            PointerEventData data = new PointerEventData(EventSystem.current) { position = at, pressPosition = at, pointerPress = target };
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            return true;
        }

        /// <summary>Sends OnApplicationPause(paused) to every awake behaviour.</summary>
        public static void PauseApplication(bool paused) { Broadcast("OnApplicationPause", paused); }

        /// <summary>The application quits: OnApplicationQuit reaches every awake behaviour.</summary>
        public static void QuitApplication() { Broadcast("OnApplicationQuit", null); }

        private static void Broadcast(string message, object arg)
        {
            foreach (Component c in s_components.ToArray())
            {
                if (!c.m_destroyed && c.m_awoken && c.m_gameObject.activeInHierarchy)
                {
                    Messages.Send(c, message, arg);
                }
            }
        }

        /// <summary>[RuntimeInitializeOnLoadMethod] methods run once the first scene has loaded.</summary>
        internal static void AfterFirstSceneLoad()
        {
            Assembly stubs = typeof(EngineHost).Assembly;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != stubs && !a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name))
                {
                    continue;
                }
                foreach (Type t in a.GetTypes())
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && !m.ContainsGenericParameters)
                        {
                            try
                            {
                                m.Invoke(null, null);
                            }
                            catch (TargetInvocationException e)
                            {
                                Debug.LogException(e.InnerException ?? e);
                            }
                        }
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_pendingDestroy.Add((obj, Time.time + delay));
        }

        private static void DestroyPending()
        {
            foreach ((Object obj, float time) in s_pendingDestroy.ToArray())
            {
                if (Time.time >= time)
                {
                    s_pendingDestroy.Remove((obj, time));
                    if (obj)
                    {
                        DestroyNow(obj);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component c)
            {
                Lifecycle.Destroy(c);
                c.m_gameObject.m_components.Remove(c);
                s_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Lifecycle.Deactivate(go);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                DestroyGameObject(child.m_gameObject);
            }
            foreach (Component c in go.m_components.ToArray())
            {
                Lifecycle.Destroy(c);
                s_components.Remove(c);
            }
            Transform t = go.transform;
            if (t.m_parent != null)
            {
                t.m_parent.m_children.Remove(t);
                t.m_parent = null;
            }
            go.m_destroyed = true;
            s_gameObjects.Remove(go);
        }

        internal static void ReportException(Exception e) { Exceptions.Add(e); }
    }
}
