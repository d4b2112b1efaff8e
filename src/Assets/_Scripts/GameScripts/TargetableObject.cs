using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Keeps itself in the shared targetList only while enabled. Disabling or destroying the object
    /// removes it again.
    /// </summary>
    public class TargetableObject : WitchThiefBehaviour
    {
        // Changes how the object will be attacked depending on type.
        public enum targetType { Friendly, Enemy, Prop };
        public targetType myType = targetType.Enemy;

        [Tooltip("How far away they can be to be valid targets.")]
        public float targetDistance = 50f;

        // Adds and removes this object to the target list when the gameObject is enabled/disabled.

        private void OnEnable()
        {
            if (debugThis)
            {
                Debug.Log("Adding target to target list");
            }

                // There is no duplicate check. The OnEnable/OnDisable pairing is what keeps one
                // entry per enabled object.
                targetList.Add(this);
        }
        private void OnDisable()
        {
            if (debugThis)
            {
                Debug.Log("Removing target to target list");
            }

            targetList.Remove(this);
        }
    }
}
