// Stand-in for DOTween (DG.Tweening), the tween library, which no package registry serves. This is a small
// tween engine of our own (no DOTween code), with only what the project's files call: a tween has a
// duration, loops, an ease, a delay and callbacks, and moves along its timeline each frame; the engine
// stand-in's loop advances it (see DOTween.cs).
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    /// <summary>Normal, Late and Fixed all advance once a frame here; Manual tweens are never advanced.</summary>
    public enum UpdateType
    {
        Normal,
        Late,
        Fixed,
        Manual
    }

    /// <summary>How the timeline is moved: Update plays it (sequence callbacks fire), Goto jumps (they do not).</summary>
    internal enum UpdateMode
    {
        Update,
        Goto
    }

    /// <summary>A tweener or a sequence. Its timeline is one cycle of <c>duration</c>, played <c>loops</c>
    /// times (-1: forever); <c>position</c> is the place in the current cycle.</summary>
    public abstract class Tween
    {
        /// <summary>The tween's own speed multiplier.</summary>
        public float timeScale = 1f;

        internal object id;
        internal object target;
        /// <summary>The engine object whose method or lambda a DOTween.To getter is, when it is one.</summary>
        internal UnityEngine.Object owner;
        internal float delay;
        internal float elapsedDelay;
        internal bool delayComplete = true;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType;
        internal float easeOvershootOrAmplitude = 1.70158f;
        internal float easePeriod;
        internal bool isRelative;
        internal bool autoKill = true;
        internal bool recyclable;
        internal bool ignoreTimeScale;
        internal UpdateType updateType;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        internal float duration;
        internal float position;
        internal int completedLoops;
        internal bool isComplete;
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal bool active = true;
        internal bool startupDone;
        internal bool playedOnce;
        internal Sequence sequenceParent;
        internal float sequencedPosition;

        internal Tween(Ease ease)
        {
            easeType = ease;
            DOTween.Register(this);
        }

        internal float fullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary>The elapsed time, loops included; setting it jumps there and keeps the play state.</summary>
        public float fullPosition
        {
            get { return this.Elapsed(true); }
            set { DOTween.GotoAndKill(this, value, isPlaying); }
        }

        /// <summary>Reads the start values; false if there is nothing to play (the tween is then killed).</summary>
        internal abstract bool Startup();

        /// <summary>Applies the timeline at the current position, coming from the previous one.</summary>
        internal abstract void ApplyTween(float prevPosition, int prevCompletedLoops, bool useInversePosition, UpdateMode mode);

        /// <summary>True when the tween (or one inside it) works on an engine object that has been destroyed.</summary>
        internal virtual bool TargetDestroyed
        {
            get { return (target is UnityEngine.Object o && o == null) || (!ReferenceEquals(owner, null) && owner == null); }
        }

        internal void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    /// <summary>A tween of one value between a start read when it starts and an end value.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener() : base(Ease.OutQuad) { }

        internal float Evaluate(float at)
        {
            return duration <= 0f ? 1f : EaseCurves.Evaluate(easeType, at, duration, easeOvershootOrAmplitude, easePeriod);
        }

        internal override void ApplyTween(float prevPosition, int prevCompletedLoops, bool useInversePosition, UpdateMode mode)
        {
            float at = useInversePosition ? duration - position : position;
            int done = loopType == LoopType.Incremental ? (isComplete ? completedLoops - 1 : completedLoops) : 0;
            Apply(Evaluate(at), done);
        }

        /// <summary>Sets the value at eased progress e, after <c>incrementalLoops</c> whole Incremental loops.</summary>
        internal abstract void Apply(float e, int incrementalLoops);
    }
}
