/*
 * Describes a weapon with three tiers. Each tier is a WeaponType giving the projectile prefab,
 * parenting and channel flags, UI sprite and fire interval. The weapon also has a class, a linked
 * pickup, and multipliers for the player's turning and movement while firing. Both classes hold
 * data only, with no methods.
 */
using UnityEngine;

namespace WitchThief
{
    public class WeaponV3 : WitchThiefBehaviour
    {
        [Header("Meta")]
        [Tooltip("The name of the weapon")]
        public string weaponName;

        [Tooltip("Can this weapon be dropped etc;")]
        public bool basicWeapon;

        public enum WeaponClass { MagicShot, ArcaneMissiles, Fireballs, LightningBolts, LaserBeam, IceShards, SwordSlash, Orbs }
        [Tooltip("Which kind of weapon does this belong too")]
        public WeaponClass weaponClass;

        public float lastFireTime;

        public PickupWeapon weaponPickup;

        [Header("TIER ONE")]
        public string t1Name;
        public WeaponType t1Weapon;

        [Header("TIER TWO")]
        public string t2Name;
        public WeaponType t2Weapon;

        [Header("TIER THREE")]
        public string t3Name;
        public WeaponType t3Weapon;

        /// <summary>
        /// A value of 1 leaves the player's speed unchanged; 0.5 halves it while firing.
        /// </summary>
        [Tooltip("How much will the players rotation be multiplied by when firing this weapon")]
        public float weaponRotationSpeedModifier = 1;
        [Tooltip("How much will the players movement be multiplied by when firing this weapon")]
        public float weaponMovementSpeedModifier = 1;
    }

    /// <summary>
    /// Serializable so each tier's settings appear and save as a nested block in the WeaponV3
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class WeaponType
    {
        [Header("Weapon")]
        [Tooltip("The prefab that this weapon spawns to shoot.")]
        public GameObject projectilePrefab;
        [Tooltip("Will this weapon be parented to the player when cast.")]
        public bool parentWeapon;
        [Tooltip("Will this weapon be parented to the player when cast.")]
        public bool channeledWeapon;
        [Tooltip("This is the image displayed on the players UI for this weapon.")]
        public Sprite weaponSprite;
        [Tooltip("How quickly the weapon can fire again. Low numbers mean faster fire.")]
        public float rateOfFire = 0.25f;
    }
}
