/*
 * Fires the configured bullets from a given transform, gated by a warm-up and a fire rate. Calls
 * to TryFire drive it. The first call on a Cold weapon starts the WarmUp coroutine and moves to
 * Warming. Later calls do nothing until WarmUp sets Hot after warmUpTime seconds. From then on,
 * each call fires once more than rateOfFire seconds have passed since the previous shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    public class Weapon : WitchThiefBehaviour
    {
        [Tooltip("The flavour name of the weapon")]
        public string weaponName;

        [Tooltip("Light Weapons: Time after letting go that effects have to close. Heavy Weapons: The length of time the player cannot move. ")]
        public float coolDownTime;
        private float t;

        private float lastFireTime;

        /// <summary>
        /// TryFire acts only in Cold, where it starts the warm-up, and in Hot, where it fires;
        /// calls in any other state do nothing.
        /// </summary>
        private enum weaponState {Cold, Warming, Hot, Cooling}
        private weaponState currentWeaponState;

        [Tooltip("How quickly to spawn bullets")]
        public float rateOfFire = 0.5f;

        [Tooltip("Time before firing actually begins")]
        public float warmUpTime;
        [Tooltip("The effect for summoning the attack, akin to a muzzle flash")]
        public GameObject summonEffect;

        [Tooltip("The bullets to create when summoning")]
        public Bullet[] bullets;

        public void TryFire(Transform weaponPoint)
        {
            if (debugThis)
            {
                Debug.Log("Weapon Attempting to fire");
            }

            if(currentWeaponState == weaponState.Hot)
            {
                // The comparison is strict. lastFireTime starts at 0, so the first Hot call fires
                // as soon as Time.time exceeds rateOfFire.
                if(Time.time - lastFireTime > rateOfFire)
                {
                    Fire(weaponPoint);
                }

            }
            else if(currentWeaponState == weaponState.Cold)
            {
                StartCoroutine(WarmUp());
                currentWeaponState = weaponState.Warming;
            }
        }

        private void Fire(Transform weaponPoint)
        {
            if (debugThis)
            {
                Debug.Log("FIRE BULLET!");
            }

            lastFireTime = Time.time;

            // Every bullet in the array spawns on each shot, at the same position and rotation. An
            // empty array still records the shot time but spawns nothing.
            foreach (var item in bullets)
            {
                Instantiate(item, weaponPoint.position, weaponPoint.rotation);
            }
        }

        float warmStartTime;
        float coldStartTime;

        /// <summary>
        /// Polls Time.time each frame, so the warm-up follows Unity time and not gameTimeScalar.
        /// </summary>
        IEnumerator WarmUp()
        {
            warmStartTime = Time.time;
            while (Time.time - warmStartTime < warmUpTime)
            {
                yield return null;
            }
            currentWeaponState = weaponState.Hot;
            yield return null;
        }

        IEnumerator CoolDown()
        {
            coldStartTime = Time.time;
            while (Time.time - coldStartTime < coolDownTime)
            {
                yield return null;
            }
            currentWeaponState = weaponState.Cold;
            yield return null;
        }
    }
}
