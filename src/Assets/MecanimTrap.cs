/*
 * Drives one animator with a named trigger or state on activation and another on deactivation,
 * optionally clearing triggers first and playing open or close clips. Awake resolves the target
 * before either handler can run. Both handlers do nothing while the animator is not yet
 * initialized.
 */
using UnityEngine;
using WitchThief;

[AddComponentMenu("Warden/Trap/Mecanim Trap")]
public class MecanimTrap : Trap
{
    [Tooltip("These are triggers within the animator to trigger ON or OFF depending.")]
    public string activateName;
    [Tooltip("These are triggers within the animator to trigger ON or OFF depending.")]
    public string deactivateName;

    [Tooltip("Off = Will set triggers of the above names, On = Will force play animations of the above names")]
    public bool forceAnim;
    [Tooltip("Off = Will do nothing. On = Will clear ALL triggers on the target animator")]
    public bool clearTriggers;

    [Header("Leave blank to get the anim on this object")]
    public Animator target;

    [Header("Audio")]
    public AudioClip openSound;

    [Header("Audio")]
    public AudioClip closeSound;

    void Awake ()
    {
        // An unassigned target falls back to the inherited anim member; Unity's bool test also
        // treats a destroyed animator as missing.
        if (!target)
        {
            target = anim;
        }
    }

    public override void Activate ()
    {
        if (!target.isInitialized)
            return;

        if (clearTriggers)
        {
            // ResetTrigger is called for every parameter name regardless of its type, so a trigger
            // still pending from an earlier deactivation cannot fire after this activation.
            foreach (AnimatorControllerParameter param in target.parameters)
            {
                target.ResetTrigger(param.name);
            }
        }

        // Play jumps straight to the named state, while SetTrigger leaves the transition to the
        // controller's own conditions.
        if (forceAnim)
        {
            target.Play(activateName);
        }
        else
        {
            target.SetTrigger(activateName);
        }

        if (openSound != null)
        {
            WitchThiefBehaviour.audioController.PlaySFX(WitchThiefBehaviour.audioController.sfx_GateOpen, 0.1f, openSound);
        }
    }

    public override void Deactivate ()
    {
        if (!target.isInitialized)
            return;

        // Unlike Activate, no triggers are cleared before the deactivate name is sent.
        if (forceAnim)
        {
            target.Play(deactivateName);
        }
        else
        {
            target.SetTrigger(deactivateName);
        }

        if (closeSound != null)
        {
            WitchThiefBehaviour.audioController.PlaySFX(WitchThiefBehaviour.audioController.sfx_GateOpen, 0.1f, closeSound);
        }
    }
}
