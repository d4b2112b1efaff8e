/*
 * Fires one named animation state or trigger on each animator in a list when activated, then
 * optionally plays an audio clip through the shared audio controller. Deactivate is not overridden
 * here, so only activateName is ever sent.
 */
using UnityEngine;
using WitchThief;

public class MecanimListTrap : Trap {
    [Header("Audio")]
    public AudioClip activateSound;

    [Header("Animators")]
    public Animator[] targetAnims;

    [Tooltip("These are triggers within the animator to trigger ON or OFF depending.")]
    public string activateName;

    [Tooltip("Off = Will set triggers of the above names, On = Will force play animations of the above names")]
    public bool forceAnim;

    public override void Activate()
    {
        foreach(Animator anim in targetAnims)
        {
            // A null slot is logged and skipped, so the remaining animators in the list still
            // receive the call.
            if (anim == null)
            {
                Debug.LogError("MecanimTrap: Null animator in " + transform.name);
            }
            else if (forceAnim)
            {
                anim.Play(activateName);
            }
            else
            {
                anim.SetTrigger(activateName);
            }
        }

        if (activateSound != null)
        {
            WitchThiefBehaviour.audioController.PlaySFX(WitchThiefBehaviour.audioController.sfx_GateOpen, 0.1f, activateSound);
        }
    }
}
