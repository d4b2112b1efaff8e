// Stand-in for Rewired (input): InputMapper, which listens for the next key pressed (the next gamepad button for a
// joystick map) and binds it to an action in that map.
using System;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public class InputMapper
    {
        public enum Status { Idle, Listening }

        public enum ConflictResponse { Replace, Add, Cancel }

        public class Options
        {
            public bool ignoreMouseXAxis { get; set; }
            public bool ignoreMouseYAxis { get; set; }
            public ConflictResponse defaultActionWhenConflictFound { get; set; }
            public float timeout { get; set; }
        }

        public class Context
        {
            public int actionId { get; set; }
            public ControllerMap controllerMap { get; set; }
            public AxisRange actionRange { get; set; }
            public ActionElementMap actionElementMapToReplace { get; set; }
        }

        public abstract class EventData { }

        public class InputMappedEventData : EventData
        {
            // The binding the mapping made or changed.
            public ActionElementMap actionElementMap { get; internal set; }
        }

        // Keyboard keys (no mouse buttons) for a keyboard map, Unity's joystick buttons for a joystick map.
        static readonly KeyCode[] keys = ((KeyCode[])Enum.GetValues(typeof(KeyCode)))
            .Where(k => k != KeyCode.None && (k < KeyCode.Mouse0 || k > KeyCode.Mouse2) && (k < KeyCode.JoystickButton0 || k > KeyCode.JoystickButton9))
            .ToArray();
        static readonly KeyCode[] buttons = ((KeyCode[])Enum.GetValues(typeof(KeyCode))).Where(k => k >= KeyCode.JoystickButton0).ToArray();

        public event Action<InputMappedEventData> InputMappedEvent;

        public Options options { get; } = new Options();
        public Status status { get; private set; }
        Context context;
        float startTime;

        public bool Start(Context mappingContext)
        {
            if (mappingContext == null || mappingContext.controllerMap == null || ReInput.mapping.GetAction(mappingContext.actionId) == null) return false;
            context = mappingContext;
            startTime = Time.unscaledTime;
            status = Status.Listening;
            if (!ReInput.listeningMappers.Contains(this)) ReInput.listeningMappers.Add(this);
            return true;
        }

        public void Stop()
        {
            status = Status.Idle;
            context = null;
            ReInput.listeningMappers.Remove(this);
        }

        // Called by ReInput at each frame start while listening: the first key that went down this frame becomes the binding.
        internal void Update()
        {
            if (options.timeout > 0f && Time.unscaledTime - startTime >= options.timeout)
            {
                Stop();
                return;
            }
            ControllerMap map = context.controllerMap;
            // Only key presses and Unity joystick buttons are taken here. Rewired's InputMapper
            // also listens for axes, such as sticks, triggers and mouse movement, so the options
            // that ignore the mouse axes change nothing in this stub.
            KeyCode key = (ReInput.player.joystickMaps.Contains(map) ? buttons : keys).FirstOrDefault(Input.GetKeyDown);
            if (key == KeyCode.None) return;

            ActionElementMap target = context.actionElementMapToReplace;
            if (target != null && !map.elementMaps.Contains(target)) target = null;
            ActionElementMap[] conflicts = map.elementMaps.Where(m => m != target && m.keyCode == key).ToArray();
            // A conflict set to Cancel just stops the mapper here, and a timeout does the same. No
            // event is raised, unlike Rewired, whose InputMapper reports cancels, timeouts and
            // stops through events of their own.
            if (conflicts.Length > 0 && options.defaultActionWhenConflictFound == ConflictResponse.Cancel)
            {
                Stop();
                return;
            }
            if (options.defaultActionWhenConflictFound == ConflictResponse.Replace)
                foreach (ActionElementMap c in conflicts) map.elementMaps.Remove(c);

            Pole pole = context.actionRange == AxisRange.Negative ? Pole.Negative : Pole.Positive;
            if (target == null) target = map.AddElementMap(context.actionId, key, pole);
            else
            {
                target.actionId = context.actionId;
                target.keyCode = key;
                if (context.actionRange != AxisRange.Full) target.axisContribution = pole;
            }
            Stop();
            try { InputMappedEvent?.Invoke(new InputMappedEventData { actionElementMap = target }); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
