// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    /// <summary>Seeded differently at each start, as the engine is.</summary>
    public sealed class Random {
        static System.Random random = new System.Random();

        public static float value { get { return (float)random.NextDouble(); } }

        public static float Range(float min, float max) {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>max is excluded, as in the engine.</summary>
        public static int Range(int min, int max) {
            return max <= min ? min : random.Next(min, max);
        }
    }
}
