// Stand-in for DOTween (DG.Tweening): the static entry points and the update loop of this small own tween
// engine (no DOTween code). Every top-level tween is advanced once a frame, in the order it was made, from
// the engine stand-in's loop (EngineHost.OnFrameUpdate), by scaled time or, with SetUpdate(type, true),
// unscaled time. A tween whose target object has been destroyed (for DOTween.To: the component whose
// method or lambda the getter is) is killed without touching it. An engine reset (EngineHost.ResetHooks)
// drops every tween.
// Differences from DOTween, on purpose: a killed tween is never reused, and Complete() or Kill(true) (no
// callbacks asked for) fires no callback, OnComplete included.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> s_active = new List<Tween>();
        private static bool s_hooked;

        static DOTween()
        {
            EngineHost.ResetHooks += () =>
            {
                foreach (Tween t in s_active)
                {
                    Deactivate(t);
                }
                s_active.Clear();
                s_hooked = false;
            };
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(new FloatMath(), getter, setter, endValue, duration) { owner = getter.Target as UnityEngine.Object };
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(new Vector2Math(), getter, setter, endValue, duration) { owner = getter.Target as UnityEngine.Object };
        }

        /// <summary>The live top-level tweens with this id, or null when there is none.</summary>
        public static List<Tween> TweensById(object id)
        {
            List<Tween> found = s_active.FindAll(t => t.active && id != null && id.Equals(t.id));
            return found.Count > 0 ? found : null;
        }

        /// <summary>Kills (completing first if asked) the top-level tweens with this target or id.</summary>
        internal static int Kill(object targetOrId, bool complete)
        {
            int n = 0;
            foreach (Tween t in s_active.ToArray())
            {
                if (t.active && (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    t.Kill(complete);
                    ++n;
                }
            }
            return n;
        }

        internal static void Register(Tween t)
        {
            if (!s_hooked)
            {
                s_hooked = true;
                EngineHost.OnFrameUpdate += Update;
            }
            s_active.Add(t);
        }

        internal static void Unregister(Tween t) { s_active.Remove(t); }

        internal static void Deactivate(Tween t)
        {
            t.active = false;
            t.isPlaying = false;
            if (t is Sequence s)
            {
                foreach (Tween nested in s.Nested)
                {
                    Deactivate(nested);
                }
            }
        }

        internal static void Despawn(Tween t)
        {
            Deactivate(t);
            s_active.Remove(t);
        }

        private static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in s_active.ToArray())
            {
                if (!t.active || !t.isPlaying || t.updateType == UpdateType.Manual)
                {
                    continue;
                }
                if (t.TargetDestroyed)
                {
                    Despawn(t);
                    continue;
                }
                float dt = (t.ignoreTimeScale ? unscaledDeltaTime : deltaTime) * t.timeScale;
                if (Math.Abs(dt) < 1e-7f)
                {
                    continue;
                }
                if (!t.delayComplete)
                {
                    t.elapsedDelay += dt;
                    if (t.elapsedDelay < t.delay)
                    {
                        continue;
                    }
                    dt = t.elapsedDelay - t.delay;
                    t.elapsedDelay = t.delay;
                    t.delayComplete = true;
                }
                if (!t.startupDone && !t.Startup())
                {
                    Despawn(t);
                    continue;
                }
                Advance(t, dt);
            }
        }

        /// <summary>Plays the tween dt seconds forward or backward.</summary>
        private static void Advance(Tween t, float dt)
        {
            float toPosition = t.position;
            int toLoops = t.completedLoops;
            bool wasAtEnd = toPosition >= t.duration;
            if (t.duration <= 0f)
            {
                toPosition = 0f;
                toLoops = t.loops == -1 ? t.completedLoops + 1 : t.loops;
            }
            else
            {
                if (t.isBackwards)
                {
                    toPosition -= dt;
                    while (toPosition < 0f && toLoops > -1)
                    {
                        toPosition += t.duration;
                        toLoops--;
                    }
                    if (toLoops < 0 || (wasAtEnd && toLoops < 1))
                    {
                        toPosition = 0f;
                        toLoops = wasAtEnd ? 1 : 0;
                    }
                }
                else
                {
                    toPosition += dt;
                    while (toPosition >= t.duration && (t.loops == -1 || toLoops < t.loops))
                    {
                        toPosition -= t.duration;
                        toLoops++;
                    }
                }
                if (wasAtEnd)
                {
                    toLoops--;
                }
                if (t.loops != -1 && toLoops >= t.loops)
                {
                    toPosition = t.duration;
                }
            }
            if (DoGoto(t, toPosition, toLoops, UpdateMode.Update))
            {
                Despawn(t);
            }
        }

        /// <summary>Jumps to a time on the whole timeline (loops included); true if the tween should be killed.</summary>
        internal static bool Goto(Tween t, float to, bool andPlay, UpdateMode mode)
        {
            t.isPlaying = andPlay;
            t.delayComplete = true;
            t.elapsedDelay = t.delay;
            int toLoops;
            float toPosition;
            if (t.duration <= 0f)
            {
                toLoops = 1;
                toPosition = 0f;
            }
            else
            {
                double cycles = Math.Floor((double)to / t.duration);
                toLoops = cycles >= int.MaxValue ? int.MaxValue : (int)cycles;
                toPosition = (float)(to - cycles * t.duration);
            }
            if (t.loops != -1 && toLoops >= t.loops)
            {
                toLoops = t.loops;
                toPosition = t.duration;
            }
            return DoGoto(t, toPosition, toLoops, mode);
        }

        /// <summary>The public goto (fullPosition): a jump to the end completes the tween, and kills it if it auto-kills.</summary>
        internal static void GotoAndKill(Tween t, float to, bool andPlay)
        {
            if (!t.active || t.sequenceParent != null)
            {
                return;
            }
            if ((!t.startupDone && !t.Startup()) || Goto(t, Math.Max(0f, to), andPlay, UpdateMode.Goto))
            {
                Despawn(t);
            }
        }

        /// <summary>Puts the tween at a place in a cycle and applies it, firing OnStart (first play only),
        /// OnUpdate and OnComplete. True if the tween is complete and auto-kills.</summary>
        internal static bool DoGoto(Tween t, float toPosition, int toLoops, UpdateMode mode, bool callbacks = true)
        {
            if (!t.startupDone && !t.Startup())
            {
                return true;
            }
            if (!t.playedOnce && mode == UpdateMode.Update)
            {
                t.playedOnce = true;
                t.Fire(t.onStart);
                if (!t.active)
                {
                    return false;
                }
            }
            float prevPosition = t.position;
            int prevLoops = t.completedLoops;
            bool wasComplete = t.isComplete;
            t.completedLoops = toLoops;
            if (t.loops != -1)
            {
                t.isComplete = t.completedLoops == t.loops;
            }
            t.position = toPosition > t.duration ? t.duration : toPosition;
            if (t.position <= 0f)
            {
                t.position = t.completedLoops > 0 || t.isComplete ? t.duration : 0f;
            }
            if (t.isPlaying)
            {
                t.isPlaying = t.isBackwards ? !(t.completedLoops == 0 && t.position <= 0f) : !t.isComplete;
            }
            bool inverse = t.loopType == LoopType.Yoyo && (t.position < t.duration ? t.completedLoops % 2 != 0 : t.completedLoops % 2 == 0);
            try
            {
                t.ApplyTween(prevPosition, prevLoops, inverse, mode);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return true;
            }
            if (!t.active)
            {
                return false;
            }
            if (callbacks)
            {
                t.Fire(t.onUpdate);
                if (t.isComplete && !wasComplete)
                {
                    t.Fire(t.onComplete);
                }
            }
            return t.autoKill && t.isComplete;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after the delay, on a later frame even for a delay of 0.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = DOTween.Sequence();
            s.AppendInterval(delay);
            s.OnComplete(callback);
            s.SetUpdate(UpdateType.Normal, ignoreTimeScale);
            return s;
        }
    }
}
