// Stand-in for UnityEngine.Random (Unity engine): only the members the game calls.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // min inclusive, max exclusive; returns min when they are equal (also counts down when max < min).
        public static int Range(int minInclusive, int maxExclusive)
        {
            long span = (long)maxExclusive - minInclusive;
            if (span == 0) return minInclusive;
            if (span > 0) return (int)(minInclusive + (long)(rng.NextDouble() * span));
            return (int)(minInclusive - (long)(rng.NextDouble() * -span));
        }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = rng.Next(0, 16777217) / 16777216f;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
    }
}
