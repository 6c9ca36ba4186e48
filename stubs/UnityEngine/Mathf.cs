// Stand-in for Unity's Mathf and UnityEngine.Random: float math helpers and a shared random source.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float f) => Math.Abs(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);

        // Math.Round rounds halves to even, as Unity does (2.5 -> 2, 3.5 -> 4).
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }


        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;

        // Unity returns 1 for zero as well.
        public static float Sign(float f) => f >= 0f ? 1f : -1f;

    }

    public static class Random
    {
        private static readonly System.Random rng = new System.Random();
        private static readonly object gate = new object();

        // max is exclusive; returns min when the range is empty.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            lock (gate)
            {
                return rng.Next(min, max);
            }
        }

        // Both ends inclusive.
        public static float Range(float min, float max) => min + (max - min) * value;

        // 0..1, both ends inclusive.
        public static float value
        {
            get
            {
                lock (gate)
                {
                    return (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
                }
            }
        }

        // Uniform over the disc: radius is sqrt of a uniform sample.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double u;
                double angle;
                lock (gate)
                {
                    u = rng.NextDouble();
                    angle = rng.NextDouble() * 2.0 * Math.PI;
                }
                double r = Math.Sqrt(u);
                return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
            }
        }
    }
}
