/*
 * Pulls enemy bullets toward a point above the caster and holds them there with physics and
 * modifiers off, then fires them back at enemies. DrawBulletsIn pulls stealable, not-yet-converted
 * bullets within collectionRadius and captures those within holdingRadius. After fireStartDelay,
 * FireBullets releases each captured bullet after a short random hold. A released bullet is
 * retargeted to enemies, aimed along the player's shoot point, powered up and has physics
 * restored. SummonExtraBullets spawns extras inside the pull radius for the pull to collect.
 * EndSpell stops the coroutines and flings every remaining unconverted bullet in range outward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    public class Spell_StealBullets : Spell
    {
        [Header("Steal Bullets Variables")]
        public List<Bullet> CollectedBullets = new List<Bullet>();
        private List<Bullet> collectedBulletsTemp = new List<Bullet>();
        [Tooltip("The radius to draw bullets in from.")]
        public float collectionRadius = 20f;
        [Tooltip("How quickly to draw in the bullets")]
        public float collectionSpeed = 5f;
        [Tooltip("The radius to hold bullets around the player")]
        public float holdingRadius = 3f;
        [Tooltip("The multiplier to the bullets damage")]
        public int damageMultiplier = 10;
        [Tooltip("Boost to the speed of the bullet.")]
        public float bulletSpeedMultipier = 3;
        [Tooltip("The delay in seconds until the spell starts firing.")]
        public float fireStartDelay = 1f;

        [Tooltip("This will offset the starting position of this object")]
        public Vector3 spawnOffset = new Vector3(0, 1, 0);

        IEnumerator drawInRoutine;
        IEnumerator fireRoutine;

        [Tooltip("Extra bullets to add to the volume of the spell")]
        public GameObject extraBullet;
        [Tooltip("How frequently to spawn an extra bullet")]
        public float extraBulletFrequency = 0.25f;
        float extraBulletDuration = 1.5f;
        private float EBT;
        float t;
        IEnumerator summonRoutine;

        float bulletDistance;
        float fireRate = 0.1f;
        float fTimer;
        /// <summary>
        /// Counts every capture, including bullets scheduled to die, and is only reported in the
        /// debug log.
        /// </summary>
        public int collectedBulletCount;
        protected override void StartSpell()
        {
            base.StartSpell();
            // The offset position becomes the centre for pulling, holding, spawning extras and
            // expelling.
            pos += spawnOffset;
            drawInRoutine = DrawBulletsIn();
            fireRoutine = FireBullets();
            summonRoutine = SummonExtraBullets();
            StartCoroutine(drawInRoutine);
            StartCoroutine(fireRoutine);
            StartCoroutine(summonRoutine);
        }

        protected override void EndSpell()
        {
            base.EndSpell();
            StopCoroutine(drawInRoutine);
            StopCoroutine(fireRoutine);
            StopCoroutine(summonRoutine);

            ExpelBullets();
        }

        IEnumerator DrawBulletsIn()
        {
            while (spellActive)
            {
                foreach (Bullet b in Bullet.allBullets)
                {
                    if (b == null)
                        continue;
                    if (!b.stealable)
                        continue;
                    // Released bullets carry one of these two tags, so they are never pulled or
                    // captured again.
                    if (b.selectedTags == Bullet.TargetTags.OnlyEnemy || b.selectedTags == Bullet.TargetTags.EnemyAndProps)
                        continue;
                    bulletDistance = Vector3.Distance(b.pos, pos);
                    if (bulletDistance <= holdingRadius)
                    {
                        if (!CollectedBullets.Contains(b))
                        {
                            collectedBulletCount++;
                            // From the 150th held bullet on, new captures are still added but are
                            // scheduled to die.
                            if (CollectedBullets.Count >= 150)
                                b.ScheduleDeath();
                            CollectedBullets.Add(b);
                            b.collectionTimer = 0f;

                            AlterBulletModifiers(b, false);
                            AlterBulletPhysics(b, false);
                        }
                    }
                    else if (bulletDistance <= collectionRadius)
                    {
                        AlterBulletModifiers(b, false);
                        AlterBulletPhysics(b, false);
                        b.pos = Vector3.Lerp(b.pos, pos, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * collectionSpeed);
                    }
                }
                yield return null;
            }
            yield return null;
        }

        IEnumerator FireBullets()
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

                        // The threshold is redrawn between 0.1 and 0.5 on every check, so most
                        // releases happen early in that window.
                        if (b.collectionTimer >= Random.Range(fireRate, fireRate * 5))
                        {
                            ConvertBullet(b);
                            // The aim is copied from the player's shoot point rather than pointed
                            // at an enemy.
                            b.rot = WitchThiefBehaviour.thePlayer.shootPoint.rotation;
                            AlterBulletModifiers(b, true);
                            ApplyBulletMultipliers(b);
                            AlterBulletPhysics(b, true);
                            collectedBulletsTemp.Add(b);
                        }
                        else
                        {
                            // The hold time starts at 0 on capture and grows only while the bullet
                            // is still held.
                            b.collectionTimer += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                        }

                    }
                    foreach (Bullet b in collectedBulletsTemp)
                    {
                        CollectedBullets.Remove(b);
                    }
                    collectedBulletsTemp.Clear();
                }
                yield return null;
            }
            yield return null;
        }

        IEnumerator SummonExtraBullets()
        {
            while (spellActive)
            {
                // EBT never resets, so extras spawn for about 1.5 seconds of game time per
                // component (see RuptureMagic's identical loop).
                while (EBT <= extraBulletDuration)
                {
                    if (!spellActive) break;
                    EBT += t += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;

                    t = 0f;
                    while (t <= extraBulletFrequency)
                    {
                        t += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                        yield return null;
                    }

                    Vector3 spawnpoint = Random.insideUnitSphere * collectionRadius;
                    spawnpoint += pos;
                    // Extras spawn at the centre's exact height inside collectionRadius, so the
                    // pull collects them.
                    spawnpoint.y = pos.y;

                    GameObject newBullet = Instantiate(extraBullet, spawnpoint, Quaternion.identity);
                    newBullet.transform.forward = Flatten(pos - newBullet.transform.position);
                    yield return null;
                }
                yield return null;
            }
            yield return null;
        }
        /// <summary>
        /// Works from Bullet.allBullets rather than CollectedBullets, so bullets still in transit
        /// are also flung out. Each one is pointed away from the centre.
        /// </summary>
        void ExpelBullets()
        {
            foreach (Bullet b in Bullet.allBullets)
            {
                if (b == null)
                    continue;
                if (!b.stealable)
                    continue;
                if (b.selectedTags == Bullet.TargetTags.OnlyEnemy || b.selectedTags == Bullet.TargetTags.EnemyAndProps)
                    continue;
                bulletDistance = Vector3.Distance(b.pos, pos);
                if (bulletDistance <= collectionRadius)
                {
                    b.transform.forward = Flatten(b.pos - pos);
                    ConvertBullet(b);
                    AlterBulletModifiers(b, true);
                    ApplyBulletMultipliers(b);
                    AlterBulletPhysics(b, true);
                }
            }
            if (debugThis)
                Debug.Log("Total bullets grabbed " + collectedBulletCount);
        }

        /// <summary>
        /// OnlyPlayer becomes OnlyEnemy. Any other tag that passed the filters becomes
        /// EnemyAndProps.
        /// </summary>
        void ConvertBullet(Bullet b)
        {
            if (b.selectedTags == Bullet.TargetTags.OnlyPlayer)
            {
                b.selectedTags = Bullet.TargetTags.OnlyEnemy;
            }
            else
            {
                b.selectedTags = Bullet.TargetTags.EnemyAndProps;
            }
        }

        void AlterBulletModifiers(Bullet b, bool enabledState)
        {
            BulletModifier[] mods = b.GetComponents<BulletModifier>();
            foreach (BulletModifier mod in mods)
            {
                mod.enabled = enabledState;
            }
        }

        /// <summary>
        /// Multipliers are applied once per release because converted bullets are filtered out
        /// afterwards. For example, a damage of 2 × 10 gives 20, and a BM_MoveOverTime speed is
        /// tripled.
        /// </summary>
        void ApplyBulletMultipliers(Bullet b)
        {
            if (b.GetComponent<BM_MoveOverTime>())
            {
                b.GetComponent<BM_MoveOverTime>().speed *= bulletSpeedMultipier;
            }
            b.damageDealt *= damageMultiplier;
        }

        /// <summary>
        /// Needs both a Collider and a Rigidbody on the bullet, and on its grazeZone when there is
        /// one.
        /// </summary>
        void AlterBulletPhysics(Bullet b, bool enabledState)
        {
            b.GetComponent<Collider>().enabled = enabledState;
            b.GetComponent<Rigidbody>().detectCollisions = enabledState;
            if (b.grazeZone != null)
            {
                b.grazeZone.GetComponent<Collider>().enabled = enabledState;
                b.grazeZone.GetComponent<Rigidbody>().detectCollisions = enabledState;
            }
        }
    }
}
