/*
 * Switches GameObjects on and off as a reversible trap: activation enables objectsOn and disables
 * objectsOff, and deactivation does the opposite. The legacy deactivateOnTrigger flag inverts the
 * handling of objectsOn only. onlyActivate turns every deactivation into another activation.
 * Editor_FlipLists swaps the two lists so a setup can be reversed without reassigning objects.
 */
using UnityEngine;
using UnityEngine.Serialization;

[AddComponentMenu("Warden/Trap/Set Objects Active")]
public class SetObjectsActiveTrap : Trap {
    /// <summary>
    /// FormerlySerializedAs keeps data saved under the old field name objects.
    /// </summary>
    [FormerlySerializedAs("objects")]
    public GameObject[] objectsOn;
    public GameObject[] objectsOff;
    [Tooltip("(Obsolete, use objectsOff instead) Tick this to flip states so objects are deactivated when triggered and activated when detriggered.")]
    public bool deactivateOnTrigger;
    [Tooltip("If ticked trap will behave as if it was activated even when deactivated, rather than reversing its activated actions.")]
    public bool onlyActivate;

    public bool debugThis;
	
	public override void Activate () {
        //turn on items from the objectsOn list
        foreach (GameObject g in objectsOn)
        {
            // The flag is checked inside the loop, so the deprecation warning is logged once per
            // entry in objectsOn on every call.
            if (deactivateOnTrigger)
            {
                Debug.LogWarning("SetObjectsActiveTrap's deactivateOnTrigger is deprecated. Please use the objectsOff list instead.", this);
                g.SetActive(false);
                if (debugThis)
                {
                    Debug.Log(name + " Off5 " + g.activeSelf);
                }
            }
            else
            {
                g.SetActive(true);
                if (debugThis)
                {
                    Debug.Log(name + " On1 " + g.activeSelf);
                }
            }
        }

        //turn the item off from the objectsOff list
        foreach (GameObject g in objectsOff)
        {
            // objectsOff is handled after objectsOn, so an object listed in both ends up disabled
            // after activation.
            g.SetActive(false);
            if (debugThis)
            {
                Debug.Log(name + " Off2 " + g.activeSelf);
            }
        }
    }

    public override void Deactivate ()
    {
        if (!onlyActivate)
        {
            //inverse activate on list items
            foreach (GameObject g in objectsOn)
            {
                if (deactivateOnTrigger)
                {
                    Debug.LogWarning("SetObjectsActiveTrap's deactivateOnTrigger is deprecated. Please use the objectsOff list instead.", this);
                    g.SetActive(true);
                    if (debugThis)
                    {
                        Debug.Log(name + " On6 " + g.activeSelf);
                    }
                }
                else
                {
                    g.SetActive(false);
                    if (debugThis)
                    {
                        Debug.Log(name + " Off3 " + g.activeSelf);
                    }
                }
            }

            //inverse deactivate on list items
            foreach (GameObject g in objectsOff)
            {
                // This loop runs last, so an object listed in both lists ends up enabled after
                // deactivation.
                g.SetActive(true);
                if (debugThis)
                {
                    Debug.Log(name + " On4 " + g.activeSelf);
                }
            }
        }
        else
        {
            //onlyActivate was true, so just skip the deativate and activate instead, as if it was triggered.
            Activate();
        }
    }

    /// <summary>
    /// Only the array references are swapped. Because deactivateOnTrigger applies to objectsOn
    /// alone, the flag then affects what used to be the off list.
    /// </summary>
    public void Editor_FlipLists ()
    {
        GameObject[] temp = objectsOn;
        objectsOn = objectsOff;
        objectsOff = temp;
    }
}
