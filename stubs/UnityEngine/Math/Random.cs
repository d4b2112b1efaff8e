// Stand-in for Unity's Random (UnityEngine): shared pseudo-random source with Unity's range conventions.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Clock-seeded with no InitState or state here, and locked so any thread may draw; Unity's
        /// Random works only on the main thread.
        /// </summary>
        private static System.Random s_Rng = new System.Random();
        private static readonly object s_Lock = new object();

        // [0, 1] inclusive at both ends, like Unity.
        public static float value
        {
            get
            {
                lock (s_Lock) return (float)(s_Rng.Next(0, 16777217) / 16777216.0);
            }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // max is exclusive; an empty range returns min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            lock (s_Lock) return s_Rng.Next(minInclusive, maxExclusive);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    float sqr = v.sqrMagnitude;
                    if (sqr > 1e-4f) return v / Mathf.Sqrt(sqr);
                }
            }
        }

        // Uniformly distributed rotation (Shoemake's method).
        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
                float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }
    }
}
