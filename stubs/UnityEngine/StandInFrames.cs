// Stand-in plumbing shared by the service stand-ins (no Unity code): runs an action a number of frames
// later, as an outside service answers on a later frame. Cleared when the engine is reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class StandInFrames
    {
        private static readonly List<(Action action, int frame)> s_pending = new List<(Action, int)>();
        private static bool s_hooked;

        static StandInFrames()
        {
            // The reset drops the engine's frame hook too, so the hook is taken again on the next Later.
            EngineHost.ResetHooks += () =>
            {
                s_pending.Clear();
                s_hooked = false;
            };
        }

        /// <summary>Runs action after this many more frames (1 = the next frame), after the behaviours' Update.</summary>
        internal static void Later(int frames, Action action)
        {
            if (!s_hooked)
            {
                s_hooked = true;
                EngineHost.OnFrameUpdate += OnFrame;
            }
            s_pending.Add((action, Time.frameCount + Math.Max(1, frames)));
        }

        private static void OnFrame(float deltaTime, float unscaledDeltaTime)
        {
            foreach ((Action action, int frame) in s_pending.ToArray())
            {
                if (Time.frameCount >= frame && s_pending.Remove((action, frame)))
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
