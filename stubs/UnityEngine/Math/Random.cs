// Stand-in for the Unity engine's Random (no Unity code; written for this project's callers).
using System;

namespace UnityEngine
{
    // Backed by System.Random; InitState (or setting seed) reseeds it, so a seeded run repeats.
    public static class Random
    {
        private static int s_Seed = Environment.TickCount;
        private static System.Random s_Rng = new System.Random(s_Seed);

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
        }

        public static int seed
        {
            get => s_Seed;
            set => InitState(value);
        }

        // Uniform in [0, 1], both ends included.
        public static float value => s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // Max excluded; gives min when max <= min.
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? s_Rng.Next(minInclusive, maxExclusive) : minInclusive;

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Rng.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(value);
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                // A uniform height and a uniform angle give a uniform point on the sphere.
                double z = s_Rng.NextDouble() * 2.0 - 1.0;
                double angle = s_Rng.NextDouble() * 2.0 * Math.PI;
                double ring = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(Math.Cos(angle) * ring), (float)(Math.Sin(angle) * ring), (float)z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(value);
    }
}
