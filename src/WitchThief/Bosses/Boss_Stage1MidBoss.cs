/*
 * Controls a mid-stage boss: enabling the object plays an entry sequence that ends by activating a
 * trap, and BeginBossFight then runs a three-stage battle coroutine. During each stage the battle
 * loop keeps restarting that stage's attack pattern until currentBossStage moves past it. Every
 * pattern is a chain of orders (moves, waits, turns, emitter spawns) run as coroutines on bom. The
 * loop and the patterns coordinate through the shared runningAPattern flag. The enumerator fields
 * that EndBossFight, StopPatterns and the loop stop are first assigned by BeginBossFight, so that
 * call comes before the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Each override here calls the matching Boss member, so base behaviour always runs alongside
    /// the additions below.
    /// </summary>
    public class Boss_Stage1MidBoss : Boss
    {
        [Header("BOSS STAGE 1 MID")]
        [Space(5f)]
        [Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
        public Trap PreFightTrap;

        [Header("Boss Attacks")]
        public GameObject s1LaserIntro;
        public GameObject s1BulletSpiral;
        public GameObject s1CircularTargeted;
        public GameObject s2StrafeCurtain;
        public GameObject s2TwistingLaser;
        public GameObject s2LaserStrafes;
        public GameObject s3AlternatingStrikes;
        public GameObject s3LaserCurtain;
        public GameObject s3SingleCircle;

        [Header("Boss Positions")]
        public Transform[] preFightPositions;
        /// <summary>
        /// Pattern01 reads indexes 0 to 2, so at least three entries are required.
        /// </summary>
        public Transform[] stage1Positions;
        /// <summary>
        /// Read at indexes 0 to 2 by Pattern02SpellCard and by the closing part of Pattern03.
        /// </summary>
        public Transform[] stage2Positions;
        /// <summary>
        /// Indexes 0 to 8 are read by Pattern03 and DebugPattern01, so at least nine entries are
        /// required.
        /// </summary>
        public Transform[] stage3Positions;

        /// <summary>
        /// Handshake flag: BossBattle starts a fresh pattern only while this is false, and each
        /// pattern sets it back to false on its last step.
        /// </summary>
        private bool runningAPattern;
        private float hpPercentage;
        private float spellCardStartTime;

        /// <summary>
        /// Kept as fields so they can be stopped by reference from EndBossFight, StopPatterns and
        /// the stage transitions.
        /// </summary>
        private IEnumerator mainBossLoop;
        private IEnumerator pattern01;
        private IEnumerator pattern02SpellCard;
        private IEnumerator pattern03;

        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25f;
        [Tooltip("The turn speed of the boss when tracking")]
        public float trackingTurnSpeed = .1f;
        protected override void Start()
        {
            base.Start();
            // Whatever HP holds at Start becomes the maximum, so the boss always begins at full
            // health.
            maxHP = HP;
            // The float casts keep the division fractional; for example, HP 300 with maxHP 400
            // gives 0.75. At Start the result is always 1.
            hpPercentage = (float)HP / (float)maxHP;

            transform.position = preFightPositions[0].position;
        }

        protected override void Update()
        {
            base.Update();
            hpPercentage = (float)HP / (float)maxHP;
        }

        private void OnEnable()
        {
            if (debugThis)
            {
                Debug.Log("On enabled, this boss will enter the stage and trigger a trap");
            }
           
            // Runs on every enable, so re-enabling the object replays the entry and activates the
            // trap again.
            StartCoroutine(PreFight());
        }

        protected override void AnimUpdate()
        {
            base.AnimUpdate();
            // currentVel is the target, and the Lerp below eases the animated velocity toward it
            // rather than snapping.
            animVelTarget = currentVel;
            // The factor is Time.deltaTime times 1.5. At 60 frames per second that is about 0.025,
            // so each frame closes roughly 2.5% of the remaining gap.
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);
            // The z component drives the forward blend parameter and the x component drives the
            // sideways one.
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);
        }

        public override void BeginBossFight()
        {
            base.BeginBossFight();
            // Fresh enumerators are created for every fight so the StopCoroutine calls elsewhere
            // refer to this fight's instances.
            mainBossLoop = BossBattle();
            pattern01 = Pattern01();
            pattern02SpellCard = Pattern02SpellCard();
            pattern03 = Pattern03();
            StartCoroutine(mainBossLoop);
        }

        public override void EndBossFight()
        {
            // The loop and all three patterns are stopped before ClearOrders so none of them can
            // issue new orders afterwards.
            StopCoroutine(mainBossLoop);
            StopCoroutine(pattern01);
            StopCoroutine(pattern02SpellCard);
            StopCoroutine(pattern03);
            bom.ClearOrders();
            base.EndBossFight();
        }

        protected override void Die()
        {
            bom.ClearOrders();
            // This branch runs only on the last stage. With bossStages 3, it applies once
            // currentBossStage is 2 or more; earlier deaths skip EndBossFight and only clear
            // orders before base.Die.
            if (currentBossStage >= bossStages - 1)
            {
                EndBossFight();
            }

            base.Die();
        }

        protected override void StopPatterns()
        {
            // Stops only the patterns; the main loop keeps running, so it can start the next
            // stage's pattern.
            base.StopPatterns();
            StopCoroutine(pattern01);
            StopCoroutine(pattern02SpellCard);
            StopCoroutine(pattern03);
            bom.ClearOrders();
        }

        IEnumerator PreFight()
        {
            if (debugThis)
            {
                Debug.Log("BOSS: Prefight setup");
            }
            // The boss is invincible for the entry; this coroutine never clears the flag, and
            // BossBattle is what turns it off.
            invincible = true;

            transform.position = preFightPositions[0].position;

            facePlayer = false;

            // Yielding on the order's coroutine makes the entry wait until the move finishes
            // before facing the player.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(preFightPositions[1].position, generalMoveSpeed));

            facePlayer = true;
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            PreFightTrap.Activate();

            // Discards any orders left over from the entry before the fight begins.
            bom.ClearOrders();
            if (debugThis)
            {
                Debug.Log("BOSS: Prefight Complete");
            }
            yield return null;
        }

        IEnumerator BossBattle()
        {
            if (debugThis)
            {
                Debug.Log("Boss: Beginning fight");
            }
            runningAPattern = false;
            // Gives a three-second invincible grace period at the start of the fight.
            invincible = true;

            yield return new WaitForSeconds(3f);
            invincible = false;
            // While debugPattern stays true, only DebugPattern01 repeats and the real stages never
            // start; the flag is rechecked after each run.
            while (debugPattern)
            {
                yield return StartCoroutine(DebugPattern01());
                yield return null;
            }

            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_ForestWolf_p1", I2SaP + "PATTERN_SUBTITLE_ForestWolf_p1", I2SaP + "PATTERN_TYPE_ForestWolf_p1", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssWolf01, 1f));
            SpellCard(30f);
            // Each frame the loop checks the stage. When a pattern has ended and the stage has not
            // changed, the same pattern is started again on the next frame.
            while (currentBossStage == 0)
            {
                //If the boss is not already running a pattern, start one
                if (!runningAPattern)
                {
                    // A finished C# iterator cannot be rerun, so a new enumerator is built each
                    // time. StopCoroutine first ends any instance that is still running.
                    StopCoroutine(pattern01);
                    pattern01 = Pattern01();
                    StartCoroutine(pattern01);
                    runningAPattern = true;
                }
                yield return null;
            }

            if (debugThis)
            {
                Debug.Log("Stage 1 complete");
            }

            // Stage transition: three invincible seconds, then leftover orders and the old pattern
            // are cleared. runningAPattern is reset so the next stage's loop starts its pattern on
            // its first pass.
            invincible = true;

            yield return new WaitForSeconds(3f);

            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern01);
            runningAPattern = false;


            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_ForestWolf_p2", I2SaP + "PATTERN_SUBTITLE_ForestWolf_p2", I2SaP + "PATTERN_TYPE_ForestWolf_p2", 2f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssWolf02, 1f));
            SpellCard(35f);
            while (currentBossStage == 1)
            {
                //If the boss is not already running a pattern, start one
                if (!runningAPattern)
                {
                    StopCoroutine(pattern02SpellCard);
                    pattern02SpellCard = Pattern02SpellCard();
                    StartCoroutine(pattern02SpellCard);
                    runningAPattern = true;
                }
                yield return null;
            }

            if (debugThis)
            {
                Debug.Log("Stage 2 complete");
            }

            invincible = true;

            yield return new WaitForSeconds(3f);

            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern02SpellCard);
            runningAPattern = false;


            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_ForestWolf_p3", I2SaP + "PATTERN_SUBTITLE_ForestWolf_p3", I2SaP + "PATTERN_TYPE_ForestWolf_p3", 2f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssWolf03, 1f));
            SpellCard(40f);
            while (currentBossStage == 2)
            {
                //If the boss is not already running a pattern, start one
                if (!runningAPattern)
                {
                    StopCoroutine(pattern03);
                    pattern03 = Pattern03();
                    StartCoroutine(pattern03);
                    runningAPattern = true;
                }
                yield return null;
            }
            if (debugThis)
            {
                Debug.Log("Stage 3 complete");
            }
            invincible = true;

            yield return new WaitForSeconds(3f);

            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern03);
            runningAPattern = false;

            // After stage 3 the coroutine simply ends; nothing restarts it.
            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");
            yield return null;
        }

        IEnumerator Pattern01()
        {
            // Also set by BossBattle after StartCoroutine. Setting it here covers the pattern
            // being started some other way.
            runningAPattern = true;

            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern01 ");
            }

            facePlayer = true;

            yield return bom.StartCoroutine(bom.Order_Wait(1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, generalMoveSpeed));
            facePlayer = true;

            yield return bom.StartCoroutine(bom.Order_Wait(1f));

            // The previous facing speed is saved and restored after the four-second wait, so the
            // slower tracking turn only applies while the intro laser fires.
            float oldFacingSpeed = facingSpeed;
            facingSpeed = trackingTurnSpeed;
            // Spawn orders are not yielded, so the emitter runs alongside the waits and moves that
            // follow.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1LaserIntro, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(4f));
            facingSpeed = oldFacingSpeed;
            bom.StartCoroutine(bom.Order_SpawnEmitter(s1BulletSpiral, Vector3.up));
            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_Wait(2f));

            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[1].position, generalMoveSpeed + 5f));
            yield return bom.StartCoroutine(bom.Order_Wait(1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[2].position, generalMoveSpeed + 5f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(s1CircularTargeted, Vector3.up));
            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_Wait(2f));

            // The pattern clears orders and drops runningAPattern. BossBattle then starts a new
            // Pattern01 on the next frame if the stage has not changed.
            bom.ClearOrders();
            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern01 ");
            }
            runningAPattern = false;
            yield return null;
        }

        IEnumerator Pattern02SpellCard()
        {
            runningAPattern = true;

            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern02SpellCard ");
            }

            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, generalMoveSpeed));
            // Turns toward the stage2Positions[1] transform before the strafe curtain spawns, so
            // the curtain starts from a known orientation.
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage2Positions[1], 5f));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2StrafeCurtain, transform, Vector3.up));
            // The strafing passes move at a fixed speed of 10 instead of generalMoveSpeed, so they
            // are slower.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[2].position, 10f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 10f));
            // Ends the curtain emitters once the boss returns to stage2Positions[1]. Emitters
            // spawned later in the pattern are unaffected because they do not exist yet.
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[0].position, generalMoveSpeed));
            facePlayer = true;
            yield return bom.StartCoroutine(bom.Order_Wait(1f));
            facePlayer = false;
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2TwistingLaser, transform, Vector3.up));
            // Together with the next wait, this holds for 7.5 seconds while the twisting laser
            // fires.
            yield return bom.StartCoroutine(bom.Order_Wait(7f));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2LaserStrafes, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(5f));

            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, generalMoveSpeed));
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage2Positions[1], 5f));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2StrafeCurtain, transform, Vector3.up));
            // The second pass stacks s1CircularTargeted onto the strafe curtain, so this round
            // fires more than the first.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1CircularTargeted, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[2].position, 10f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 10f));
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[0].position, generalMoveSpeed));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2TwistingLaser, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1BulletSpiral, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(7f));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2LaserStrafes, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1BulletSpiral, transform, Vector3.up));
            // In the final volley three emitters are spawned at once and left running through the
            // five-second wait.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1CircularTargeted, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(5f));
            bom.ClearOrders();
            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern02SpellCard ");
            }
            runningAPattern = false;
            yield return null;
        }

        IEnumerator Pattern03()
        {
            runningAPattern = true;

            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern03 ");
            }

            // Counts full rounds of the loop below. It stops at 2, which means four swoops in
            // total, two per round.
            int alternatingStrikesCounter = 0;

            yield return bom.StartCoroutine(bom.Order_Wait(.5f));


            //perform swoops and alternating strike patterns
            while (alternatingStrikesCounter < 2)
            {
                //go to swoop start, begin swoop
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 30f));
                // The strike emitter starts only after the boss reaches the swoop start, and
                // ClearEmitters ends it when the curve move is done.
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3AlternatingStrikes, transform, Vector3.up));
                facePlayer = false;

                //go to swoop end
                yield return bom.StartCoroutine(bom.Order_MoveAlongCurve(stage3Positions[1].position, stage3Positions[2].position, stage3Positions[3].position, .65f));

                //clear emitters (end swoop)
                ClearEmitters();

                //shoot off little circle
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3SingleCircle, Vector3.up));

                // The short 0.1-second pause separates the circle spawn from the move to the next
                // swoop.
                yield return bom.StartCoroutine(bom.Order_Wait(.1f));

                //go to swoop2 start, start new swoop
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[4].position, 30f));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3AlternatingStrikes, transform, Vector3.up));
                facePlayer = false;

                //go to swoop2 end
                yield return bom.StartCoroutine(bom.Order_MoveAlongCurve(stage3Positions[4].position, stage3Positions[5].position, stage3Positions[6].position, .65f));

                //clear emitters (end swoop2)
                ClearEmitters();

                //shoot off little circle
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3SingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.1f));

                // Only this increment ends the loop; each round always plays both swoops before it
                // is checked.
                alternatingStrikesCounter++;
            }

            //go to protect sides position
            facePlayer = false;
            // After the swoops, the boss moves to stage3Positions[7], faces it and then sweeps the
            // laser curtain while moving to stage3Positions[8].
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[7].position, generalMoveSpeed));

            bom.StartCoroutine(bom.Order_SpawnEmitter(s3SingleCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[7], 5f));
            yield return bom.StartCoroutine(bom.Order_Wait(.25f));
            // Parented to the boss, so this emitter follows the boss as it moves to
            // stage3Positions[8].
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3LaserCurtain, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(.2f));

            //LEFT SIDE
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[8].position, 15f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(s3SingleCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1f));
            ClearEmitters();

            // The boss returns to stage3Positions[0] before repeating the strafe and
            // twisting-laser steps used in Pattern02SpellCard.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, generalMoveSpeed));


            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, generalMoveSpeed));
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage2Positions[1], 5f));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2StrafeCurtain, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1CircularTargeted, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[2].position, 10f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 10f));
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[0].position, generalMoveSpeed));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2TwistingLaser, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1BulletSpiral, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(7f));

            bom.ClearOrders();
            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern03 ");
            }
            runningAPattern = false;
            yield return null;
        }

        /// <summary>
        /// Runs only from BossBattle while debugPattern is true. It plays the laser curtain sweep
        /// from Pattern03 without the circle spawns, and it never touches runningAPattern.
        /// </summary>
        IEnumerator DebugPattern01()
        {
            if (debugThis)
            {
                Debug.Log("Boss: Starting DEBUG PATTERN");
            }
            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[7].position, generalMoveSpeed));
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[7], 5f));
            yield return bom.StartCoroutine(bom.Order_Wait(.25f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3LaserCurtain, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(.2f));

            //LEFT SIDE
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[8].position, 15f));

            yield return bom.StartCoroutine(bom.Order_Wait(1f));
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, generalMoveSpeed));
            if (debugThis)
            {
                Debug.Log("Boss: Completed DEBUG Pattern");
            }
            yield return null;
        }
    }
}
