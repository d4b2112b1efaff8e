using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Witch mid-boss. BossBattle runs three stages in order. Each stage keeps restarting its own
    /// pattern coroutine until currentBossStage moves on, with a three-second invincible gap
    /// between stages.
    /// </summary>
    public class Boss_Stage2MidBoss_Witch : Boss
    {
        //Set variables for the boss including Transforms, floats, bools, etc.
        [Header("BOSS STAGE 2 MID - Witch")]

        //Trip a pre-fight trap, this is a trap that spawns in and waits for the dialogue to finish before activating the boss.
        [Space(5f)]
        [Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")] public Trap PreFightTrap;

        [Header("Boss Attacks")]
        public GameObject s1StaggerLineShot;
        public GameObject s1CircleInwards;
        public GameObject s1CenterTargetLaser;
        public GameObject s1TargetCircleShots;
        public GameObject s1SimpleCircle;

        public GameObject s2StaggerShot;
        public GameObject s2TrackingLaser;
        public GameObject s2SpinningBulletCircles;

        public GameObject s2VerticalStagger;

        public GameObject s3CircleStaggerShot;
        public GameObject s3TargetShotDelayed;
        public GameObject s3SlidingStaggerShot;
        public GameObject s3RotatingMachineGun;
        public GameObject s3GappedCircle;

        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25.0f;

        [Tooltip("The turn speed of the boss when tracking")]
        public float trackingTurnSpeed = 0.1f;

        [Header("Boss Positions")]
        public Transform[] preFightPositions;
        /// <summary>
        /// Needs at least nine entries. The patterns index 0 to 6 and 8, and index 8 is the fixed
        /// anchor for the emitters that should not follow the boss.
        /// </summary>
        public Transform[] stagePositions;


        //Private vars
        private bool runningAPattern;
        private float hpPercentage;
        private float spellCardStartTime;
        /// <summary>
        /// Shared by all three patterns. This only works because the stage loops run one pattern at
        /// a time.
        /// </summary>
        private int repeatCount;

        //Pattern stuff
        private IEnumerator mainBossLoop;
        /// <summary>
        /// These fields keep the running iterator so the stop calls elsewhere can reach it. A
        /// finished C# iterator cannot be rewound, so each restart assigns a new one.
        /// </summary>
        private IEnumerator pattern01;
        private IEnumerator pattern02;
        private IEnumerator pattern03;


        /// <summary>
        /// maxHP is taken after base.Start, so whatever HP holds at that point counts as full
        /// health.
        /// </summary>
        protected override void Start()
        {
            //We override the 'start' function from the default enemy base script
            base.Start();

            //Define the max hp of the boss for reference later
            maxHP = HP;

            // Always 1.0 here because maxHP was just set to HP. For example, 250 HP of 1000 later
            // reads 0.25. If HP starts at 0, float division gives 0/0, which is NaN.
            hpPercentage = ((float)HP / (float)maxHP);

            //Set the bosses starting position in the pre-fight position (that triggers the first bit)
            transform.position = preFightPositions[0].position;
        }

        /// <summary>
        /// Unity runs Start before the first Update, so maxHP is already set when this division
        /// happens every frame.
        /// </summary>
        protected override void Update()
        {
            //We override the 'update' function from the default enemy base script
            base.Update();

            //Set up the hit percentage for reference
            hpPercentage = ((float)HP / (float)maxHP);
        }

        /// <summary>
        /// OnEnable fires before Start and again on every re-enable. Each time, PreFight restarts
        /// and the trap is activated again.
        /// </summary>
        private void OnEnable()
        {
            if (debugThis) {
                Debug.Log("On enabled, this boss will enter the stage and trigger a trap");
            }
            //Startup the pre-battle section (Just frozen with the door opened up.)
            StartCoroutine(PreFight());
        }

        /// <summary>
        /// With the lerp factor Time.deltaTime * 1.5, a 60 fps frame closes about 2.5% of the
        /// remaining gap. Vector3.Lerp clamps t to 1, so a very long frame snaps straight to the
        /// target.
        /// </summary>
        protected override void AnimUpdate()
        {
            //We override the 'animUpdate' function from the default enemy base script

            //Get the normal update animation.
            base.AnimUpdate();

            //Set the anim's Target velocity
            animVelTarget = currentVel;

            //Lerp the current animation blendtree velocity to the velocity target
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f); //* 1.5, to make the movement animations a little snappier.

            //Now set the Animation velocity to the blendtree parameters, ForwardVel, and SideVel
            bossAnim.SetFloat("ForwardVel", animVel.z);
            // These strings must match the blend tree parameter names in the Animator controller
            // exactly.
            bossAnim.SetFloat("SideVel", animVel.x);
        }

        /// <summary>
        /// All four iterators are assigned before anything can stop them. EndBossFight and
        /// StopPatterns call StopCoroutine on these fields.
        /// </summary>
        public override void BeginBossFight()
        {
            //The boss has been given to go start the fight, so let's get started!
            base.BeginBossFight();

            //Set the Routines to their sources
            mainBossLoop = BossBattle();
            // These pattern iterators are created but not started. The stage loops replace them
            // with new ones when they start a pattern.
            pattern01 = Pattern01();
            pattern02 = Pattern02();
            pattern03 = Pattern03();

            StartCoroutine(mainBossLoop);
        }

        /// <summary>
        /// The coroutines are stopped before orders are cleared, so no pattern can issue a fresh
        /// order after the clear. The base death sequence runs last.
        /// </summary>
        public override void EndBossFight()
        {
            //Stop the boss loop, and all patterns
            StopCoroutine(mainBossLoop);
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);

            //Clear orders here.
            bom.ClearOrders();

            //Start the death sequence
            base.EndBossFight();
        }

        /// <summary>
        /// The fight only ends here on the final stage. For example, with bossStages at 3, dying at
        /// stage 2 calls EndBossFight. On earlier stages only the orders are cleared before
        /// base.Die.
        /// </summary>
        protected override void Die()
        {
            //If the witch/minion boss is down, we gotta clear out the boss's orders
            bom.ClearOrders();

            //If the boss is on its last stage, the fight is over.
            if (currentBossStage >= (bossStages-1))
            {
                //End the boss fight
                EndBossFight();
            }
            //Call to the base die function
            base.Die();
        }

        protected override void StopPatterns()
        {
            //Stop current patterns
            base.StopPatterns();

            //Stop witches patterns
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
        
        //Clear orders here.
            bom.ClearOrders();
        }

        /// <summary>
        /// Positions the boss, waits half a second, then trips PreFightTrap. The boss stays
        /// invincible and facing the player until BeginBossFight is called.
        /// </summary>
        IEnumerator PreFight()
        {
            //Startup the Pre boss fight, this will turn  the boss on, but frozen, and with the entry door opened up.

            //DEBUG - Alert
            if (debugThis)
            {
                Debug.Log("BOSS: Prefight setup");
            }

            //Make boss invincible
            invincible = true;

            //Set boss at first pre-stage position.
            transform.position = preFightPositions[0].position;

            //Face the player
            facePlayer = true;

            // The wait runs as a coroutine on bom. This routine resumes only when that wait
            // finishes.
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            PreFightTrap.Activate();

            //DEBUG - Alert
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
            // Reset so the first stage loop sees no pattern running and starts Pattern01.
            runningAPattern = false;

            //Loop between boss stage attacks!
            //Invincible for a few seconds.
            invincible = true;
            // A three-second grace period before the boss can take damage.
            yield return new WaitForSeconds(3f);
            //No Longer Invincible!
            invincible = false;

            //Pattern loop 
            while (debugPattern)
            {
                // While debugPattern stays true, the stages never begin. Clearing the flag at
                // runtime lets the fight continue into stage 0.
                yield return (StartCoroutine(DebugPattern01()));
                yield return null;
            }

            //Intro Pattern
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WT1_p1", I2SaP+"PATTERN_SUBTITLE_WT1_p1", I2SaP + "PATTERN_TYPE_WT1_p1", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssSwordA01, 1f));
            SpellCard(35);
            // Polled once a frame. When a pattern finishes it sets runningAPattern to false, and
            // on the next frame a new iterator starts the pattern over.
            while (currentBossStage == 0)
            {
                if (!runningAPattern)
                {
                    // Stops any copy still running before the field is replaced. Otherwise the old
                    // routine would be orphaned and keep issuing orders.
                    StopCoroutine(pattern01);
                    pattern01 = Pattern01();
                    // StartCoroutine runs the pattern up to its first yield immediately, so the
                    // pattern has already set runningAPattern to true by the next line.
                    StartCoroutine(pattern01);

                    //We have started our pattern
                    runningAPattern = true;
                }

                yield return null;
            }

            //Debug message test
            if (debugThis)
            {
                Debug.Log("Stage 1 complete");
            }

            //Invincible for a few seconds.
            invincible = true;

            // The previous stage's pattern is still running during this wait. It keeps firing
            // while the boss is invincible and is only stopped after the three seconds.
            yield return new WaitForSeconds(3f);

            //No Longer Invincible!
            invincible = false;

            //Stop moving, clear the building orders, and stop the pattern.
            bom.ClearOrders();
            StopCoroutine(pattern01);
            // The stopped pattern never reached its own reset, so the flag is cleared here.
            // Without this the next stage loop would never start its pattern.
            runningAPattern = false;

            //Middle Pattern
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WT1_p2", I2SaP + "PATTERN_SUBTITLE_WT1_p2", I2SaP + "PATTERN_TYPE_WT1_p2", 2f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssSwordA02, 1f));
            SpellCard(35);
            while (currentBossStage == 1)
            {
                if (!runningAPattern)
                {
                    StopCoroutine(pattern02);
                    pattern02 = Pattern02();
                    StartCoroutine(pattern02);

                    //We have started our pattern
                    runningAPattern = true;
                }

                yield return null;
            }

            //Debug message test
            if (debugThis)
            {
                Debug.Log("Stage 2 complete");
            }

            //Invincible for a few seconds.
            invincible = true;

            yield return new WaitForSeconds(3f);

            //No Longer Invincible!
            invincible = false;

            //Stop moving, clear the building orders, and stop the pattern.
            bom.ClearOrders();
            StopCoroutine(pattern02);
            runningAPattern = false;

            //Closing Pattern
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WT1_p3", I2SaP + "PATTERN_SUBTITLE_WT1_p3", I2SaP + "PATTERN_TYPE_WT1_p3", 2f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssSwordA03, 1f));
            SpellCard(35);
            // If bossStages is 3, Die ends the fight at this stage and stops this routine. The
            // lines after this loop then run only if currentBossStage moves past 2 some other way.
            while (currentBossStage == 2)
            {
                if (!runningAPattern)
                {
                    StopCoroutine(pattern03);
                    pattern03 = Pattern03();
                    StartCoroutine(pattern03);

                    //We have started our pattern
                    runningAPattern = true;
                }

                yield return null;
            }

            //Debug message test
            if (debugThis)
            {
                Debug.Log("Stage 3 complete");
            }

            //Invincible for a few seconds.
            invincible = true;

            yield return new WaitForSeconds(3f);

            //No Longer Invincible!
            invincible = false;

            //Stop moving, clear the building orders, and stop the pattern.
            bom.ClearOrders();
            StopCoroutine(pattern03);
            runningAPattern = false;

            //Debug message test
            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");

            yield return null;
        }
        IEnumerator Pattern01()
        {
            //Declare we're running a patter
            runningAPattern = true;

            //Debug message test
            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern01 ");
            }

            // Overwritten before the first loop reads it.
            repeatCount = 1;

            facePlayer = false;
            //Move away from the stage, setup the shot.
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 20f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            // This spawn is not yielded, so the emitter runs alongside the movement below.
            // Parenting it to stagePositions[8] keeps it fixed at that point while the boss moves.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1StaggerLineShot, stagePositions[8], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

            //main loop
            repeatCount = 4;
            // Four rounds of two half-second waits and two moves, so at least four seconds of
            // waiting plus travel time.
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();

            //Transition to the next pattern, moving away from the pausing points, and readying the charge up of the emitter
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1CenterTargetLaser, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.75f));

            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1TargetCircleShots, transform, Vector3.up));
            // Both emitters here are parented to the boss transform, so they travel with it while
            // it orbits stagePositions[8].
            yield return bom.StartCoroutine(bom.Order_RotateAroundPoint(stagePositions[8].position, 20f, 10.5f));
            ClearEmitters();

            //Transition to the next section
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 20f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1CircleInwards, stagePositions[8], Vector3.up));

            //Main loop
            repeatCount = 4;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();

            //Transition to the next section
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 30f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            // Unparented, so each ring stays where it was spawned. Four rings are laid at four
            // positions.
            bom.StartCoroutine(bom.Order_SpawnEmitter(s1SimpleCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(s1SimpleCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 30f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(s1SimpleCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 30f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(s1SimpleCircle, Vector3.up));
            // Gives the last ring time to play out before ClearEmitters removes all four.
            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

            ClearEmitters();
            bom.ClearOrders();

            //Debug message test
            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern01 ");
            }

            //Finish up the pattern
            runningAPattern = false;

            yield return null;
        }
        IEnumerator Pattern02()
        {
            //Declare we're running a patter
            runningAPattern = true;

            //Debug message test
            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern02 ");
            }
            repeatCount = 1;
            
            //Move away from the stage, setup the shot.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 20f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2StaggerShot , stagePositions[8], Vector3.up));

            //main loop
            repeatCount = 4;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            //Transition to the next pattern, moving away from the pausing points, and readying the charge up of the emitter
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));

            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2TrackingLaser, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.75f));

            //Main loop
            repeatCount = 3;

            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
                // Three spawns per round over three rounds makes nine rings. They stay active
                // until the ClearEmitters after the loop.
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2SpinningBulletCircles, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2SpinningBulletCircles, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2SpinningBulletCircles, Vector3.up));

                repeatCount -= 1;
                yield return null;
            }
            ClearEmitters();

            //Move over to the next
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));

            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2VerticalStagger , stagePositions[8], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.50f));

            // A second tracking laser is added while the vertical stagger is still alive. Both run
            // until the ClearEmitters after this loop.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2TrackingLaser, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            //Main loop
            repeatCount = 3;

            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();

            //Finish up the pattern
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.ClearOrders();

            //Debug message test
            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern02 ");
            }

            // Clearing the flag makes the stage loop start this pattern again on the next frame if
            // the stage has not changed.
            runningAPattern = false;
            yield return null;
        }
        IEnumerator Pattern03()
        {
            //Declare we're running a patter
            runningAPattern = true;

            //Debug message test
            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern03 ");
            }

            //Move over to the stage beat
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 20f));

            //Fire a quick shot
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(s3CircleStaggerShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            //Fire a quick shoot
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(s3CircleStaggerShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            //Circle back to target area
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3TargetShotDelayed, transform, Vector3.up));

            //main loop
            repeatCount = 3;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20f));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20f));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));

                repeatCount -= 1;
                yield return null;
            }
            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            //Move to new area
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3SlidingStaggerShot , stagePositions[8], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3RotatingMachineGun, transform, Vector3.up));

            //main loop
            repeatCount = 3;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));

                repeatCount -= 1;
                yield return null;
            }
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            //Last main loop!
            facePlayer = true;

            // facePlayer is switched on for this loop only and turned off again after it.
            repeatCount = 3;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 30f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3GappedCircle, Vector3.up));
                // Together with the next wait, this holds the boss 3.7 seconds at the point before
                // the ring is cleared.
                yield return bom.StartCoroutine(bom.Order_Wait(0.35f));
                yield return bom.StartCoroutine(bom.Order_Wait(3.35f));
                ClearEmitters();
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 30f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3GappedCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.35f));
                yield return bom.StartCoroutine(bom.Order_Wait(3.35f));
                ClearEmitters();
                
                repeatCount -= 1;
                yield return null;
            }

            //Stop facing the player, turn back toward the start, and run the end.
            facePlayer = false;
            bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 20f));
            ClearEmitters();
            bom.ClearOrders();

            //Debug message test
            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern03 ");
            }

            // This restarts the pattern through the stage loop, the same way as the other
            // patterns.
            runningAPattern = false;

            yield return null;
        }

        //DEBUG
        IEnumerator DebugPattern01()
        {

            if (debugThis)
            {
                Debug.Log("Boss: Starting DEBUG PATTERN");
            }
            if (debugThis)
            {
                Debug.Log("Boss: Completed DEBUG Pattern");
            }

            yield return null;
        }
     }
}
