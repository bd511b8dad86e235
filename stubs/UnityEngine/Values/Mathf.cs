// Stand-in for Unity's value types: Mathf and Random.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);

        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2f);
            return length - Math.Abs(t - length);
        }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        /// <summary>
        /// NextDouble never returns 1, so value lies in [0, 1) and Range(float) never reaches its
        /// max, while Unity's Random.value and float Range include both bounds.
        /// </summary>
        public static float value => (float)s_Rng.NextDouble();

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return (int)(minInclusive + s_Rng.NextInt64((long)maxExclusive - minInclusive));
            return (int)(minInclusive - s_Rng.NextInt64((long)minInclusive - maxExclusive));
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                double z = 2.0 * s_Rng.NextDouble() - 1.0, phi = 2.0 * Math.PI * s_Rng.NextDouble();
                double ring = Math.Sqrt(1.0 - z * z), radius = Math.Cbrt(s_Rng.NextDouble());
                return new Vector3((float)(ring * Math.Cos(phi) * radius), (float)(ring * Math.Sin(phi) * radius), (float)(z * radius));
            }
        }
    }
}
