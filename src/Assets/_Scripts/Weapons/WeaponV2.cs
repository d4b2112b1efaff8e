/*
 * Holds weapon data and has no methods of its own: a projectile prefab, the time of its last shot
 * (hidden from the inspector) and RoF, the minimum seconds between shots.
 */
using UnityEngine;

namespace WitchThief
{
    public class WeaponV2 : WitchThiefBehaviour
    {
        [Tooltip("The prefab to be spawned by the weapon.")]
        public GameObject projectilePrefab;
        [HideInInspector]
        public float timeOfLastFire;
        [Tooltip("How much time must pass before it may fire again. Lower numbers mean faster shooting.")]
        public float RoF = 1;
    }
}
