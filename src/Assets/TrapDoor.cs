/*
 * Slides this object between two offsets from pos, switching direction on every activation or
 * deactivation. Start begins a move toward whichever target the object is already nearer. Each
 * toggle stops the running move before starting the other.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Serialization;

public class TrapDoor : Trap
{
    [FormerlySerializedAs("openPosition")]
    public Vector3 openLocalPos;
    [FormerlySerializedAs("closedPosition")]
    public Vector3 closedLocalPos;

    public float openSpeed;
    public float closeSpeed;

    Vector3 openPos;
    Vector3 closedPos;

    bool open;

    void Start()
    {
        // Both targets are fixed once at Start from pos, so later moves of the object do not shift
        // them.
        openPos = pos + openLocalPos;
        closedPos = pos + closedLocalPos;

        if (Vector3.Distance(pos, openPos) < Vector3.Distance(pos, closedPos))
        {
            StartCoroutine(Open());
        }
        else
        {
            StartCoroutine(Close());
        }
    }

    public override void Activate()
    {
        // Both entry points toggle, so a deactivation opens a closed door.
        Toggle();
    }

    public override void Deactivate()
    {
        Toggle();
    }

    void Toggle()
    {
        if (open)
        {
            StopAllCoroutines();
            StartCoroutine(Close());
        }
        else
        {
            StopAllCoroutines();
            StartCoroutine(Open());
        }
    }

    IEnumerator Open()
    {
        // open is flipped before moving, so a toggle during a move reverses it.
        open = true;
        float t = 0;

        while (t < 1)
        {
            // Lerp from the current position with a growing t covers more of the remaining gap
            // each frame. The loop ends once t reaches 1, after about 1/openSpeed seconds, with no
            // final step at t = 1.
            pos = Vector3.Lerp(pos, openPos, t);
            t += Time.deltaTime * openSpeed;
            yield return null;
        }
    }

    IEnumerator Close()
    {
        open = false;
        float t = 0;

        while (t < 1)
        {
            pos = Vector3.Lerp(pos, closedPos, t);
            t += Time.deltaTime * closeSpeed;
            yield return null;
        }
    }
}
