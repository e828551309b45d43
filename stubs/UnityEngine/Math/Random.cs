// Stand-in for Unity's UnityEngine.Random (own code, not the engine's): seedable xorshift128 generator, fixed default seed so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint s0, s1, s2, s3;
        private static int s_Seed;

        static Random() { seed = 0; }

        // Setting the seed restarts the sequence; reading gives the last seed set.
        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                uint v = (uint)value;
                s0 = Mix(ref v); s1 = Mix(ref v); s2 = Mix(ref v); s3 = Mix(ref v);
                if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
            }
        }

        private static uint Mix(ref uint v)
        {
            v = v * 1664525u + 1013904223u;
            uint z = v;
            z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
            z = (z ^ (z >> 13)) * 0xC2B2AE35u;
            return z ^ (z >> 16);
        }

        private static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // 0..1, both ends included.
        public static float value { get { return (Next() & 0x7FFFFF) / (float)0x7FFFFF; } }

        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // max excluded; min when the two are equal; when min > max, a value in (max, min].
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return (int)(min + (long)(Next() % (ulong)((long)max - min)));
            return (int)(min - (long)(Next() % (ulong)((long)min - max)));
        }
    }
}
