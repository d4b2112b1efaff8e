// Stand-in for Unity's Post Processing Stack v1 (UnityEngine.PostProcessing) and Standard Assets' GlobalFog: profiles and fog keep their settings; no image effect runs.
using System;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        public AntialiasingModel antialiasing = new AntialiasingModel();
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
        public EyeAdaptationModel eyeAdaptation = new EyeAdaptationModel();
        public FogModel fog = new FogModel();
        public GrainModel grain = new GrainModel();
        public MotionBlurModel motionBlur = new MotionBlurModel();
        public VignetteModel vignette = new VignetteModel();
    }

    [Serializable]
    public abstract class PostProcessingModel
    {
        bool m_Enabled;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    [Serializable]
    public class DepthOfFieldModel : PostProcessingModel
    {
        [Serializable]
        public struct Settings
        {
            public float focusDistance, aperture, focalLength;
        }

        Settings m_Settings = new Settings { focusDistance = 10f, aperture = 5.6f, focalLength = 50f };

        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
    }

    [Serializable]
    public class AntialiasingModel : PostProcessingModel
    {
        /// <summary>
        /// This and the other empty Settings structs below carry no parameters here, while the
        /// package's hold each effect's settings.
        /// </summary>
        [Serializable] public struct Settings { }
        Settings m_Settings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
    }

    [Serializable]
    public class EyeAdaptationModel : PostProcessingModel
    {
        [Serializable] public struct Settings { }
        Settings m_Settings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
    }

    [Serializable]
    public class FogModel : PostProcessingModel
    {
        [Serializable] public struct Settings { }
        Settings m_Settings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
    }

    [Serializable]
    public class GrainModel : PostProcessingModel
    {
        [Serializable] public struct Settings { }
        Settings m_Settings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
    }

    [Serializable]
    public class MotionBlurModel : PostProcessingModel
    {
        [Serializable] public struct Settings { }
        Settings m_Settings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
    }

    [Serializable]
    public class VignetteModel : PostProcessingModel
    {
        [Serializable] public struct Settings { }
        Settings m_Settings;
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Only these two fields exist here; the Standard Assets GlobalFog has further fog settings.
    /// </summary>
    public class GlobalFog : UnityEngine.MonoBehaviour
    {
        public float height = 1f;
        public float heightDensity = 2f;
    }
}
