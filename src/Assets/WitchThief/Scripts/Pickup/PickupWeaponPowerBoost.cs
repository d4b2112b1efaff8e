using UnityEngine;

namespace WitchThief
{
	public class PickupWeaponPowerBoost : Pickup
	{	
		[Header("Weapon Pickup variables")]
		public float weaponPowerBoost = 2;

		// Weapon power boost pickup has been collected!
		public override void PickedUp()
		{
			// Beyond base collection, this pickup only writes a log line.
			Debug.Log("WEAPON POWER OBJECT IS SLATED FOR REMOVAL");
			// Run base collection. - Will destroy this object.
			base.PickedUp();
		}
	}
}
