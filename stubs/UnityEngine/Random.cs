// Stand-in for the Unity engine: random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>A number from 0 to 1, both included.</summary>
        public static float value
        {
            get { return random.Next(0, 1000001) / 1000000f; }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)random.NextDouble();
        }

        /// <summary>An integer from min up to, but not including, max.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }
    }
}
