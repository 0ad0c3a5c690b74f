// Stand-in for UnityEngine's Random: one shared generator, seeded by InitState.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// From 0 to 1, both included.
        public static float value => generator.Next(16777217) / 16777216f;

        /// From min to max, both included.
        public static float Range(float min, float max) => min + (max - min) * value;

        /// From min included to max excluded (min when both are equal).
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            return max > min ? min + generator.Next(max - min) : min - generator.Next(min - max);
        }
    }
}
