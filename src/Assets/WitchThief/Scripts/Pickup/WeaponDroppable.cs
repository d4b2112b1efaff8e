using UnityEngine;

namespace WitchThief
{
	public class WeaponDroppable : WitchThiefBehaviour
	{
		public DroppableWeapon[] weaponDrops;

		// Loot grabbed.
		private float totalRarity;
		private float chosenRarity;
		private float randomDir;
		private GameObject chosenDrop;
		// temp way to make not dropping the current weapon means you get less power ups.
		private float currentWeaponModifier = -20.0f;

		// Prepare list of items to use.
		private void Start(){
			
			// Weighted drop. The equipped weapon's entry loses 20 rarity, with a floor of 1. This
			// changes the array entry itself.
			foreach (DroppableWeapon item in weaponDrops) {
				// Check if this is the same as the current weapon.
				if(item.weaponPickup.GetComponent<PickupWeapon>() == thePlayer.weaponCurrentEquipped.weaponPickup)
                {
					// Reduce the rarity by an amount to make sure that the player gets less of them if they have the max.
					item.rarity += currentWeaponModifier;
					// Make sure its not negative.
					if(item.rarity <= 0)
                    {
						item.rarity = 1;
                    }
                }
				// total up rarity.
				totalRarity += item.rarity;
			}

			// Choose an option.
			chosenRarity = Random.Range (0, totalRarity);

			// Spawn pickup.
			foreach (DroppableWeapon item in weaponDrops) {
				// Cumulative walk. With rarities 5, 3 and 2, a roll of 6.5 skips the first
				// (leaving 1.5) and picks the second.
				if (chosenRarity < item.rarity) {
					chosenDrop = item.weaponPickup;

					// determine direction to fling it.
					randomDir = Random.Range(0,360);

					// Spawn in.
					Instantiate(chosenDrop, pos, Quaternion.Euler(0, randomDir, 0));

					// Only one item is spawned. A roll equal to the total, or a total of 0, spawns
					// nothing.
					return;
				} else {
					chosenRarity -= item.rarity;
				}
			}
		}


	}
	// Class for the weapon object and how likely it is to be dropped.
	[System.Serializable]
	public class DroppableWeapon {
		public GameObject weaponPickup;
		public float rarity;
	}
}
