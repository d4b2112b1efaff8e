// Stand-in for Rewired (input): Player, the one player. Buttons and axes come from the host's actions (ReInput.SetButton/SetAxis)
// while a keyboard map is enabled and from the keys and gamepad buttons held in its enabled keyboard and joystick maps; Down/Up compare the states sampled at this and the last frame start.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        public readonly ControllerHelper controllers;
        internal List<ControllerMap> keyboardMaps = new List<ControllerMap>();
        internal List<ControllerMap> joystickMaps = new List<ControllerMap>();
        readonly bool[] now = new bool[ReInput.actions.Length];
        readonly bool[] before = new bool[ReInput.actions.Length];

        internal Player()
        {
            controllers = new ControllerHelper(this);
        }

        public bool GetButton(string actionName)
        {
            InputAction a = ReInput.FindAction(actionName);
            return a != null && now[a.id];
        }

        public bool GetButtonDown(string actionName)
        {
            InputAction a = ReInput.FindAction(actionName);
            return a != null && now[a.id] && !before[a.id];
        }

        public bool GetButtonUp(string actionName)
        {
            InputAction a = ReInput.FindAction(actionName);
            return a != null && !now[a.id] && before[a.id];
        }

        public float GetAxis(string actionName)
        {
            InputAction a = ReInput.FindAction(actionName);
            if (a == null) return 0f;
            if (HostHolds() && ReInput.hostAxes.TryGetValue(a.id, out float value) && value != 0f) return value;
            float sum = HostHolds() && ReInput.hostButtons.Contains(a.id) ? 1f : 0f;
            foreach (ActionElementMap m in HeldElements(a.id))
                sum += m.axisContribution == Pole.Negative ? -1f : 1f;
            return Mathf.Clamp(sum, -1f, 1f);
        }

        IEnumerable<ActionElementMap> HeldElements(int actionId)
        {
            return keyboardMaps.Concat(joystickMaps).Where(map => map.enabled)
                .SelectMany(map => map.elementMaps)
                .Where(m => m.actionId == actionId && Input.GetKey(m.keyCode));
        }

        // A controller type's maps: the keyboard's or the gamepad's.
        internal List<ControllerMap> Maps(ControllerType controllerType)
        {
            // Only the keyboard and joystick types have maps in this stub, so the mouse and any
            // other type give null, and GetMap and GetAllMaps find no mouse maps, while Rewired
            // also keeps maps for the mouse.
            return controllerType == ControllerType.Keyboard ? keyboardMaps : controllerType == ControllerType.Joystick ? joystickMaps : null;
        }

        // The host plays the keyboard: what it holds counts only while a keyboard map is enabled.
        bool HostHolds() { return keyboardMaps.Any(map => map.enabled); }

        internal void Sample()
        {
            for (int i = 0; i < now.Length; i++)
            {
                before[i] = now[i];
                now[i] = HostHolds() && ReInput.hostButtons.Contains(i) || HeldElements(i).Any();
            }
        }

        public sealed class ControllerHelper
        {
            public readonly MapHelper maps;

            internal ControllerHelper(Player player)
            {
                maps = new MapHelper(player);
            }

            public Controller GetLastActiveController() { return ReInput.lastActive; }

            public Controller GetController(ControllerType controllerType, int controllerId)
            {
                // Only controller id 0 exists here: one keyboard and one gamepad, so a second
                // joystick's id gives null, while Rewired gives each connected joystick an id of
                // its own.
                if (controllerId != 0) return null;
                return controllerType == ControllerType.Keyboard ? ReInput.keyboard : controllerType == ControllerType.Joystick ? ReInput.gamepad : null;
            }

            public sealed class MapHelper
            {
                readonly Player player;

                internal MapHelper(Player player) { this.player = player; }

                public IEnumerable<ControllerMap> GetAllMaps() { return player.keyboardMaps.Concat(player.joystickMaps).ToArray(); }

                public ControllerMap GetMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
                {
                    List<ControllerMap> maps = controllerId == 0 ? player.Maps(controllerType) : null;
                    return maps?.FirstOrDefault(m => m.categoryName == categoryName && m.layoutName == layoutName);
                }

                public void LoadDefaultMaps(ControllerType controllerType)
                {
                    if (controllerType == ControllerType.Keyboard)
                        player.keyboardMaps = ReInput.defaultKeyboardMaps.Select(m => m.Copy()).ToList();
                    else if (controllerType == ControllerType.Joystick)
                        player.joystickMaps = ReInput.defaultJoystickMaps.Select(m => m.Copy()).ToList();
                }
            }
        }
    }
}
