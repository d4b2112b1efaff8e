// Stand-in for Unity's QualitySettings, ShadowQuality and ScalableBufferManager: they keep the values set on them; nothing is rendered.
namespace UnityEngine
{
    public enum ShadowQuality { Disable, HardOnly, All }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
    }

    public static class ScalableBufferManager
    {
        public static float widthScaleFactor { get; private set; } = 1f;
        public static float heightScaleFactor { get; private set; } = 1f;

        public static void ResizeBuffers(float widthScale, float heightScale)
        {
            widthScaleFactor = Mathf.Clamp(widthScale, 0.05f, 1f);
            heightScaleFactor = Mathf.Clamp(heightScale, 0.05f, 1f);
        }
    }
}
