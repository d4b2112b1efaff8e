/*
 * Fires a limited number of storm bullets at random enemies once a start delay has passed.
 * StartSpell starts the ArcaneStorm coroutine and EndSpell stops that same stored instance. The
 * coroutine waits fireStartDelay in game time and then sets the missile budget once. After that it
 * spawns at most one bullet every fireRate seconds until the budget runs out or spellActive turns
 * false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    public class Spell_ArcaneStorm : Spell
    {
        [Header("Arcane Storm  Variables")]
        [Tooltip("This is the bullet spawned in the storm")]
        public GameObject stormBullet;
        /// <summary>
        /// Holds the most recently spawned bullet and is overwritten on every shot.
        /// </summary>
        GameObject tempStormBullet;
        [Tooltip("The multiplier to the bullets damage")]
        public int damageMultiplier = 10;
        [Tooltip("How many missiles should be fired for each enemy")]
        public int missilePerEnemy = 12;
        [Tooltip("How many missiles should be fired for each enemy")]
        public int missilePerBoss = 24;
        /// <summary>
        /// Set once per cast. With the defaults, 3 enemies give 6 + 3 × 12 = 42, and a boss adds 24
        /// for a total of 66.
        /// </summary>
        int missileTotal;
        [Tooltip("How often to spawn a bullet.")]
        public float fireRate = 0.1f;
        float fireTimer;
        [Tooltip("The delay in seconds until the spell starts firing.")]
        public float fireStartDelay = 1f;
        IEnumerator arcaneStormRoutine;
        protected override void StartSpell()
        {
            base.StartSpell();
            arcaneStormRoutine = ArcaneStorm();
            StartCoroutine(arcaneStormRoutine);
        }
        protected override void EndSpell()
        {
            base.EndSpell();
            StopCoroutine(arcaneStormRoutine);
        }
        IEnumerator ArcaneStorm()
        {
            yield return StartCoroutine(WaitForGameTime(fireStartDelay));

            // The budget is counted after the delay, from the enemies alive at that moment;
            // enemies that appear later do not add to it.
            missileTotal = 6;
            foreach (Enemy e in Enemy.allEnemies)
            {
                missileTotal += missilePerEnemy;
            }
            if (WitchThiefBehaviour.currentBoss != null)
                missileTotal += missilePerBoss;

            while (spellActive)
            {
                if (fireTimer <= 0)
                {
                    if (missileTotal > 0)
                    {
                        tempStormBullet = Instantiate(stormBullet,transform.position + Vector3.up, Quaternion.identity);
                        // A random living enemy is picked for each shot, so one enemy can be hit
                        // repeatedly; with no enemies the bullet goes along fwd.
                        Vector3 direction = Enemy.allEnemies.Count > 0 ? Flatten(Enemy.allEnemies[Random.Range(0, Enemy.allEnemies.Count)].transform.position - pos) : fwd;
                        tempStormBullet.transform.forward = direction;
                        // This adds damageMultiplier to the spawned bullet's damageDealt; it does
                        // not multiply it.
                        tempStormBullet.GetComponent<Bullet>().damageDealt += damageMultiplier;
                    }

                    // The count still drops once the budget is spent and goes negative, but
                    // nothing more is spawned; the loop keeps idling until spellActive is false.
                    missileTotal--;
                    fireTimer = fireRate;
                }
                else
                {
                    // The timer is scaled by gameTimeScalar, so slowed game time also slows the
                    // rate of fire.
                    fireTimer -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                }

                yield return null;
            }
            yield return null;
        }
    }
}
