// Stand-in for Rewired (input): ReInput, the entry point. It holds the game's actions, the one player, the default keyboard
// and joystick maps taken from the live InputManager, and samples every action once per frame at the frame start. The last active
// controller is the one whose input last went down: the keyboard (also the host's actions), the mouse or a gamepad
// (Unity's joystick buttons).
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired.Interfaces;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        // The game's actions (Rewired keeps them in the Input Manager's editor data); an action's id is its index.
        internal static readonly InputAction[] actions =
        {
            new InputAction(0, "MoveHorizontal", "Move Right", "Move Left"),
            new InputAction(1, "MoveVertical", "Move Forward", "Move Backward"),
            new InputAction(2, "LookHorizontal", "Look Right", "Look Left"),
            new InputAction(3, "LookVertical", "Look Up", "Look Down"),
            new InputAction(4, "ZoomCamera", "Zoom In", "Zoom Out"),
            new InputAction(5, "Shoot"),
            new InputAction(6, "Focus"),
            new InputAction(7, "Dodge"),
            new InputAction(8, "Bomb"),
            new InputAction(9, "Spell"),
            new InputAction(10, "Menu"),
            new InputAction(11, "Tutorial"),
            new InputAction(12, "UISubmit"),
            new InputAction(13, "UICancel"),
            new InputAction(14, "UITabLeft"),
            new InputAction(15, "UITabRight"),
            new InputAction(16, "UIHorizontal", "Right", "Left")
        };

        internal static readonly Controller keyboard = new Controller(0, "Keyboard", ControllerType.Keyboard);
        internal static readonly Controller mouse = new Controller(0, "Mouse", ControllerType.Mouse);
        internal static readonly Controller gamepad = new Controller(0, "XInput Gamepad 1", ControllerType.Joystick);
        internal static Controller lastActive = keyboard;
        static readonly KeyCode[] keyCodes = (KeyCode[])Enum.GetValues(typeof(KeyCode));
        internal static readonly Player player = new Player();
        internal static readonly HashSet<int> hostButtons = new HashSet<int>();
        internal static readonly Dictionary<int, float> hostAxes = new Dictionary<int, float>();
        internal static readonly List<InputMapper> listeningMappers = new List<InputMapper>();
        internal static List<ControllerMap> defaultKeyboardMaps = new List<ControllerMap>();
        internal static List<ControllerMap> defaultJoystickMaps = new List<ControllerMap>();
        internal static InputManager_Base manager;

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();
        public static IUserDataStore userDataStore { get; } = new PlayerPrefsUserDataStore();

        static ReInput()
        {
            Engine.frameStarted += OnFrameStarted;
        }

        // Stand-in only: an action held (or released) by the host, as if on a controller of its own.
        public static void SetButton(string actionName, bool held)
        {
            int id = RequireAction(actionName).id;
            if (held) hostButtons.Add(id);
            else hostButtons.Remove(id);
            if (held) lastActive = keyboard;
        }

        // Stand-in only: an axis value set by the host; it wins over the keyboard while nonzero.
        public static void SetAxis(string actionName, float value)
        {
            hostAxes[RequireAction(actionName).id] = Mathf.Clamp(value, -1f, 1f);
            if (value != 0f) lastActive = keyboard;
        }

        internal static InputAction FindAction(string name)
        {
            return actions.FirstOrDefault(a => a.name == name);
        }

        internal static InputAction RequireAction(string name)
        {
            InputAction action = FindAction(name);
            if (action == null) throw new ArgumentException("Rewired: no action named " + name);
            return action;
        }

        // The InputManager gives the defaults and the player's starting maps, then the saved bindings are loaded.
        internal static void Initialize(InputManager_Base inputManager)
        {
            manager = inputManager;
            lastActive = keyboard;
            defaultKeyboardMaps = inputManager.defaultKeyboardMaps.Where(m => m != null).Select(m => m.Copy()).ToList();
            defaultJoystickMaps = inputManager.defaultJoystickMaps.Where(m => m != null).Select(m => m.Copy()).ToList();
            player.keyboardMaps = defaultKeyboardMaps.Select(m => m.Copy()).ToList();
            player.joystickMaps = defaultJoystickMaps.Select(m => m.Copy()).ToList();
            userDataStore.Load();
        }

        static void OnFrameStarted()
        {
            foreach (KeyCode key in keyCodes)
                if (key != KeyCode.None && Input.GetKeyDown(key))
                    lastActive = key >= KeyCode.JoystickButton0 ? gamepad : key >= KeyCode.Mouse0 ? mouse : keyboard;
            player.Sample();
            foreach (InputMapper mapper in listeningMappers.ToArray()) mapper.Update();
        }

        public sealed class PlayerHelper
        {
            internal PlayerHelper() { }

            /// <summary>
            /// Only player 0 exists in this stub. Rewired can hold several players, each with its
            /// own id.
            /// </summary>
            public Player GetPlayer(int playerId) { return playerId == 0 ? player : null; }
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper() { }

            public Controller GetLastActiveController() { return lastActive; }
        }

        public sealed class MappingHelper
        {
            internal MappingHelper() { }

            public InputAction GetAction(int actionId)
            {
                return actionId >= 0 && actionId < actions.Length ? actions[actionId] : null;
            }

            public InputAction GetAction(string actionName)
            {
                return FindAction(actionName);
            }
        }
    }
}
