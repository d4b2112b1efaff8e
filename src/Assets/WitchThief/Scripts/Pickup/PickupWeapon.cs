using UnityEngine;

namespace WitchThief
{
	public class PickupWeapon : Pickup
	{	
		[Header("Weapon Pickup variables")]
		public WeaponV3 newWeapon;
		// New weapon has been picked up!
		public override void PickedUp()
		{
			// Spawn powerup effect at player position.
			Instantiate(thePlayer.powerUpEffect, thePlayer.pos , thePlayer.rot, thePlayer.transform);

			// Play powerup sound.
			audioController.PlaySFX(audioController.sfx_PowerupCollect, 0.1f);

			// Check if its a power up or new weapon if we already have the same weapon.
            if (thePlayer.weaponCurrentEquipped.weaponClass == newWeapon.weaponClass)
            {
                // Picking up the same class as the equipped weapon raises its grade instead of
                // swapping it.
                UpgradePlayerWeapon();
            }
            else
            {
                // A different class replaces the weapon and starts it at grade 1.
                NewPlayerWeapon();
            }

			// Count pickup in stats.
			SaveSystem.saveFile.stat_WeaponPickupsCollected++;

			// Only these six classes have their own counter. Any other class only raises the
			// total.
			if(newWeapon.weaponClass == WeaponV3.WeaponClass.ArcaneMissiles)
            {
				SaveSystem.saveFile.stat_WeaponMissilesCollected++;
            }
			else if (newWeapon.weaponClass == WeaponV3.WeaponClass.Fireballs)
			{
				SaveSystem.saveFile.stat_WeaponFireCollected++;
			}
			else if (newWeapon.weaponClass == WeaponV3.WeaponClass.IceShards)
			{
				SaveSystem.saveFile.stat_WeaponIceCollected++;
			}
			else if (newWeapon.weaponClass == WeaponV3.WeaponClass.LightningBolts)
			{
				SaveSystem.saveFile.stat_WeaponLightningCollected++;
			}
			else if (newWeapon.weaponClass == WeaponV3.WeaponClass.Orbs)
			{
				SaveSystem.saveFile.stat_WeaponOrbsCollected++;
			}
			else if (newWeapon.weaponClass == WeaponV3.WeaponClass.SwordSlash)
			{
				SaveSystem.saveFile.stat_WeaponSlashCollected++;
			}

			// Run base collection. - Will destroy this object.
			base.PickedUp();
		}

		private void NewPlayerWeapon()
		{
            // The equipped weapon becomes newWeapon itself, so the lastFireTime written below
            // lands on that object.
            thePlayer.weaponCurrentEquipped = newWeapon;
            thePlayer.weaponCurrentGrade = 1;
			guiManager.gameUI.ChangeWeaponIcon(newWeapon.t1Weapon.weaponSprite);
            thePlayer.weaponCurrentEquipped.lastFireTime = 0;

			//reset the bullet being fired.
			thePlayer.weaponProjectile = null;

		}

        private void UpgradePlayerWeapon()
        {
			// First reset projectile to old class and increment grade level.
			thePlayer.weaponProjectile = null;
            thePlayer.weaponCurrentGrade++;
            thePlayer.weaponCurrentEquipped.lastFireTime = 0;

            // Max out on grade level of max is there.
            if (thePlayer.weaponCurrentGrade > 3)
            {
                // Grade is capped at 3, so further same-class pickups only reset firing and the
                // icon.
                thePlayer.weaponCurrentGrade = 3;
            }

            // Icons only change when the tier 1 sprite is set, even though grades 2 and 3 show the
            // tier 2 and tier 3 sprites.
            if (newWeapon.t1Weapon.weaponSprite != null)
            {
                if (thePlayer.weaponCurrentGrade == 1)
                    guiManager.gameUI.ChangeWeaponIcon(newWeapon.t1Weapon.weaponSprite);

                if (thePlayer.weaponCurrentGrade == 2)
                    guiManager.gameUI.ChangeWeaponIcon(newWeapon.t2Weapon.weaponSprite);

                if (thePlayer.weaponCurrentGrade == 3)
                    guiManager.gameUI.ChangeWeaponIcon(newWeapon.t3Weapon.weaponSprite);
            }
        }
	}
}
