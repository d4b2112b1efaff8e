/*
 * Calls a named method on every component of a target object through Unity's SendMessage when
 * activated.
 */
using UnityEngine;
using UnityEngine.Scripting;

public class SendMessageTrap : Trap
{
    [Header("USE WITH EXTREME CARE")]
    public GameObject sendTarget;

    public string functionName;

    public bool debugThis;

    public override void Activate()
    {
        base.Activate();
        if (debugThis || debugAllTraps)
            Debug.Log(name + " has sent a message to " + sendTarget.name, this);
        // SendMessage requires a receiver by default, so a name no component defines logs an
        // error.
        sendTarget.SendMessage(functionName);
    }
}
