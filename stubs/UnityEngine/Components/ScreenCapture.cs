// Stand-in for Unity's ScreenCapture: there is no rendered frame, so it writes no file and logs the one Unity would have written.
using System;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int size = Math.Max(1, superSize);
            Debug.Log("ScreenCapture: " + filename + " (" + Screen.width * size + "x" + Screen.height * size + ") not written: there is no renderer");
        }
    }
}
