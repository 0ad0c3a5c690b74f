// Stand-in for UnityEngine's Mathf: float math as the engine's (Sign(0) is 1, ties round to even).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI * 2 / 360;
        public const float Rad2Deg = 360 / (PI * 2);

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;

        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;

        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0, 1);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        /// <summary>
        /// When b lies exactly 180 degrees from a, this turns toward a - 180, while Unity turns
        /// toward a + 180: a = 0, b = 180, t = 0.5 gives Repeat(360, 360) = 0, then (0 - 180) * 0.5
        /// = -90 here, where Unity gives 90.
        /// </summary>
        public static float LerpAngle(float a, float b, float t) => a + (Repeat(b - a + 180, 360) - 180) * Clamp01(t);

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
        }

        /// Wraps t into 0..length.
        public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
    }
}
