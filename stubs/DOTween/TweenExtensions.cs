// Stand-in for DOTween (DG.Tweening): the controls of this small own tween engine (no DOTween code). Controls
// on a killed tween, or on one inside a sequence, do nothing.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Kills the tween; with complete it is first sent to its end (no callbacks).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active || t.sequenceParent != null)
            {
                return;
            }
            if (complete)
            {
                t.Complete(false);
            }
            DOTween.Despawn(t);
        }

        /// <summary>Sends the tween to its end; with withCallbacks the sequence callbacks on the way, OnStart
        /// (if not played yet), OnUpdate and OnComplete fire, without them none does. Infinite loops never end.</summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (!t.active || t.sequenceParent != null || t.loops == -1 || t.isComplete)
            {
                return;
            }
            t.delayComplete = true;
            DOTween.DoGoto(t, t.duration, t.loops, withCallbacks ? UpdateMode.Update : UpdateMode.Goto, withCallbacks);
            t.isPlaying = false;
            if (t.autoKill)
            {
                DOTween.Despawn(t);
            }
        }

        /// <summary>Back to the start (and its delay), paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!t.active || t.sequenceParent != null)
            {
                return;
            }
            t.isPlaying = false;
            if (includeDelay && t.delay > 0f)
            {
                t.elapsedDelay = 0f;
                t.delayComplete = false;
            }
            if (t.position > 0f || t.completedLoops > 0 || !t.startupDone)
            {
                DOTween.DoGoto(t, 0f, 0, UpdateMode.Goto);
            }
        }

        /// <summary>Plays the tween backwards from where it is to its start.</summary>
        public static void SmoothRewind(this Tween t)
        {
            if (!t.active || t.sequenceParent != null)
            {
                return;
            }
            t.isBackwards = true;
            t.isPlaying = t.position > 0f || t.completedLoops > 0;
        }

        /// <summary>Plays the tween forwards from where it is (a completed tween stays at its end).</summary>
        public static void PlayForward(this Tween t)
        {
            if (!t.active || t.sequenceParent != null)
            {
                return;
            }
            t.isBackwards = false;
            t.isPlaying = !t.isComplete;
        }

        /// <summary>Seconds played: with includeLoops on the whole timeline, else in the current loop.</summary>
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (!includeLoops)
            {
                return t.position;
            }
            int loopsDone = t.position >= t.duration ? t.completedLoops - 1 : t.completedLoops;
            return System.Math.Max(0, loopsDone) * t.duration + t.position;
        }

        /// <summary>Elapsed as a share (0 to 1) of the whole timeline or of the current loop.</summary>
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (includeLoops)
            {
                return t.fullDuration <= 0f || t.loops < 0 ? 0f : t.Elapsed(true) / t.fullDuration;
            }
            return t.duration <= 0f ? 0f : t.position / t.duration;
        }

        public static bool IsComplete(this Tween t) { return t.active && t.isComplete; }
    }
}
