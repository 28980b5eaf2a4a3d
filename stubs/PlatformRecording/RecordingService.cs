// Stand-in for the platform's gameplay recording service (no platform code; written for this project's
// callers). Nothing is captured: recordings are kept in memory with their length and metadata, and each step is
// logged.
using System.Collections.Generic;
using UnityEngine;

namespace PlatformRecording
{
    public sealed class Recording
    {
        public float Length;
        public Dictionary<string, object> Metadata = new Dictionary<string, object>();
    }

    public static class RecordingService
    {
        private static readonly List<Recording> s_recordings = new List<Recording>();
        private static Recording s_current;
        private static float s_startTime;

        static RecordingService()
        {
            EngineHost.ResetHooks += () =>
            {
                IsSupported = false;
                s_recordings.Clear();
                s_current = null;
            };
        }

        /// <summary>Recording is supported once the service is initialized.</summary>
        public static bool IsSupported { get; private set; }

        public static bool IsRecording { get { return s_current != null; } }

        public static void Initialize()
        {
            IsSupported = true;
            Debug.Log("[Recording] initialized");
        }

        public static void StartRecording()
        {
            if (IsSupported && s_current == null)
            {
                s_current = new Recording();
                s_startTime = Time.unscaledTime;
                Debug.Log("[Recording] started");
            }
        }

        /// <summary>Metadata for the recording running now, or else the last one.</summary>
        public static void SetMetadata(IDictionary<string, object> metadata)
        {
            Recording target = s_current ?? (s_recordings.Count > 0 ? s_recordings[s_recordings.Count - 1] : null);
            if (target != null && metadata != null)
            {
                foreach (KeyValuePair<string, object> pair in metadata)
                {
                    target.Metadata[pair.Key] = pair.Value;
                }
            }
        }

        public static void StopRecording()
        {
            if (s_current != null)
            {
                s_current.Length = Time.unscaledTime - s_startTime;
                s_recordings.Add(s_current);
                s_current = null;
                Debug.Log("[Recording] stopped, " + s_recordings[s_recordings.Count - 1].Length.ToString("0.0") + " s");
            }
        }

        /// <summary>Offers the last recording for sharing (logged).</summary>
        public static void ShowSharingModal()
        {
            if (s_recordings.Count == 0)
            {
                Debug.Log("[Recording] nothing to share");
                return;
            }
            Recording last = s_recordings[s_recordings.Count - 1];
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, object> pair in last.Metadata)
            {
                values.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("[Recording] sharing the last recording, " + last.Length.ToString("0.0") + " s {" + string.Join(", ", values) + "}");
        }
    }
}
