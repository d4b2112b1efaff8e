using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace WitchThief
{
    // This is the primary system to make Apprentice spawn/move in a relative way about the player(s).
    // It is responsible for setting up a potential movement grid and resuming movement after combat/sublevels/dialogue.

    public class PlayerMinion : Entity
    {
        private enum MinionState
        {
            Inactive,
            Chasing,
            Wandering,
        }

        MinionState currentMinionState = MinionState.Inactive;
        Transform ownerTransform; // where are we located relative to THE PLAYER(S)?

        [Tooltip("How quickly the entity will move to catch up to the player.")]
        public float chaseSpeed = 15.0f;
        [Tooltip("How quickly the entity will move when idly moving about the player.")]
        public float wanderSpeed = 5.0f;
        private float finalSpeed;

        // Turning speed works under the assumption that whatever rotation speed the power has is the max possible speed the entity can rotate.
        public float turnSpeed = 5.0f;
        private float weaponTurnSpeed = 1.0f;

        [Tooltip("How much time should be spent not moving before seeking a new place to go")]
        public float waitDelay = 1.0f;
        private float waitTimer;

        [Tooltip("How far from the owner can we get before moving to catch up.")]
        public float ownerRadius;
        private float minRadius = 1.0f;

        public Transform weaponPoint; // the origin point where bullets are created from.

        [Tooltip("How often should the entity fire its weapons")]
        public float fireRate = 0.1f;
        float lastFireTime;
        float lastRof;
        [HideInInspector]
        public GameObject weaponProjectile;

        float beamBurstDuration = 0.85f;
        float beamBurstTimer;

        [Tooltip("The particle system for muzzle flashes")]
        public GameObject muzzleFlash;
        [Tooltip("The particle system for muzzle flashes")]
        public GameObject muzzleFlash1;
        [Tooltip("The particle system for muzzle flashes")]
        public GameObject muzzleFlash2;

        public AnimationCurve muzzleScale;
        public Gradient muzzleColour;
        private IEnumerator muzzleFlashRoutine;
        private IEnumerator muzzleFlashRoutine1;
        private IEnumerator muzzleFlashRoutine2;

        public List<Enemy> PotentialEnemies = new List<Enemy>();
        public LayerMask validEnemies;
        public Enemy targetEnemy;
        public float scanRange;

        public Boss targetBoss;

        Vector3 facingDirection;
        Vector3 targetWorldPosition;
        Vector3 targetRelativePosition;
        Vector3 tempPosition;

        Vector3 ownerPositionDelta;
        Vector3 ownerLastPosition;

        float distanceToOwner;
        float distanceToWaypoint;

        protected override void Start()
        {
            // Init start data. This will never change after first spawn.
            base.Start();
            ownerTransform = thePlayer.transform;
            CreateNewWaypoint();
            // Spawns directly on the first waypoint instead of travelling there from the placed
            // position.
            transform.position = targetRelativePosition;
            // Baseline for AdjustWaypoint. Without it the first frame would measure the owner's
            // movement from the origin.
            ownerLastPosition = ownerTransform.position;

            // Init runtime data. This gets updated constantly.
            distanceToOwner = Vector3.Distance(transform.position, ownerTransform.position);
            distanceToWaypoint = Vector3.Distance(transform.position, targetRelativePosition);

            // Disable the muzzle flashes
            muzzleFlash.SetActive(false);
            // All three flash objects must be assigned, or Start throws here.
            muzzleFlash1.SetActive(false);
            muzzleFlash2.SetActive(false);
        }

        void Update()
        {
            // Update distances to detect catch up states
            distanceToOwner = Vector3.Distance(transform.position, ownerTransform.position);
            distanceToWaypoint = Vector3.Distance(transform.position, targetRelativePosition);

            // Adjust our destination if the player ever moves beyond it before we reach it.
            AdjustWaypoint();

            // Determine if we are inside or "outside" the override state player data churn
            if (currentState == gameState.Playing)
            {
                // The minion chases when farther than ownerRadius from the owner and wanders when
                // within it. Both states share the same waypoint logic.
                if (distanceToOwner > ownerRadius)
                {
                    // Are we too far away from player? We need to chase to keep distance.
                    currentMinionState = MinionState.Chasing;
                }
                else
                {
                    // Not too far away, wander about the player and try to stay within range.
                    currentMinionState = MinionState.Wandering;
                }
            }
            else
            {
                // We should stop no matter what if inside of a sublevel or the game is paused
                currentMinionState = MinionState.Inactive;
            }

            // Check current state to update the apprentice movement
            if (currentMinionState == MinionState.Chasing)
            {
                // The player is moving quickly, catch up!
                ChaseUpdate();
            }
            // The states are exclusive, so at most one update runs. When Inactive, neither runs,
            // but firing and rotation below still do.
            if (currentMinionState == MinionState.Wandering)
            {
                // The player is fighting in place, wander about them.
                WanderUpdate();
            }

            // Rotation and Firing
            FireUpdate();
            RotateUpdate();
        }

        void ChaseUpdate()
        {
            // finalSpeed eases toward the target speed and carries over between Chasing and
            // Wandering, so switching state does not jump the speed. At 60 fps with a scalar of 1,
            // it closes about 1.7% of the gap per frame.
            finalSpeed = Mathf.Lerp(finalSpeed, chaseSpeed, Time.deltaTime * gameTimeScalar);
            // Within 0.5 units counts as arrived. The minion then waits waitDelay seconds of
            // game-scaled time before picking a new waypoint.
            if (distanceToWaypoint >= 0.5f)
            {
                MoveTowardsWaypoint(finalSpeed);
            }
            else
            {
                if (waitTimer >= waitDelay)
                {
                    // Too close to target, generate a new one.
                    CreateNewWaypoint();
                    waitTimer = 0;
                }
                else
                {
                    waitTimer += Time.deltaTime * gameTimeScalar;
                }
            }
        }

        /// <summary>
        /// Identical to ChaseUpdate except for the target speed.
        /// </summary>
        void WanderUpdate()
        {
            finalSpeed = Mathf.Lerp(finalSpeed, wanderSpeed, Time.deltaTime * gameTimeScalar);
            if (distanceToWaypoint >= 0.5f)
            {
                MoveTowardsWaypoint(finalSpeed);
            }
            else
            {
                if (waitTimer >= waitDelay)
                {
                    // Too close to target, generate a new one.
                    CreateNewWaypoint();
                    waitTimer = 0;
                }
                else
                {
                    waitTimer += Time.deltaTime * gameTimeScalar;
                }
            }
        }

        void RotateUpdate()
        {
            // Face the boss if there is one, otherwise the waypoint when no enemy is targeted, otherwise the enemy.
            if (targetBoss != null)
            {
                // Facing priority is the boss, then the waypoint when there is no enemy, then the
                // enemy.
                facingDirection = Flatten(targetBoss.pos - transform.position);
            }
            else if (targetEnemy == null)
            {
                facingDirection = Flatten(targetRelativePosition - transform.position);
            }
            else
            {
                facingDirection = Flatten(targetEnemy.pos - transform.position);
            }

            // Make us look in the direction of the enemy/waypoint, slowly rotating.
            fwd = Vector3.Lerp(fwd, facingDirection, Time.deltaTime * gameTimeScalar * turnSpeed * weaponTurnSpeed);
        }

        /// <summary>
        /// Acts only while thePlayer.attacking is set. A scan and a shot never happen in the same
        /// frame: the first frame finds a target, and a later frame fires at it.
        /// </summary>
        void FireUpdate()
        {
            // Player needs to shoot in order for us to attack.
            if (thePlayer.attacking)
            {
                // if the player is currently fighting a boss
                if (currentBoss != null)
                {
                    targetBoss = currentBoss;
                    // then attempt to fire!
                    AttemptFire();
                }
                else
                {
                    // clear our boss target
                    targetBoss = null;

                    // if target still isnt dead...
                    if (targetEnemy != null)
                    {
                        // then attempt to fire!
                        AttemptFire();
                    }
                    else
                    {
                        // otherwise, look for more targets if engaged.
                        if (playerEngaged)
                        {
                            ScanForEnemies();
                        }
                    }
                }
            }
        }

        void AttemptFire()
        {
            // The cooldown is the weapon's rateOfFire plus this minion's fireRate. For example,
            // 0.2 + 0.1 allows at most one shot every 0.3 s. Any grade other than 2 or 3 uses the
            // tier-1 weapon.
            if (thePlayer.weaponCurrentGrade == 3)
            {
                // player is 3rd class
                if (Time.time >= lastFireTime + thePlayer.weaponCurrentEquipped.t3Weapon.rateOfFire + fireRate)
                {
                    FireWeapon(thePlayer.weaponCurrentEquipped.t3Weapon);
                }
            }
            else if (thePlayer.weaponCurrentGrade == 2)
            {
                // player is 2nd class
                if (Time.time >= lastFireTime + thePlayer.weaponCurrentEquipped.t2Weapon.rateOfFire + fireRate)
                {
                    FireWeapon(thePlayer.weaponCurrentEquipped.t2Weapon);
                }
            }
            else
            {
                // player is 1st class
                if (Time.time >= lastFireTime + thePlayer.weaponCurrentEquipped.t1Weapon.rateOfFire + fireRate)
                {
                    FireWeapon(thePlayer.weaponCurrentEquipped.t1Weapon);
                }
            }
        }

        void FireWeapon(WeaponType weapon)
        {
            // update RoF
            lastRof = weapon.rateOfFire;
            lastFireTime = Time.time;
            // Rotation slows or speeds with the equipped weapon; see RotateUpdate.
            weaponTurnSpeed = thePlayer.weaponCurrentEquipped.weaponRotationSpeedModifier;

            // is this weapon a channeled beam?
            if (weapon.channeledWeapon == true)
            {
                // it is....
                if (weaponProjectile == null)
                {
                    // projectile doesnt exist, so make it!
                    MuzzleFlash(1);
                    // A beam is parented to the minion so it moves and turns with it. Later shots
                    // refresh this same object instead of spawning another.
                    weaponProjectile = Instantiate(weapon.projectilePrefab, weaponPoint.position, weaponPoint.rotation);
                    weaponProjectile.transform.parent = transform;
                }
                else
                {
                    // projectile already exists, so update it!
                    if (weaponProjectile == null)
                    {
                        return;
                    }

                    // If the object no longer carries a Bullet_Beam, the reference is dropped so
                    // the next shot creates a fresh beam.
                    if (weaponProjectile.GetComponentInChildren<Bullet_Beam>() == null)
                    {
                        weaponProjectile = null;
                        return;
                    }

                    Bullet_Beam updater = weaponProjectile.GetComponentInChildren<Bullet_Beam>();
                    updater.hitList.Clear();

                    // Every refire caps currentLifePhase at 0.5.
                    if (updater.currentLifePhase > 0.5f)
                    {
                        updater.currentLifePhase = 0.5f;
                    }

                    MuzzleFlash(1);

                    // make it hit a bunch of times every update
                    updater.CheckCollision();
                    // Clearing hitList between checks lets the same targets register again. Five
                    // checks per shot allow up to five hits on each target.
                    updater.hitList.Clear();
                    updater.CheckCollision();
                    updater.hitList.Clear();
                    updater.CheckCollision();
                    updater.hitList.Clear();
                    updater.CheckCollision();
                    updater.hitList.Clear();
                    updater.CheckCollision();

                    // The burst timer advances only on shots, not on every frame. For example,
                    // with 16 ms frames, it takes about 53 refires to reach 0.85.
                    beamBurstTimer += Time.deltaTime * gameTimeScalar;

                    if (beamBurstTimer >= beamBurstDuration)
                    {
                        beamBurstTimer = 0;
                        // After the burst the beam is destroyed, and the next shot builds a new
                        // one with a fresh muzzle flash.
                        Destroy(weaponProjectile.gameObject);
                        weaponProjectile = null;
                    }
                }
            }
            else
            {
                // its not channeled....
                weaponProjectile = Instantiate(weapon.projectilePrefab, weaponPoint.position, weaponPoint.rotation);
                // Not parented, so the projectile travels on its own. weaponProjectile holds only
                // the latest shot.
                MuzzleFlash(1);
            }

            // the player is focused, make the projectile look where we want.
            if (thePlayer.focused && weaponProjectile != null)
            {
                // GetComponentsInChildren includes the root transform, so the root and every child
                // are aimed along fwd.
                Transform[] subProjectiles = weaponProjectile.GetComponentsInChildren<Transform>();
                foreach (Transform t in subProjectiles)
                {
                    t.forward = fwd;
                }
            }
        }

        void ScanForEnemies()
        {
            // The list is rebuilt on every scan. The target is chosen at random, not by distance.
            PotentialEnemies.Clear();

            // Find all enemies in range
            Collider[] hitInRange = Physics.OverlapSphere(transform.position, scanRange, validEnemies);

            foreach (Collider c in hitInRange)
            {
                // Collect every enemy in range
                if (c.GetComponent<Enemy>() != null)
                {
                    PotentialEnemies.Add(c.GetComponent<Enemy>());
                }
            }

            if (PotentialEnemies.Count > 0)
            {
                targetEnemy = PotentialEnemies[Random.Range(0, PotentialEnemies.Count)];
            }
        }

        void MoveTowardsWaypoint(float speedModifier)
        {
            // The lerp covers a fraction of the remaining distance each frame: speed 15 at 60 fps
            // covers 25%. The factor clamps at 1 and ignores gameTimeScalar.
            tempPosition = Vector3.Lerp(transform.position, targetRelativePosition, Time.deltaTime * speedModifier);
            transform.position = tempPosition;
        }

        void CreateNewWaypoint()
        {
            // The height is overwritten next, so the sphere effectively becomes a disc around the
            // owner.
            targetWorldPosition = Random.insideUnitSphere * ownerRadius; // a point inside of a radius the size of [ownerRadius]
            targetWorldPosition += ownerTransform.position; // the relative point, moved a bit.
            targetWorldPosition.y = ownerTransform.position.y + 0.5f; // Can try to make it easier to determine where the point is in game
            targetRelativePosition = targetWorldPosition; // store it for later.

            // Too close, generate a new point.
            if (Vector3.Distance(targetRelativePosition, ownerTransform.position) <= 1.0f)
            {
                // The retry is recursive. ownerRadius must exceed about 0.87, because the 0.5
                // height offset requires more than 0.87 horizontal distance to pass the 1.0 check.
                // Otherwise no point passes and the recursion never ends.
                CreateNewWaypoint();
            }
        }

        void AdjustWaypoint()
        {
            ownerPositionDelta = ownerLastPosition - ownerTransform.position;

            // Smaller moves accumulate, because ownerLastPosition updates only when the threshold
            // is crossed.
            if (ownerPositionDelta.magnitude > 1.25f)
            {
                // The delta is last minus current, so subtracting it moves the waypoint with the
                // owner. For example, if the owner moves from x=0 to x=2, the delta is -2 and the
                // waypoint shifts +2.
                targetRelativePosition -= ownerPositionDelta;
                ownerLastPosition = ownerTransform.position;
            }
        }

        void MuzzleFlash(int emitAmount)
        {
            // Up to three flashes can overlap. A call made while all three slots are busy is
            // dropped.
            if (muzzleFlashRoutine == null)
            {
                muzzleFlashRoutine = MuzzleFlashEmit(muzzleFlash, 0);
                StartCoroutine(muzzleFlashRoutine);
            }
            else if (muzzleFlashRoutine1 == null)
            {
                muzzleFlashRoutine1 = MuzzleFlashEmit(muzzleFlash1, 1);
                StartCoroutine(muzzleFlashRoutine1);
            }
            else if (muzzleFlashRoutine2 == null)
            {
                muzzleFlashRoutine2 = MuzzleFlashEmit(muzzleFlash2, 2);
                StartCoroutine(muzzleFlashRoutine2);
            }
        }

        IEnumerator MuzzleFlashEmit(GameObject flash, int flashIndex)
        {
            float lifeCurrent = 0;
            Vector3 muzzleFlashNewPos = Vector3.zero;
            flash.SetActive(true);
            Vector3 muzzleRandomRotation = new Vector3(0, 0, Random.Range(0, 360)); // parented to self, no need for world-rot.
            flash.transform.localRotation = Quaternion.Euler(muzzleRandomRotation);

            while (lifeCurrent <= 1)
            {
                // The factor of 5 makes a flash last about 0.2 s of unscaled time, independent of
                // gameTimeScalar.
                lifeCurrent += Time.deltaTime * 5;
                flash.transform.localScale = Vector3.one * muzzleScale.Evaluate(lifeCurrent);
                // Accessing .material creates a per-renderer material copy. The shader must expose
                // _TintColor.
                flash.GetComponentInChildren<MeshRenderer>().material.SetColor("_TintColor", muzzleColour.Evaluate(lifeCurrent));
                muzzleFlashNewPos.z += Time.deltaTime * 1; // Just keep moving forward. This method makes it feel like bullets are shooting out the barrel.
                flash.transform.localPosition = muzzleFlashNewPos;
                yield return null;
            }

            flash.transform.localScale = Vector3.one * muzzleScale.Evaluate(0);
            flash.GetComponentInChildren<MeshRenderer>().material.SetColor("_TintColor", muzzleColour.Evaluate(0));
            flash.transform.localPosition = Vector3.zero;
            muzzleFlashNewPos = Vector3.zero;
            flash.SetActive(false);

            // Clearing the slot lets MuzzleFlash reuse this flash object.
            if (flashIndex == 0)
            {
                muzzleFlashRoutine = null;
            }
            else if (flashIndex == 1)
            {
                muzzleFlashRoutine1 = null;
            }
            else if (flashIndex == 2)
            {
                muzzleFlashRoutine2 = null;
            }

            yield return null;
        }
    }
}
