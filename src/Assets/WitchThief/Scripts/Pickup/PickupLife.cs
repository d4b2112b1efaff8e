/*
 * Extra-life pickup: collecting it plays the powerup sound, adds lifeIncrease to the shared
 * currentLives with no upper cap, sends a pip toward the life symbol for the new total when a pip
 * sprite is set, then runs base collection, which adds score and destroys the object.
 */
using UnityEngine;

namespace WitchThief
{
	/// <summary>
	/// Only PickedUp is overridden; suction, spawn invincibility and fading come unchanged from
	/// Pickup.
	/// </summary>
	public class PickupLife : Pickup
	{
		[Header("Lives variables")]
		public int lifeIncrease = 1;

		// UI for lives!
		public override void PickedUp()
		{
			// Do sfx
			audioController.PlaySFX(audioController.sfx_PowerupCollect, 0.1f);

			// Increase lives.
			currentLives += lifeIncrease;

			// UI pip for extra life.
			if (pipSprite != null) {
				// The slot follows the total after the increase: 1 to 6 map to their own symbols,
				// and any other total, such as 6 + 1 = 7, goes to the lifeCount display. A null
				// pipSprite skips only the pip; the life is still added.
				if(currentLives == 1)
					guiManager.gameUI.PickupPip (guiManager.gameUI.lifeSym01.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.lifeSym01.GetComponent<RectTransform> ());
				else if(currentLives == 2)
					guiManager.gameUI.PickupPip (guiManager.gameUI.lifeSym02.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.lifeSym02.GetComponent<RectTransform> ());
				else if(currentLives == 3)
					guiManager.gameUI.PickupPip (guiManager.gameUI.lifeSym03.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.lifeSym03.GetComponent<RectTransform> ());
				else if(currentLives == 4)
					guiManager.gameUI.PickupPip (guiManager.gameUI.lifeSym04.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.lifeSym04.GetComponent<RectTransform> ());
				else if(currentLives == 5)
					guiManager.gameUI.PickupPip (guiManager.gameUI.lifeSym05.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.lifeSym05.GetComponent<RectTransform> ());
				else if(currentLives == 6)
					guiManager.gameUI.PickupPip (guiManager.gameUI.lifeSym06.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.lifeSym06.GetComponent<RectTransform> ());
				else 
					guiManager.gameUI.PickupPip (guiManager.gameUI.lifeCount.GetComponent<RectTransform> (), pipSprite, pipTargetColour, pipSize, guiManager.gameUI.lifeCount.GetComponent<RectTransform> ());
			}
			// Run base collection. - Will destroy this object.
			base.PickedUp();
		}
	}
}
