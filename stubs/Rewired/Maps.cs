// Stand-in for Rewired (input): actions, controllers and the keyboard and joystick maps that bind keys and gamepad
// buttons (Unity's joystick buttons) to actions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard, Mouse, Joystick, Custom }

    public enum Pole { Positive, Negative }

    public enum AxisRange { Full, Positive, Negative }

    public class InputAction
    {
        public int id { get; private set; }
        public string name { get; private set; }
        public string positiveDescriptiveName { get; private set; }
        public string negativeDescriptiveName { get; private set; }

        internal InputAction(int id, string name, string positiveDescriptiveName = "", string negativeDescriptiveName = "")
        {
            this.id = id;
            this.name = name;
            this.positiveDescriptiveName = positiveDescriptiveName;
            this.negativeDescriptiveName = negativeDescriptiveName;
        }
    }

    public class Controller
    {
        public readonly int id;
        public string name { get; private set; }
        public ControllerType type { get; private set; }

        internal Controller(int id, string name, ControllerType type)
        {
            this.id = id;
            this.name = name;
            this.type = type;
        }
    }

    // Serializable with serialized fields, so that Instantiate deep-copies an InputManager's default maps.
    [Serializable]
    public class ControllerMap
    {
        [field: SerializeField] public string categoryName { get; private set; }
        [field: SerializeField] public string layoutName { get; private set; }
        [field: SerializeField] public bool enabled { get; set; } = true;
        [SerializeField] internal List<ActionElementMap> elementMaps = new List<ActionElementMap>();
        [SerializeField] int nextElementMapId;

        public ControllerMap(string categoryName, string layoutName)
        {
            this.categoryName = categoryName;
            this.layoutName = layoutName;
        }

        // Stand-in only: how the host builds the InputManager's default maps (Rewired builds them in its editor).
        public ControllerMap Add(string actionName, KeyCode key, Pole pole = Pole.Positive)
        {
            AddElementMap(ReInput.RequireAction(actionName).id, key, pole);
            return this;
        }

        public ActionElementMap GetElementMap(int elementMapId)
        {
            return elementMaps.FirstOrDefault(m => m.id == elementMapId);
        }

        public ActionElementMap GetFirstElementMapWithAction(string actionName)
        {
            return GetElementMapsWithAction(actionName).FirstOrDefault();
        }

        public ActionElementMap[] GetElementMapsWithAction(string actionName)
        {
            InputAction action = ReInput.FindAction(actionName);
            if (action == null) return new ActionElementMap[0];
            return elementMaps.Where(m => m.actionId == action.id).ToArray();
        }

        internal ActionElementMap AddElementMap(int actionId, KeyCode key, Pole pole)
        {
            ActionElementMap m = new ActionElementMap(nextElementMapId++, actionId, key, pole);
            elementMaps.Add(m);
            return m;
        }

        internal ControllerMap Copy()
        {
            ControllerMap copy = new ControllerMap(categoryName, layoutName) { enabled = enabled, nextElementMapId = nextElementMapId };
            foreach (ActionElementMap m in elementMaps)
                copy.elementMaps.Add(new ActionElementMap(m.id, m.actionId, m.keyCode, m.axisContribution));
            return copy;
        }
    }

    [Serializable]
    public class ActionElementMap
    {
        [field: SerializeField] public int id { get; private set; }
        [field: SerializeField] public int actionId { get; internal set; }
        [field: SerializeField] public KeyCode keyCode { get; internal set; }
        [field: SerializeField] public Pole axisContribution { get; internal set; }

        // A key by its KeyCode; a gamepad button by its name on the XInput gamepad.
        static readonly string[] buttonNames =
            { "A", "B", "X", "Y", "Left Shoulder", "Right Shoulder", "Back", "Start", "Left Stick Button", "Right Stick Button" };

        public string elementIdentifierName
        {
            // Every gamepad button is named as on an XInput pad, whatever pad is in use. Rewired
            // instead takes element names from the definition of the controller it recognises, so
            // a pad of another kind shows its own button names there.
            get { return keyCode >= KeyCode.JoystickButton0 ? buttonNames[keyCode - KeyCode.JoystickButton0] : keyCode.ToString(); }
        }

        internal ActionElementMap(int id, int actionId, KeyCode keyCode, Pole axisContribution)
        {
            this.id = id;
            this.actionId = actionId;
            this.keyCode = keyCode;
            this.axisContribution = axisContribution;
        }
    }
}
