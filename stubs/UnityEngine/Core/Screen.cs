// Stand-in for Unity's Screen and Cursor: they keep the values set on them (a 1920x1080 display) and do nothing more.
namespace UnityEngine
{
    public static class Screen
    {
        static Resolution s_Current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static int width { get { return s_Current.width; } }
        public static int height { get { return s_Current.height; } }
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution { get { return s_Current; } }
        public static Resolution[] resolutions
        {
            get
            {
                // Fixed here; Unity lists the display's supported modes.
                return new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1600, height = 900, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Applied at once here; Unity switches resolution only when the current frame
            // finishes.
            s_Current = new Resolution { width = width, height = height, refreshRate = s_Current.refreshRate };
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
