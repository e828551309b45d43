// Stand-in for the DOTween asset (own code, not DOTween's): value interpolation and shake paths behind the tweens.
using System;
using UnityEngine;

namespace DG.Tweening.Plugins
{
    public static class ValuePlugins
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        public static int Lerp(int a, int b, float t) { return (int)Math.Round(a + (b - a) * (double)t); }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        /// <summary>The end euler angles reached by the shortest turn on each axis.</summary>
        public static Vector3 ShortestEuler(Vector3 from, Vector3 to)
        {
            return new Vector3(from.x + Wrap(to.x - from.x), from.y + Wrap(to.y - from.y), from.z + Wrap(to.z - from.z));
        }

        static float Wrap(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }

    /// <summary>A shake is a path of random offsets, vibrato per second, shrinking to zero at the end.</summary>
    public static class ShakePlugin
    {
        public static Vector3[] MakePath(float duration, Vector3 strength, int vibrato, float randomness)
        {
            int n = Math.Max(2, (int)Math.Round(vibrato * duration));
            var path = new Vector3[n + 1];
            Vector3 dir = RandomUnit();
            for (int i = 1; i < n; i++)
            {
                float fade = 1f - (float)(i - 1) / (n - 1);
                path[i] = Vector3.Scale(dir, strength) * fade;
                Vector3 next = -dir + RandomUnit() * (randomness / 90f);
                dir = next.magnitude < 0.0001f ? RandomUnit() : next.normalized;
            }
            return path;
        }

        public static Vector3 Sample(Vector3[] path, float t)
        {
            int n = path.Length - 1;
            float f = Math.Clamp(t, 0f, 1f) * n;
            int i = (int)f;
            if (i >= n) return path[n];
            return ValuePlugins.Lerp(path[i], path[i + 1], f - i);
        }

        static Vector3 RandomUnit()
        {
            var v = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            return v.magnitude < 0.0001f ? new Vector3(0, 1, 0) : v.normalized;
        }
    }
}

// PVPPlayerPositionController.cs only imports this namespace; its one type makes it exist.
namespace DG.Tweening.Plugins.Options
{
    internal static class NamespaceMarker { }
}
