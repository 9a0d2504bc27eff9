// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    /// <summary>Seeded the same way every run.</summary>
    public sealed class Random {
        static System.Random random = new System.Random(1);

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
