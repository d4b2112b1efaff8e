// Stand-in for Unity's Physics (placeholder until the physics part lands).
namespace UnityEngine
{
    public static class Physics
    {
        internal static void Simulate() { }
    }
}
