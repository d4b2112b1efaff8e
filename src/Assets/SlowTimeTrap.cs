/*
 * Lowers Unity's global time scale for a duration. In smooth mode it eases the scale toward
 * toScale in FixedUpdate and then back to 1; otherwise it switches the value instantly.
 */
using UnityEngine;

[AddComponentMenu("Warden/Trap/Slow Time Trap")]
public class SlowTimeTrap : Trap
{

    [Tooltip("Duration of time-slow effect")]
    [Range(1f, 10f)]
    public float duration = 2;

    [Tooltip("Speed time will be slowed to")]
    [Range(0.01f, 1f)]
    public float toScale = 0.33f;

    [Tooltip("Uses a lerp to slow and speed time over a second, rather than just changing values.")]
    public bool smoothly = true;

    bool deactivating;

    void FixedUpdate ()
    {
        if (smoothly)
        {
            if (activated)
            {
                // Each physics step closes the fraction fixedDeltaTime of the remaining gap, e.g.
                // 2% per step when fixedDeltaTime is 0.02.
                Time.timeScale = Mathf.Lerp(Time.timeScale, toScale, Time.fixedDeltaTime);
            }
            else if (deactivating)
            {
                Time.timeScale = Mathf.Lerp(Time.timeScale, 1, Time.fixedDeltaTime);
                // Easing alone only approaches 1, so it snaps to 1 once above 0.99 and clears the
                // flag.
                if (Time.timeScale > 0.99f)
                {
                    Time.timeScale = 1;
                    deactivating = false;
                }
            }
        }
    }

	public override void Activate ()
    {
        base.Activate();
        if (!smoothly)
        {
            Time.timeScale = toScale;
        }

        // Invoke waits in scaled time, so the wait stretches while time is slowed. Smooth mode
        // subtracts one second, e.g. duration 2 waits 1 scaled second.
        Invoke("Deactivate", smoothly ? duration - 1 : duration);
    }

	public override void Deactivate ()
    {
        base.Deactivate();
        if (smoothly)
        {
            deactivating = true;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
