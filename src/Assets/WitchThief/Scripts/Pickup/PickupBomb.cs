/*
 * Bomb pickup: collecting it plays the powerup sound, adds bombIncrease only while bombCount is
 * under maxBombCount, flies a pip to the bomb symbol matching the new count, then runs base
 * collection, which scores and destroys it.
 */
using UnityEngine;

namespace WitchThief
{
	public class PickupBomb : Pickup
	{	
		[Header("Bomb Variables")]
		public int bombIncrease = 1;

		// UI for lives?
		public override void PickedUp()
		{
			// Do sfx
			audioController.PlaySFX(audioController.sfx_PowerupCollect, 0.1f);

			// Increase lives.
			if (thePlayer.bombCount < thePlayer.maxBombCount){
				// With increase 1 and max 3, a count of 2 becomes 3; at 3 nothing is added, yet
				// the third pip still shows.
				thePlayer.bombCount += bombIncrease;
			}

			// UI pip for extra pickup.
			if (thePlayer.bombCount == 1)
				guiManager.gameUI.PickupPip (guiManager.gameUI.bombSym01.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.bombSym01.GetComponent<RectTransform> ());
			else if (thePlayer.bombCount == 2)
				guiManager.gameUI.PickupPip (guiManager.gameUI.bombSym02.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.bombSym02.GetComponent<RectTransform> ());
			else if (thePlayer.bombCount == 3)
				guiManager.gameUI.PickupPip (guiManager.gameUI.bombSym03.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.bombSym03.GetComponent<RectTransform> ());
			
			// Run base collection. - Will destroy this object.
			base.PickedUp();
		}
	}
}
