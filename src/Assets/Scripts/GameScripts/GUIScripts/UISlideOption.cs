using UnityEngine;

namespace WitchThief
{
    // A sliding option element of the options page (GUI_Options.autoAimSlide).
    public class UISlideOption : MonoBehaviour
    {
    }
}
