/*
 * Holds the Text fields for the camera, fog and depth of field readouts. It has no logic of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WitchThief
{
    // The screenshot mode's readouts, written by ScreenShotCameraControl.
    public class GUI_ScreenshotUI : GUIBehaviour
    {
        [Header("Camera")]
        public Text fovValue;

        [Header("Fog")]
        public Text fogHeightValue;
        public Text fogDensityValue;

        [Header("Depth of Field")]
        public Text dofFocusDist;
        public Text dofFocalLength;
        public Text dofAperture;
    }
}
