// Stand-in for Rewired (input): the Rewired Input Manager component in the scene, here holding the default keyboard maps.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public abstract class InputManager_Base : MonoBehaviour
    {
        // Stand-in only: the default keyboard maps, filled by the host when it builds the scene (Rewired keeps them in its
        // editor data). A public field, so Instantiate gives a clone its own deep copy.
        public List<ControllerMap> defaultKeyboardMaps = new List<ControllerMap>();

        // The first InputManager to wake sets up ReInput; a later one (say a duplicate in a reloaded scene) does nothing.
        void Awake()
        {
            ReInput.Initialize(this);
        }
    }

    public class InputManager : InputManager_Base { }
}
