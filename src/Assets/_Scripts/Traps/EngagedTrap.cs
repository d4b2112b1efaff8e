/*
 * Sets the global playerEngaged flag to a fixed value when activated, and can play the battle-end
 * chime when disengaging.
 */
using UnityEngine;

//This changes the engaged state of the player.
public class EngagedTrap : Trap
{
	[Tooltip("If true, the engaged flag will be set to true, if false, the reverse.")]
	public bool setEngage = true;
    public bool playEngageSFX = true;

	public override void Activate()
	{
		base.Activate();
		WitchThief.WitchThiefBehaviour.playerEngaged = setEngage;

        // The chime plays only when setEngage is false; setting engaged to true is silent whatever
        // playEngageSFX holds.
        if (playEngageSFX)
            if (!setEngage)
                WitchThief.WitchThiefBehaviour.audioController.PlaySFX(WitchThief.WitchThiefBehaviour.audioController.sfx_BattleEndChime);
	}
}
