// Stand-in for DOTween (DG.Tweening): the sequence of this small own engine (no DOTween code). A sequence
// is a timeline of nested tweens and callbacks, each at its own position; playing it forward fires the
// callbacks it passes and moves each nested tween to its own place, in position order, entries at the
// same position in the order they were added.
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    /// <summary>
    /// Inserting a tween takes it off the engine's top-level list so only the sequence moves it,
    /// folds its delay into its start, makes infinite loops one loop and stops its auto-kill; the
    /// sequence lasts until its latest entry ends. Startup refuses an empty sequence without
    /// callbacks and stably sorts entries by start. On each move, ApplyTween maps both positions
    /// through Yoyo reversal and easing, and Cycle sends nested tweens there through DOTween.Goto,
    /// in reverse order when going back; callbacks fire only going forward in Update mode.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Entry
        {
            internal float at;
            internal float end;
            internal Tween tween;
            internal TweenCallback callback;
        }

        private List<Entry> m_entries = new List<Entry>();

        internal Sequence() : base(Ease.Linear) { }

        internal override bool TargetDestroyed
        {
            get { return m_entries.Any(e => e.tween != null && e.tween.TargetDestroyed); }
        }

        internal IEnumerable<Tween> Nested { get { return m_entries.Where(e => e.tween != null).Select(e => e.tween); } }

        internal void DoInsert(float at, Tween t)
        {
            DOTween.Unregister(t);
            t.sequenceParent = this;
            if (t.loops == -1)
            {
                t.loops = 1;
            }
            at += t.delay;
            t.delay = t.elapsedDelay = 0f;
            t.delayComplete = true;
            t.autoKill = false;
            t.sequencedPosition = at;
            Add(new Entry { at = at, end = at + t.fullDuration, tween = t });
        }

        internal void DoInsertCallback(float at, TweenCallback callback)
        {
            Add(new Entry { at = at, end = at, callback = callback });
        }

        internal void DoPrependInterval(float interval)
        {
            duration += interval;
            foreach (Entry e in m_entries)
            {
                e.at += interval;
                e.end += interval;
                if (e.tween != null)
                {
                    e.tween.sequencedPosition = e.at;
                }
            }
        }

        private void Add(Entry e)
        {
            m_entries.Add(e);
            if (e.end > duration)
            {
                duration = e.end;
            }
        }

        internal override bool Startup()
        {
            if (m_entries.Count == 0 && onStart == null && onUpdate == null && onComplete == null)
            {
                return false;
            }
            startupDone = true;
            m_entries = m_entries.OrderBy(e => e.at).ToList();
            if (isRelative)
            {
                foreach (Tween t in Nested)
                {
                    t.isRelative = true;
                }
            }
            return true;
        }

        internal override void ApplyTween(float prevPosition, int prevCompletedLoops, bool useInversePosition, UpdateMode mode)
        {
            int prevCycle = prevPosition >= duration && prevCompletedLoops > 0 ? prevCompletedLoops - 1 : prevCompletedLoops;
            int newCycle = position >= duration && completedLoops > 0 ? completedLoops - 1 : completedLoops;
            if (mode == UpdateMode.Update && !isBackwards && newCycle > prevCycle)
            {
                // Played across loop ends: every cycle is played through, Restart cycles from a silent rewind.
                for (long c = prevCycle; c <= newCycle && active; ++c)
                {
                    if (c > prevCycle && loopType != LoopType.Yoyo)
                    {
                        Cycle(duration, 0f, UpdateMode.Goto);
                    }
                    float from = c == prevCycle ? Map(prevPosition, c) : Map(0f, c);
                    Cycle(from, Map(c == newCycle ? position : duration, c), mode);
                }
                return;
            }
            Cycle(Map(prevPosition, prevCycle), Map(position, newCycle), mode);
        }

        /// <summary>A place in cycle c on the timeline: reversed on odd Yoyo cycles, then eased.</summary>
        private float Map(float at, long c)
        {
            if (loopType == LoopType.Yoyo && c % 2 == 1)
            {
                at = duration - at;
            }
            return easeType == Ease.Linear || duration <= 0f ? at : duration * EaseCurves.Evaluate(easeType, at, duration, easeOvershootOrAmplitude, easePeriod);
        }

        /// <summary>Moves the timeline from one place to another within a cycle.</summary>
        private void Cycle(float from, float to, UpdateMode mode)
        {
            if (to < from)
            {
                for (int i = m_entries.Count - 1; i >= 0 && active; --i)
                {
                    Entry e = m_entries[i];
                    if (e.tween == null || e.end < to || e.at > from || !e.tween.startupDone)
                    {
                        continue;
                    }
                    e.tween.isBackwards = true;
                    DOTween.Goto(e.tween, System.Math.Max(0f, to - e.at), false, mode);
                }
                return;
            }
            for (int i = 0; i < m_entries.Count && active; ++i)
            {
                Entry e = m_entries[i];
                if (e.at > to || (e.at > 0f && e.end <= from) || (e.at <= 0f && e.end < from))
                {
                    continue;
                }
                if (e.tween == null)
                {
                    if (mode == UpdateMode.Update)
                    {
                        Fire(e.callback);
                    }
                    continue;
                }
                e.tween.isBackwards = false;
                DOTween.Goto(e.tween, System.Math.Max(0f, to - e.at), false, mode);
            }
        }
    }
}
