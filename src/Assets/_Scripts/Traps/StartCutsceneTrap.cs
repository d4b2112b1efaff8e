/*
 * Starts the cutscene that matches the selected character; a character whose own cutscene slot is
 * empty falls back to the witch's cutscene.
 */
using UnityEngine;
using WitchThief;

public class StartCutsceneTrap : Trap
{
	public Cutscene witchCutscene;
	public Cutscene wizardCutscene;
	public Cutscene swordMaidenCutscene;
	public Cutscene DollmakerCutscene;

	public override void Activate()
	{
		base.Activate();

		// witchCutscene is required: it is the Witch's own scene and the fallback for every other
		// character. For example, selecting SwordMaiden with swordMaidenCutscene empty plays
		// witchCutscene.
		if(WitchThiefBehaviour.currentPlayerSelection == WitchThiefBehaviour.PlayerSelection.Witch)
		{
			witchCutscene.BeginCutscene();
		}
		else if(WitchThiefBehaviour.currentPlayerSelection == WitchThiefBehaviour.PlayerSelection.Wizard)
		{
			if (wizardCutscene == null)
			{
				witchCutscene.BeginCutscene();
			}
			else
			{
				wizardCutscene.BeginCutscene();
			}
		}
		else if (WitchThiefBehaviour.currentPlayerSelection == WitchThiefBehaviour.PlayerSelection.SwordMaiden)
		{
			if (swordMaidenCutscene == null)
			{
				witchCutscene.BeginCutscene();
			}
			else
			{
				swordMaidenCutscene.BeginCutscene();
			}
		}
		else if (WitchThiefBehaviour.currentPlayerSelection == WitchThiefBehaviour.PlayerSelection.DollMaker)
		{
			if (DollmakerCutscene == null)
			{
				witchCutscene.BeginCutscene();
			}
			else
			{
				DollmakerCutscene.BeginCutscene();
			}
		}
		else
		{
			// Reached only for a selection outside the four handled characters; no cutscene
			// starts.
			Debug.Log("Don't know which character you are for the cutscene");
		}
	}
}
