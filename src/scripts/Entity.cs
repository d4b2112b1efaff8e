/*
 * Base damage and death handling for player, weapons and enemies. DealDamage lowers HP and, at
 * zero or below, calls Die. Die credits enemyScore, spawns a score popup and death effect, and
 * starts DieSequence. That coroutine waits out the death animation, runs SpawnObjects for drops
 * and destroys the GameObject. The weapon drop roll uses the static weaponDropBonus, so one
 * entity's roll changes the odds for every later one.
 */
using UnityEngine;
using System.Collections;



namespace WitchThief
{

    public class Entity : WitchThiefBehaviour
    {
        ///<summary>
        ///Base Class for Player, Weapons, and Enemies.  Basic damage control
        ///</summary>


        //Base Stuff
        [Header("Base Entity Variables")]
        [Tooltip("The name of the entity.")]   public string entityName;
        [Tooltip("How much HP it has")] public int HP = 1;

        [Tooltip("How many points does the player get for destroying this entity.")] public int destroyScore;
        [Tooltip("If it shoots, shoot from where?")] public Transform shootPoint;
        [Tooltip("If true, this entity will flash when taking damage.")] public bool hitFlash = false;

        [HideInInspector] public int maxHP;
        [HideInInspector] public Vector3 spawnPos;

        [Tooltip("The length the death anim takes, will pause this long before destroying the game object.")] public float deathAnimTime = 0.5f;
        public GameObject entityDeathFX;
        public Vector3 entityDeathFXOffset = Vector3.up;

        //Drops and pickups
        [Header("Drops and pickups")]
        [Tooltip("The objects to spawn")] public GameObject[] spawnedObjects;
        protected float randomDir;
        [Tooltip("Multiply the number of spawned objects by this")] public int spawnMultiplier = 1;

        //Special Case Weapon Drops
        private int dropWeaponIndex;
        /// <summary>
        /// Threshold for the weapon drop roll in SpawnObjects: a roll in [0, dropRandomWeaponLimit)
        /// minus the shared bonus must be at or below this.
        /// </summary>
        private float dropRandomWeapon = 15f;
        private float dropRandomWeaponLimit = 100f;
        private float dropRandomValue;
        public WeaponDroppable dropPotentialWeapon;
        public ScorePopup scorePopup;
        ScorePopup spawnedScorePopup;

        [HideInInspector] public bool invincible = false;
        /// <summary>
        /// Checked before invincible in DealDamage; while set, hits are ignored entirely, with no
        /// flash or sound.
        /// </summary>
        protected bool spawnInvincibility;

        private float audioDmgPlayTime;
        /// <summary>
        /// Set once Die runs its death path; after that, damage is ignored and no second death
        /// sequence starts.
        /// </summary>
        private bool hasDied = false;

       

        protected virtual void Start()
        {
            maxHP = HP;
           
        }

        //General Damage Dished Out
        public virtual void DealDamage(int damageDealt)
        {
            if (hasDied)
                return;
            //if we have spawn protection, we shpuld avoid anything
            if (spawnInvincibility)
                return;

            // Invincible entities keep their HP, but the HP check, flash and hit sound below still
            // run.
            if (!invincible)
            {
               
                HP -= damageDealt;
            }

            if (HP <= 0)
            {
                Die();
                return;
            }

            if(hitFlash)
            {
                HitFlashRenderer[] flashMates = GetComponentsInChildren<HitFlashRenderer>();
                foreach (HitFlashRenderer fr in flashMates)
                {
                    fr.FlashWhite();
                }

                //Ui Hit Marker
                guiManager.gameUI.FlashHitMarker();
            }

            // Plays the hit sound at most once per 0.25 s of Time.time, however many hits land in
            // that window.
            if (Time.time > audioDmgPlayTime + 0.25f)
            {
                audioDmgPlayTime = Time.time;
                audioController.PlaySFX(audioController.sfx_enemyHit, 0.05f);
            }
            
        }

        //Go To Heaven
        protected virtual void Die()
        {
            // Death proceeds only in the Playing or Dead game states; in any other state hasDied
            // stays false, so a later hit can call Die again.
            if (!hasDied)
            {
                if(currentState == gameState.Playing)
                {
                    if(debugThis)
                        Debug.Log(name + " is dead!");

                    hasDied = true;
                    enemyScore += destroyScore;

                    //Pop Up Textual Representation of Score 
                    spawnedScorePopup = Instantiate(scorePopup, pos, rot) as ScorePopup;
                    spawnedScorePopup.scoreValue = destroyScore;

                    //Spawn The death VFX!
                    if (entityDeathFX != null)
                        Instantiate(entityDeathFX, transform.position +entityDeathFXOffset, transform.rotation);

                    StartCoroutine(DieSequence());
                }
                else if(currentState == gameState.Dead)
                {
                    //The player can't die in this state
                    if (this == thePlayer)
                        return;

                    // Reached only for non-player entities; the player returns above with hasDied
                    // still false.
                    if (debugThis)
                        Debug.Log(name + " is dead!");

                    hasDied = true;
                    enemyScore += destroyScore;

                    //Pop Up Textual Representation of Score 
                    spawnedScorePopup = Instantiate(scorePopup, pos, rot) as ScorePopup;
                    spawnedScorePopup.scoreValue = destroyScore;

                    //Spawn The death VFX!
                    if (entityDeathFX != null)
                        Instantiate(entityDeathFX, transform.position + entityDeathFXOffset, transform.rotation);

                    StartCoroutine(DieSequence());
                }
            }
            
        }

        IEnumerator DieSequence()
        {
            // Drops spawn and the object is destroyed only after deathAnimTime has passed through
            // WaitForGameTime.
            yield return StartCoroutine(WaitForGameTime(deathAnimTime));
            SpawnObjects();

            Destroy(gameObject);
            yield return null;
        }

        //Spawn drops and pickups on death
        protected virtual void SpawnObjects()
        {
            // An empty array also skips the weapon drop roll below, so such an entity never
            // changes the shared bonus.
            if (spawnedObjects.Length <= 0)
                return;


            for(int i =0; i < spawnMultiplier; i++)
            {
                foreach (GameObject go in spawnedObjects)
                {
                    if (go == null)
                        continue;

                    randomDir = Random.Range(0, 360);
                    Instantiate(go, pos, Quaternion.Euler(0, randomDir, 0));
                }
            }

            //Random Weapon Drop
            dropRandomValue = Random.Range(0, dropRandomWeaponLimit);
            // A drop needs a raw roll at or below 15 plus the bonus. With bonus 0 that is about a
            // 15% chance. After a drop the bonus is -25, which needs a raw roll of -10 or less, so
            // no drop is possible. Each miss adds 5, so drops return once the bonus rises above
            // -15.
            dropRandomValue -= WitchThiefBehaviour.weaponDropBonus;

            if (dropRandomValue <= dropRandomWeapon)
            {
                //Reset bonus
                WitchThiefBehaviour.weaponDropBonus = -25;

                //Spawn The Weapon
                randomDir = Random.Range(0, 360);
                // The bonus has already been reset when no weapon is assigned, so the roll still
                // counts as a drop.
                if (dropPotentialWeapon != null)
                {
                    Instantiate(dropPotentialWeapon, pos, Quaternion.Euler(0, randomDir, 0));
                    audioController.PlaySFX(audioController.sfx_PowerupDrop, 0.1f);
                }
            }
            else
            {
                //increase bonus
                WitchThiefBehaviour.weaponDropBonus += 5;

            }
        }
    }
}
