// Stand-in for the Unity engine's Random (no Unity code; written for this project's callers).
using System;

namespace UnityEngine
{
    // Backed by System.Random; InitState reseeds it, so a seeded run repeats.
    public static class Random
    {
        private static System.Random s_Rng = new System.Random();

        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        // Uniform in [0, 1], both ends included.
        public static float value => s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // Max excluded; gives min when max <= min.
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? s_Rng.Next(minInclusive, maxExclusive) : minInclusive;
    }
}
