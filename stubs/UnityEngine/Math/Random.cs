// Stand-in for Unity's UnityEngine.Random (engine stand-in, see README).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        // Upper bound exclusive; returns min when max <= min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }
    }
}
