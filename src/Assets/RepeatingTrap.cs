/*
 * While activated, activates every listed trap once every triggerInterval seconds, and with a
 * positive maxDuration deactivates itself after that long. The first firing comes on the first
 * active frame, because intervalTimer starts at zero.
 */
using UnityEngine;

public class RepeatingTrap : Trap {

    [Tooltip("The max time the trap can repeat for, set to 0 to make infinite)")]
    public float maxDuration;

    [Tooltip("The interval at which it will trigger all attached traps.")]
    [Range(0.01f, 100)]
    public float triggerInterval = 5;

    [Tooltip("List of traps to be repeated.")]
    public Trap[] traps;

    private float intervalTimer;
    private float durationTimer;
    /// <summary>
    /// Start sets this to false when maxDuration is zero or less; later changes to maxDuration are
    /// not rechecked.
    /// </summary>
    private bool limitedDuration = true;

    void Start ()
    {
        durationTimer = maxDuration;
        if(maxDuration <= 0)
        {
            limitedDuration = false;
        }
    }
	
	void Update ()
    {
	    if(activated)
        {
            if(limitedDuration)
            {
                if(durationTimer <= 0)
                {
                    // The duration timer is refilled before deactivating, so the next activation
                    // gets the full duration again. The interval check below still runs this
                    // frame, and intervalTimer is not reset, so a reactivation resumes the
                    // leftover interval.
                    durationTimer = maxDuration;
                    Deactivate();
                }
                else
                {
                    durationTimer -= Time.deltaTime;
                }
            }
            if (intervalTimer <= 0)
            {
                intervalTimer = triggerInterval;
                foreach (Trap trap in traps)
                {
                    trap.Activate();
                }
            }
            else
            {
                intervalTimer -= Time.deltaTime;
            }
        }
    }
}
