/*
 * Sets an animator's playback speed to a fixed value on activation, falling back to the inherited
 * anim member when no target is assigned.
 */
using UnityEngine;
using WitchThief;

public class MecanimSetAnimatorSpeedTrap : Trap
{
    [Header("Leave blank to get the anim on this object")]
    public Animator target;

    [Tooltip("This is the value the animator will be set to. 1 = 100% speed.")]
    public float animatorSpeed = 1;

    void Awake()
    {
        if(!target)
        {
            target = anim;
        }
    }

    public override void Activate()
    {
        // Until the animator is initialized, activation has no effect.
        if(!target.isInitialized)
            return;

        target.speed = animatorSpeed;
    }
}
