// Stand-in for Rewired (input): the Rewired Input Manager component in the scene, here holding the default keyboard and joystick maps.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public abstract class InputManager_Base : MonoBehaviour
    {
        // Stand-in only: the default keyboard and joystick maps, filled by the host when it builds the scene (Rewired keeps them
        // in its editor data). Public fields, so Instantiate gives a clone its own deep copy.
        public List<ControllerMap> defaultKeyboardMaps = new List<ControllerMap>();
        public List<ControllerMap> defaultJoystickMaps = new List<ControllerMap>();

        // As Rewired's own (Don't Destroy On Load): the first one sets up ReInput and stays across scene loads; a duplicate in
        // a later scene destroys itself.
        void Awake()
        {
            if (ReInput.manager != null)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            ReInput.Initialize(this);
        }

        void OnDestroy()
        {
            if (ReInput.manager == this) ReInput.manager = null;
        }
    }

    public class InputManager : InputManager_Base { }
}
