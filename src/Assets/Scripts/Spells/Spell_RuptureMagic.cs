/*
 * Captures every stealable bullet in the scene that does not already target enemies, regardless of
 * distance. FreezeBullets switches off each captured bullet's modifiers, marks it invincible and
 * retargets it to enemies. ExplodeBullets pops one bullet at a time into an explosion effect.
 * CreateRandomBullets adds extra bullets around the caster for a short while. EndSpell stops all
 * three coroutines and destroys whatever is still held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    public class Spell_RuptureMagic : Spell
    {
        [Header("Rupture Magic Variables")]
        public List<Bullet> CollectedBullets = new List<Bullet>();
        /// <summary>
        /// Holds popped bullets so they can be removed after the foreach, since a List cannot be
        /// changed while it is enumerated.
        /// </summary>
        private List<Bullet> collectedBulletsTemp = new List<Bullet>();

        [Tooltip("The multiplier to the bullets damage")]
        public int damageMultiplier = 10;
        [Tooltip("The delay in seconds until the spell starts firing.")]
        public float fireStartDelay = 1f;
        [Tooltip("How long it takes for the next bullet to pop")]
        public float bulletPopLimit = 0.5f;

        private float bulletPopTimer;
        public GameObject bulletExplosion;
        IEnumerator freezeRoutine;
        IEnumerator explodeRoutine;

        [Tooltip("Extra bullets to add to the volume of the spell")]
        public GameObject extraBullet;
        [Tooltip("How frequently to spawn an extra bullet")]
        public float extraBulletFrequency = 0.25f;
        [Tooltip("How large a range to spawn extras in")]
        public float extraBulletRadius = 15f;
        float extraBulletDuration = 1.5f;
        private float EBT;
        float t;
        IEnumerator summounRandomRoutine;

        protected override void StartSpell()
        {
            base.StartSpell();
            freezeRoutine = FreezeBullets();
            explodeRoutine = ExplodeBullets();
            summounRandomRoutine = CreateRandomBullets();
            StartCoroutine(freezeRoutine);
            StartCoroutine(explodeRoutine);
            StartCoroutine(summounRandomRoutine);
        }


        protected override void EndSpell()
        {
            base.EndSpell();
            StopCoroutine(freezeRoutine);
            StopCoroutine(explodeRoutine);
            StopCoroutine(summounRandomRoutine);
            ClearBullets();
        }

        IEnumerator FreezeBullets()
        {
            while (spellActive)
            {
                foreach (Bullet b in Bullet.allBullets)
                {
                    if (b == null)
                        continue;
                    if (!b.stealable)
                        continue;
                    if (b.selectedTags == Bullet.TargetTags.OnlyEnemy || b.selectedTags == Bullet.TargetTags.EnemyAndProps)
                        continue;

                    // Retagging to EnemyAndProps also makes the filter above skip this bullet on
                    // later frames.
                    if (!CollectedBullets.Contains(b))
                    {
                        b.collectionTimer = 0f;
                        CollectedBullets.Add(b);
                        FreezeBulletModifiers(b);
                        b.invincible = true;
                        b.selectedTags = Bullet.TargetTags.EnemyAndProps;
                    }

                }
                yield return null;
            }
            yield return null;
        }

        IEnumerator ExplodeBullets()
        {
            // This delay uses Unity's scaled time, not gameTimeScalar.
            yield return new WaitForSeconds(fireStartDelay);
            while (spellActive)
            {
                if (CollectedBullets.Count > 0)
                {
                    foreach (Bullet b in CollectedBullets)
                    {
                        if (b == null)
                            continue;

                        // The pop timer is shared across the whole pass and reset on a pop, so at
                        // most one bullet pops per frame. With a limit of 0.5, that is about two
                        // per game second.
                        if (bulletPopTimer >= bulletPopLimit)
                        {
                            bulletPopTimer = 0f;
                            Explode(b);
                            collectedBulletsTemp.Add(b);
                        }
                    }
                    foreach (Bullet b in collectedBulletsTemp)
                    {
                        CollectedBullets.Remove(b);
                    }
                    collectedBulletsTemp.Clear();
                }
                // The timer keeps growing while nothing is held, so the first bullet captured
                // after a quiet spell pops at once.
                bulletPopTimer += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;

                yield return null;
            }
            yield return null;
        }

        IEnumerator CreateRandomBullets()
        {
            while (spellActive)
            {
                // EBT is only ever increased, so once it passes extraBulletDuration this component
                // spawns no more extras and the outer loop just idles frame by frame.
                while (EBT <= extraBulletDuration)
                {
                    if (!spellActive) break;
                    // The chained assignment adds dt to t first and then adds the new t to EBT.
                    // Since t still holds the previous wait, EBT grows by about 0.27 per spawn. At
                    // 60 fps with a scalar of 1, that gives about seven spawns before EBT exceeds
                    // 1.5.
                    EBT += t += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;

                    t = 0f;
                    while (t <= extraBulletFrequency)
                    {
                        t += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                        yield return null;
                    }

                    // The spawn point is a random point in a sphere of extraBulletRadius, with its
                    // height then replaced by the caster's height plus 1.
                    Vector3 spawnpoint = Random.insideUnitSphere * extraBulletRadius;
                    spawnpoint += pos;
                    spawnpoint.y = pos.y + 1f;

                    GameObject newBullet = Instantiate(extraBullet, spawnpoint, Quaternion.identity);
                    // Each extra faces horizontally toward the caster.
                    newBullet.transform.forward = Flatten(pos - newBullet.transform.position);
                    yield return null;
                }
                yield return null;
            }
            yield return null;
        }

        void FreezeBulletModifiers(Bullet b)
        {
            BulletModifier[] mods = b.GetComponents<BulletModifier>();
            foreach (BulletModifier mod in mods)
            {
                mod.enabled = false;
            }
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so b.pos and b.rot are still readable for
        /// the explosion.
        /// </summary>
        void Explode(Bullet b)
        {
            if (b != null)
            {
                Destroy(b.gameObject);
            }
            Instantiate(bulletExplosion, b.pos, b.rot);
        }

        /// <summary>
        /// Destroys bullets that were captured but not yet popped.
        /// </summary>
        void ClearBullets()
        {
            Debug.Log("Clearing all bullets");
            foreach (Bullet b in CollectedBullets)
            {
                if (b != null)
                {
                    Destroy(b.gameObject);
                }
            }
            foreach (Bullet b in collectedBulletsTemp)
            {
                if (b != null)
                {
                    Destroy(b.gameObject);
                }
            }
        }
    }
}
