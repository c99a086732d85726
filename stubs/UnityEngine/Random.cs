// Stand-in for the Unity engine (UnityEngine): Random, over one System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>0 to 1 inclusive.</summary>
        public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }

        /// <summary>min inclusive, max exclusive (min when they are equal).</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }
    }
}
