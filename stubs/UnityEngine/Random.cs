// Stand-in for the Unity engine (UnityEngine): the Random number helpers, repeatable through seed.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = Environment.TickCount;
        private static System.Random s_Rng = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            // Reseeding makes a new System.Random, so a given seed repeats this stub's sequence
            // but not the numbers Unity's generator gives for the same seed.
            set { s_Seed = value; s_Rng = new System.Random(value); }
        }

        public static float value { get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return s_Rng.Next(min, max);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = (float)(s_Rng.NextDouble() * 2.0 * Math.PI);
                float radius = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = (float)(s_Rng.NextDouble() * 2.0 * Math.PI);
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }
    }
}
