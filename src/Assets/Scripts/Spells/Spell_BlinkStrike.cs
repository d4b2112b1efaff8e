/*
 * Teleports the player from target to target near the cast point, damaging each target, and puts
 * the player back when the spell ends. StartSpell makes the player invincible, slows the camera,
 * saves the values it changes and gathers enemies with an overlap sphere. StrikingRoutine then
 * strikes once per strikeInterval. A live boss always takes priority over the gathered enemies.
 * When no gathered enemy is left, the routine calls EndSpell itself. EndSpell restores position,
 * invincibility, trail parent and camera settings from the saved fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    public class Spell_BlinkStrike : Spell
    {
        [Header("Blink Strike Variables")]
        [Tooltip("The delay in seconds until the spell starts firing.")]
        public float attackRadius = 50f;
        [Tooltip("The time between each blinkstrike")]
        public float strikeInterval = 0.35f;
        [Tooltip("The multiplier to the bullets damage")]
        public int damageMultiplier = 10;
        [Tooltip("The delay in seconds until the spell starts firing.")]
        public float fireStartDelay = 1f;
        public GameObject trail;
        /// <summary>
        /// Only StartSpell adds to this list and only the pruning of destroyed entries removes from
        /// it; no shown code clears it.
        /// </summary>
        public List<Enemy> PotentialEnemies;
        public LayerMask validEnemies;
        Enemy targetEnemy;
        Boss targetBoss;
        Vector3 targetPosition;
        Vector3 targetDirection;
        /// <summary>
        /// Saved in StartSpell. BlinkStrike falls back to it and EndSpell restores it, so it must
        /// be set before either runs.
        /// </summary>
        Vector3 originalPosition;
        /// <summary>
        /// Saved before the camera is slowed to 0.5 so that EndSpell can put the original speed
        /// back.
        /// </summary>
        float orgFollowSpeed;
        IEnumerator strikingRoutineTemp;

        protected override void StartSpell()
        {
            base.StartSpell();
            // Detaches the spell object so that later moves of its former parent do not carry it
            // along.
            transform.parent = null;
            // The trail follows the player through each blink and is handed back to this object in
            // EndSpell.
            trail.transform.parent = WitchThiefBehaviour.thePlayer.transform;
            WitchThiefBehaviour.thePlayer.invincible = true;
            originalPosition = WitchThiefBehaviour.thePlayer.pos;
            WitchThiefBehaviour.camRig.freezeReturning = true;
            orgFollowSpeed = WitchThiefBehaviour.camRig.followSpeed;
            WitchThiefBehaviour.camRig.followSpeed = 0.5f;

            // The sphere is centred on the spell's own position. Colliders on validEnemies without
            // an Enemy component are skipped below.
            Collider[] foundEnemies = Physics.OverlapSphere(transform.position, attackRadius, (int)validEnemies);
            foreach (Collider e in foundEnemies)
            {
                if (e.GetComponent<Enemy>() != null)
                {
                    PotentialEnemies.Add(e.GetComponent<Enemy>());
                }
            }

            strikingRoutineTemp = StrikingRoutine();
            StartCoroutine(strikingRoutineTemp);
        }

        protected override void EndSpell()
        {
            base.EndSpell();
            WitchThiefBehaviour.thePlayer.pos = originalPosition;
            WitchThiefBehaviour.thePlayer.invincible = false;
            trail.transform.parent = transform;
            WitchThiefBehaviour.camRig.freezeReturning = false;
            WitchThiefBehaviour.camRig.followSpeed = orgFollowSpeed;
            StopCoroutine(strikingRoutineTemp);
        }

        IEnumerator StrikingRoutine()
        {
            while (spellActive)
            {
                // While a boss exists, the gathered enemy list is ignored and never pruned.
                if (WitchThiefBehaviour.currentBoss != null)
                {
                    BlinkStrikeBoss();
                }
                else
                {
                    // Killed enemies compare equal to null in Unity, so this drops them before a
                    // random pick.
                    PotentialEnemies.RemoveAll(enemy => enemy == null);
                    if (PotentialEnemies.Count > 0)
                    {
                        BlinkStrike();
                    }
                    else
                    {
                        // EndSpell restores the player and camera and stops this coroutine;
                        // continue skips the waits below.
                        EndSpell();
                        continue;
                    }
                }
                yield return null;
                // Each strike is followed by one frame, strikeInterval seconds of game time, and
                // one more frame.
                yield return StartCoroutine(WaitForGameTime(strikeInterval));
                yield return null;
            }
            yield return null;
        }

        void BlinkStrike()
        {
            targetEnemy = PotentialEnemies[Random.Range(0, PotentialEnemies.Count)];
            DetermineTeleportPosition(targetEnemy.transform);
            // A zero result is treated as "no position", and the player is sent back to where the
            // cast started.
            if (targetPosition == Vector3.zero)
            {
                targetPosition = originalPosition;

            }
            WitchThiefBehaviour.thePlayer.pos = targetPosition;
            // Damage scales with weapon grade; for example, grade 3 × 10 gives 30.
            targetEnemy.DealDamage(damageMultiplier * WitchThiefBehaviour.thePlayer.weaponCurrentGrade);
        }
        void BlinkStrikeBoss()
        {
            targetBoss = WitchThiefBehaviour.currentBoss;
            DetermineTeleportPosition(targetBoss.transform);
            WitchThiefBehaviour.thePlayer.pos = targetPosition;
            targetBoss.DealDamage(damageMultiplier * WitchThiefBehaviour.thePlayer.weaponCurrentGrade);
        }

        /// <summary>
        /// Places the player 5 units past the target, along the line from the player to a point
        /// jittered within radius 2 of the target. With the player at (0,0,0), a target at (10,0,0)
        /// and no jitter, the player lands at (15,0,0).
        /// </summary>
        void DetermineTeleportPosition(Transform targetTransform)
        {
            targetPosition = targetTransform.position;
            targetDirection = (targetTransform.position + Random.insideUnitSphere * 2f) - WitchThiefBehaviour.thePlayer.pos;
            targetDirection = targetDirection.normalized;
            targetPosition += targetDirection * 5f;
        }
    }
}
