// Stand-in for DOTween (DG.Tweening): the settings and the sequence building of this small own tween
// engine (no DOTween code). Settings return the tween. A tween inside a sequence takes no delay or loops
// any more; a killed tween takes no setting.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = 1.70158f;
                t.easePeriod = 0f;
            }
            return t;
        }

        /// <summary>Back eases: the overshoot. Flash eases: the number of flashes.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = overshoot;
                t.easePeriod = 0f;
            }
            return t;
        }

        /// <summary>Elastic eases: amplitude and period. Flash eases: number of flashes and power (-1 to 1).</summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t.active)
            {
                t.easeType = ease;
                t.easeOvershootOrAmplitude = amplitude;
                t.easePeriod = period;
            }
            return t;
        }

        /// <summary>With isIndependentUpdate the tween runs on unscaled time (it goes on while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (t.active)
            {
                t.updateType = updateType;
                t.ignoreTimeScale = isIndependentUpdate;
            }
            return t;
        }

        /// <summary>A sequence's delay is an interval put before everything in it.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.active || t.sequenceParent != null)
            {
                return t;
            }
            if (t is Sequence s)
            {
                s.DoPrependInterval(delay);
            }
            else
            {
                t.delay = delay;
                t.delayComplete = delay <= 0f;
            }
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t.active)
            {
                t.id = id;
            }
            return t;
        }

        /// <summary>-1 loops forever (below -1 counts as -1, 0 as 1). Inside a sequence a forever loop plays once.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t.active && t.sequenceParent == null && !t.startupDone)
            {
                t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.active && t.sequenceParent == null && !t.startupDone)
            {
                t.SetLoops(loops);
                t.loopType = loopType;
            }
            return t;
        }

        /// <summary>The end value is added to the start value read when the tween starts.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t.active && !t.startupDone)
            {
                t.isRelative = isRelative;
            }
            return t;
        }

        /// <summary>Kept as a flag only: this engine never reuses a killed tween.</summary>
        public static T SetRecyclable<T>(this T t, bool recyclable = true) where T : Tween
        {
            if (t.active)
            {
                t.recyclable = recyclable;
            }
            return t;
        }

        /// <summary>With false the tween stays alive at its end, to be played again.</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t.active && t.sequenceParent == null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        internal static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        /// <summary>Fires on the tween's first update (after any delay).</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t.active)
            {
                t.onStart = action;
            }
            return t;
        }

        /// <summary>Fires each time the tween is moved, played or jumped.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t.active)
            {
                t.onUpdate = action;
            }
            return t;
        }

        /// <summary>Fires when the tween reaches its end, loops included.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>Puts a tween at a time in the sequence (plus the tween's delay); a null tween is skipped.</summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s.active && !s.startupDone && t != null && t.active && t.sequenceParent == null && t != s)
            {
                s.DoInsert(atPosition, t);
            }
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s.active && !s.startupDone && callback != null)
            {
                s.DoInsertCallback(atPosition, callback);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s.InsertCallback(s.duration, callback);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s.active && !s.startupDone)
            {
                s.duration += interval;
            }
            return s;
        }

        /// <summary>Lengthens the sequence at its start: everything already in it moves later.</summary>
        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (s.active && !s.startupDone)
            {
                s.DoPrependInterval(interval);
            }
            return s;
        }
    }
}
