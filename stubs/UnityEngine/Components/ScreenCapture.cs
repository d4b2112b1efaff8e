// Stand-in for Unity's ScreenCapture: there is no rendered frame, so the capture it writes is a blank (black) PNG of the
// screen's size times superSize. A relative path is taken under Application.persistentDataPath (as Unity does on mobile
// platforms), its folder made if missing.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int size = Math.Max(1, superSize);
            int width = Screen.width * size, height = Screen.height * size;
            string path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (FileStream file = File.Create(path))
                new ImageWriter().WritePng(new byte[width * height * 3], width, height, ColorComponents.RedGreenBlue, file);
        }
    }
}
