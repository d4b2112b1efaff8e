/*
 * Drives a five-stage boss fight as Unity coroutines. Enabling the object starts a pre-fight
 * routine that places the boss, waits and fires a trap. BeginBossFight then starts BossBattle,
 * which announces each stage and keeps restarting that stage's pattern until currentBossStage
 * moves on, with a three-second invincible pause between stages. Each pattern issues its moves,
 * waits and bullet emitters as orders run on bom, and reports that it has finished through the
 * shared runningAPattern flag. EndBossFight, StopPatterns and Die stop the stored enumerators and
 * clear bom's orders, and AnimUpdate smooths velocity into the animator each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WitchThief
{
    // This is a class that contains all the logic and all bosses functions. The boss working here steers all actions the boss at the end of stage 4 does. 

    public class Boss_Stage4EndBoss_Wizard : Boss
    {

        // Custom Boss stuffs
        [Space(5)]
        [Header("BOSS STAGE 4 END - WIZARD")]
        [Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
        public Trap PreFightTrap;

        //BOSS ATTACKS
        [Header("Boss Attacks")]
        public GameObject attack1;
        /// <summary>
        /// Emitter prefabs handed to bom's spawn orders in the pattern coroutines; each pattern
        /// picks its own mix, and several, such as aLaserTarget, recur across stages.
        /// </summary>
        public GameObject aCircleSpiral;
        public GameObject aLaserTarget;
        public GameObject aCircleSingle;
        public GameObject aStaggerHorz;
        public GameObject aStaggerCage;
        public GameObject aCircleTargetBurst;
        public GameObject aStaggerVertical;
        public GameObject aMachineGun;
        public GameObject aWheelBullet;
        public GameObject aTargetBursts;
        public GameObject aCircleGapped;

        // positions used by this boss during her pattern loop
        [Header("Boss Positions")]
        public Transform[] preFightPositions;
        /// <summary>
        /// Waypoints the patterns index directly. Indices up to 10 are read in Pattern03, so the
        /// array needs at least eleven entries; index 0 is also the parent transform passed for the
        /// stationary emitters.
        /// </summary>
        public Transform[] stagePositions;

        /// <summary>
        /// Handshake between BossBattle and the pattern coroutines. Each pattern sets it true on
        /// entry and false as its last step, and the stage loop starts a fresh pattern only on a
        /// frame where it reads false. This lets a pattern replay back to back for as long as its
        /// stage lasts.
        /// </summary>
        private bool runningAPattern;
        /// <summary>
        /// Ratio of current to maximum HP, refreshed every Update; with HP 750 and maxHP 1000 it
        /// reads 0.75.
        /// </summary>
        private float hpPercentage;
        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25f;

        // Local pattern setup
        private float spellCardStartTime;
        /// <summary>
        /// Loop counter shared by all patterns. BossBattle runs one pattern at a time, and each
        /// section reloads the counter before its loop.
        /// </summary>
        private int repeatCount;

        /// <summary>
        /// Enumerator instances are kept in fields so StopCoroutine(IEnumerator) can stop the exact
        /// running instance. A finished or stopped enumerator cannot be restarted, so the stage
        /// loops replace these with fresh ones before each run.
        /// </summary>
        private IEnumerator mainBossLoop;
        private IEnumerator pattern01;
        private IEnumerator pattern02;
        private IEnumerator pattern03;
        private IEnumerator pattern04;
        private IEnumerator pattern05;

        // Start is called before the first frame update
        protected override void Start()
        {
            base.Start();

            // Takes the starting HP as the maximum, so the ratio begins at exactly 1.0 and only
            // drops as HP falls. preFightPositions must hold at least one entry, because index 0
            // is read here and in PreFight.
            maxHP = HP;
            hpPercentage = (float)HP / (float)maxHP;

            // Set the boss to appear in the correct starting position.
            transform.position = preFightPositions[0].position;
        }

        // Update is called once per frame
        protected override void Update()
        {
            base.Update();

            // Recomputed every frame, after base.Update has run.
            hpPercentage = (float)HP / (float)maxHP;
        }

        /// <summary>
        /// On the first activation Unity calls OnEnable before Start, so PreFight begins, and runs
        /// up to its first yield, before Start sets the position. The coroutine belongs to this
        /// component and stops if the object is disabled.
        /// </summary>
        private void OnEnable()
        {
            if (debugThis)
            {
                Debug.Log("On enabled, this boss will enter the stage and trigger a trap");
            }

            StartCoroutine(PreFight());
        }

        protected override void AnimUpdate()
        {
            base.AnimUpdate();

            // animVelTarget follows currentVel and animVel eases toward it. With t =
            // Time.deltaTime * 1.5 at 60 frames per second, t is 0.025, so animVel closes about
            // 2.5% of the remaining gap each frame and the blend parameters change gradually
            // instead of jumping.
            animVelTarget = currentVel;
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);

            // Only the z and x components reach the animator, as forward and sideways speed; y is
            // not passed on.
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);
        }

        public override void BeginBossFight()
        {
            base.BeginBossFight();

            // All five pattern enumerators are created here, before any stage is reached, so
            // EndBossFight and StopPatterns have instances to pass to StopCoroutine even if the
            // fight ends during stage 1.
            mainBossLoop = BossBattle();
            pattern01 = Pattern01();
            pattern02 = Pattern02();
            pattern03 = Pattern03();
            pattern04 = Pattern04();
            pattern05 = Pattern05();

            StartCoroutine(mainBossLoop);
        }

        public override void EndBossFight()
        {
            // Stops the main loop and every pattern instance held in the fields. Orders started
            // through bom.StartCoroutine belong to bom rather than to this component, so these
            // StopCoroutine calls do not reach them; each stop path here pairs them with
            // bom.ClearOrders.
            StopCoroutine(mainBossLoop);
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            StopCoroutine(pattern05);
            bom.ClearOrders();

            base.EndBossFight();
        }

        protected override void Die()
        {
            // bom's orders are cleared on every death, whichever stage the boss is in.
            bom.ClearOrders();

            // If we are in the last stage, we should end the battle as well as the super class die.
            if(currentBossStage >= (bossStages - 1))
            {
                // The fight ends only on the last stage. With bossStages 5, currentBossStage 4
                // passes 4 >= 4 and calls EndBossFight, while stage 3 fails the test and only
                // base.Die runs.
                EndBossFight();
            }

            // base.Die runs last, after orders and, on the last stage, the coroutines have been
            // stopped.
            base.Die();
        }

        protected override void StopPatterns()
        {
            // Stops the pattern coroutines and bom's orders only; mainBossLoop is left running.
            base.StopPatterns();
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            StopCoroutine(pattern05);
            bom.ClearOrders();
        }

        // Defines the prefight routine (Pre-fight is the routine that happens before the battle begins, with a bit more control over when the fight begins)
        IEnumerator PreFight()
        {
            if (debugThis)
            {
                Debug.Log("BOSS: Prefight setup");
            }

            // Stays invincible through the pre-fight; nothing in PreFight clears it, and
            // BossBattle clears it after its opening three-second wait.
            invincible = true;

            // Set the starting position of the boss to the prefight position (should be off screen)
            transform.position = preFightPositions[0].position;

            // Face the boss to face the player
            facePlayer = true;

            // Yielding on bom's wait order holds this routine until that order finishes, so the
            // trap fires 0.5 s after the boss is placed.
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            // PreFightTrap must be assigned in the Inspector, since it is called directly.
            PreFightTrap.Activate();

            if (debugThis)
            {
                Debug.Log("BOSS: Prefight Complete");
            }

            yield return null;
        }

        /// <summary>
        /// Runs the whole fight as one linear script: a 3 s invincible opening, an optional debug
        /// loop, then five stage blocks keyed on currentBossStage values 0 to 4. Each block shows
        /// its title, plays the shout, calls SpellCard(50), then polls once per frame and restarts
        /// its pattern whenever runningAPattern is false. When the stage value changes, the boss is
        /// invincible for 3 s, after which orders, the pattern and the flag are reset before the
        /// next block. Nothing in this file assigns currentBossStage; it is only read.
        /// </summary>
        IEnumerator BossBattle()
        {
            if (debugThis)
            {
                Debug.Log("Boss: Beginning fight");
            }

            // Cleared at the start so the stage 1 loop launches Pattern01 on its first frame.
            runningAPattern = false;

            // The boss cannot be damaged for the first 3 s of the fight.
            invincible = true;

            yield return new WaitForSeconds(3);

            invincible = false;

            // Start movement and attacks here.

            // While debugPattern is set to true, this boss will run pattern 1. I use this to see and debug when unexpected things happen!
            while (debugPattern)
            {
                // debugPattern is rechecked after each DebugPattern01 run, so turning it off at
                // runtime falls through to stage 1; while it stays true, no stage begins.
                yield return StartCoroutine(DebugPattern01());

                yield return null;
            }

            // Stage 1 ------------------------------------------------------------------------------------------
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WitchSage2_p1", I2SaP + "PATTERN_SUBTITLE_WitchSage2_p1", I2SaP + "PATTERN_TYPE_WitchSage2_p1", 2f, 0.5f);
            // The title, subtitle and type keys are built by prefixing I2SaP. The shout is started
            // through a coroutine with a 0.05 s delay and a clip that changes per stage, B01 here
            // through B05 in the fifth block.
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerB01, 1f));
            SpellCard(50);

            // While the boss is at stage 1, it will do the following
            while (currentBossStage == 0)
            {
                if (!runningAPattern)
                {
                    // The previous instance is stopped and a new enumerator is built because a
                    // finished enumerator cannot run again. StartCoroutine runs Pattern01 up to
                    // its first yield at once, so the flag is already true when set here, and no
                    // second copy starts on the next frame.
                    StopCoroutine(pattern01);
                    pattern01 = Pattern01();
                    StartCoroutine(pattern01);
                    runningAPattern = true;
                }
                // Do this routine end loop
                yield return null;
            }

            if (debugThis)
            {
                Debug.Log("Stage 1 complete");
            }

            // Invincible for 3 s while the stage changes over. Pattern01 keeps running during this
            // wait, because it is only stopped afterwards.
            invincible = true;

            yield return new WaitForSeconds(3);

            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern01);
            // Resetting the flag lets the next stage loop start its pattern on its first frame.
            runningAPattern = false;

            // Stage 2 ------------------------------------------------------------------------------------------
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WitchSage2_p2", I2SaP + "PATTERN_SUBTITLE_WitchSage2_p2", I2SaP + "PATTERN_TYPE_WitchSage2_p2", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerB02, 1f));
            SpellCard(50);

            // While the boss is at stage 2, it will do the following
            while (currentBossStage == 1)
            {
                // Same restart rule as stage 1, applied to Pattern02 while currentBossStage is 1.
                if (!runningAPattern)
                {
                    StopCoroutine(pattern02);
                    pattern02 = Pattern02();
                    StartCoroutine(pattern02);
                    runningAPattern = true;
                }
                // Do this routine end loop
                yield return null;
            }

            if (debugThis)
            {
                Debug.Log("Stage 2 complete");
            }

            invincible = true;

            yield return new WaitForSeconds(3);

            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern02);
            runningAPattern = false;

            // Stage 3 ------------------------------------------------------------------------------------------
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WitchSage2_p3", I2SaP + "PATTERN_SUBTITLE_WitchSage2_p3", I2SaP + "PATTERN_TYPE_WitchSage2_p3", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerB03, 1f));
            SpellCard(50);

            // While the boss is at stage 3, it will do the following
            while (currentBossStage == 2)
            {
                // Pattern03 runs while the stage value is 2.
                if (!runningAPattern)
                {
                    StopCoroutine(pattern03);
                    pattern03 = Pattern03();
                    StartCoroutine(pattern03);
                    runningAPattern = true;
                }
                // Do this routine end loop
                yield return null;
            }

            if (debugThis)
            {
                Debug.Log("Stage 3 complete");
            }

            invincible = true;

            yield return new WaitForSeconds(3);

            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern03);
            runningAPattern = false;

            // Stage 4 ------------------------------------------------------------------------------------------
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WitchSage2_p4", I2SaP + "PATTERN_SUBTITLE_WitchSage2_p4", I2SaP + "PATTERN_TYPE_WitchSage2_p4", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerB04, 1f));
            SpellCard(50);

            // While the boss is at stage 4, it will do the following
            while (currentBossStage == 3)
            {
                // Pattern04 runs while the stage value is 3.
                if (!runningAPattern)
                {
                    StopCoroutine(pattern04);
                    pattern04 = Pattern04();
                    StartCoroutine(pattern04);
                    runningAPattern = true;
                }
                // Do this routine end loop
                yield return null;
            }

            if (debugThis)
            {
                Debug.Log("Stage 4 complete");
            }

            invincible = true;

            yield return new WaitForSeconds(3);

            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern04);
            runningAPattern = false;

            //Stage 5 ------------------------------------------------------------------------------------------
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WitchSage2_p5", I2SaP + "PATTERN_SUBTITLE_WitchSage2_p5", I2SaP + "PATTERN_TYPE_WitchSage2_p5", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerB05, 1f));
            SpellCard(50);

            // While the boss is at stage 5, it will do the following
            while (currentBossStage == 4)
            {
                // The fifth block is the last; once currentBossStage leaves 4, the routine winds
                // down and ends.
                if (!runningAPattern)
                {
                    StopCoroutine(pattern05);
                    pattern05 = Pattern05();
                    StartCoroutine(pattern05);
                    runningAPattern = true;
                }
                // Do this routine end loop
                yield return null;
            }

            if (debugThis)
            {
                Debug.Log("Stage 5 complete");
            }

            invincible = true;

            yield return new WaitForSeconds(3);

            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern05);
            runningAPattern = false;

            // Logged whether or not debugThis is set; the routine starts no further pattern after
            // this.
            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");

            yield return null;
        }

        /// <summary>
        /// Sets runningAPattern and clears it again before its only yield, issuing no orders, so it
        /// leaves the flag false.
        /// </summary>
        IEnumerator PatternEntrance()
        {
            runningAPattern = true;
            // Do the thing here!

            if (debugThis)
            {
                Debug.Log("Boss: Starting PatternEntrance ");
            }

            if (debugThis)
            {
                Debug.Log("Boss: Completed PatternEntrance ");
            }

            runningAPattern = false;
            yield return null;
        }
        /// <summary>
        /// First-stage pattern in three parts, each ending with ClearEmitters and a 0.5 s pause.
        /// Part 1 alternates positions 2 and 3, spawning a spiral and a targeted laser at each and
        /// firing a second laser 0.2 s before clearing. Part 2 tours six waypoints, firing a single
        /// circle and a laser at each stop. Part 3 sweeps between positions 3 and 2 under one
        /// horizontal stagger emitter.
        /// </summary>
        IEnumerator Pattern01()
        {
            runningAPattern = true;

            // Do the thing here!

            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern01 ");
            }

            // Orders
            facePlayer = false;
            // Player facing, switched on in PreFight, is turned off here, and no later step in
            // this file turns it back on. The face-direction order runs to completion before the
            // first move begins.
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[1], 20f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 30f));
            // 1st part of pattern
            repeatCount = 2;

            while (repeatCount > 0)
            {
                // Each pass moves to position 2 even though the opening move already went there,
                // so the second pass travels back from position 3.
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                // Spawn orders are started without yield, so both emitters start together and the
                // routine goes straight on to the wait; only yielded orders hold the pattern.
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                // Each half-pass waits 6.2 s + 0.2 s = 6.4 s, so the two passes hold 4 × 6.4 =
                // 25.6 s of waiting plus travel.
                yield return bom.StartCoroutine(bom.Order_Wait(6.2f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                // ClearEmitters runs before each move, so each position's set of emitters ends
                // before the boss reaches the next position.
                ClearEmitters();
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(6.2f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                ClearEmitters();
                repeatCount -= 1;

                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // 2nd part of pattern
            repeatCount = 2;

            while (repeatCount > 0)
            {
                // Six stops per pass in the order 2, 1, 3, 4, 0, 5, each followed by a 0.6 s wait:
                // 3.6 s per pass, 7.2 s over both, plus travel. Emitters are not cleared between
                // stops, only after the loop.
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                repeatCount -= 1;

                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // 3rd part of pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            // The stagger emitter is spawned once, with stagePositions[0] as its parent transform,
            // and stays through all four sweeps until the ClearEmitters after the loop.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aStaggerHorz, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            repeatCount = 4;

            while (repeatCount > 0)
            {
                // Four sweeps to position 3 and back to 2, each leg preceded by a 0.2 s pause: 1.6
                // s of waits in all, plus travel.
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                repeatCount -= 1;

                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // wrap up pattern and clear orders

            bom.ClearOrders();
            ClearEmitters();

            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern01 ");
            }

            // The flag is cleared only after the final cleanup, so BossBattle can start the next
            // run only once this run's orders and emitters have been cleared.
            runningAPattern = false;
            yield return null;
        }
        /// <summary>
        /// Second-stage pattern. Part 1 sweeps positions 2, 6, 7 and 3 under a cage emitter
        /// parented to stagePositions[0], firing a laser at each stop, then holds at position 0 for
        /// 8.6 s under a gapped circle. Part 2 tours positions 1, 2, 6, 8, 7 and 3 with a targeted
        /// burst at each stop, clearing emitters after every pass.
        /// </summary>
        IEnumerator Pattern02()
        {
            runningAPattern = true;
            // Do the thing here!

            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern02Spell ");
            }

            // 1st part of pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aStaggerCage, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            repeatCount = 2;

            while (repeatCount > 0)
            {
                // Four legs per pass, each preceded by a 0.2 s pause and ending with a laser: 0.8
                // s of waits per pass, 1.6 s over both passes.
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            // The gapped circle is parented to the same waypoint the boss has just reached and
            // runs for 8.6 s before it is cleared.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aCircleGapped, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(8.6f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // 2nd part of pattern
            repeatCount = 2;

            // 2nd part of pattern
            while (repeatCount > 0)
            {
                // Six stops at 0.6 s each give 3.6 s of waits per pass; the ClearEmitters at the
                // end of each pass means the second pass starts with no bursts left running.
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                ClearEmitters();

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            bom.ClearOrders();
            ClearEmitters();

            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern02SpellCard ");
            }

            runningAPattern = false;
            yield return null;
        }
        /// <summary>
        /// Third-stage pattern. Part 1 parents a vertical stagger to stagePositions[0] and a laser
        /// emitter to the boss's own transform, then paces between positions 3 and 4. Part 2 tours
        /// 2, 9, 10 and 3 with a machine-gun emitter parented to the boss. Part 3 holds at position
        /// 0 for 10.5 s under a spiral and target bursts.
        /// </summary>
        IEnumerator Pattern03()
        {
            runningAPattern = true;
            // Do the thing here!

            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern03 ");
            }

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aStaggerVertical, stagePositions[0], Vector3.up));
            // Passing transform instead of a waypoint parents this laser emitter to the boss
            // itself.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserTarget, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.4f));
            repeatCount = 3;

            while (repeatCount > 0)
            {
                // These legs use 6 where most moves use 20. The first pass begins at position 3,
                // where the opening move left the boss, so no travel is needed on that leg; the
                // three passes hold 3 × 1.2 = 3.6 s of waits.
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 6f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 6f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // 2nd part of pattern
            repeatCount = 2;

            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                // Each of the two passes spawns a new machine-gun emitter parented to the boss,
                // and each pass ends with ClearEmitters before the next spawns another.
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aMachineGun, transform, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 20f));
                // Position 10 is the highest waypoint index read in this file; this stop fires a
                // single circle rather than a laser.
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

                ClearEmitters();

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // 3rd part of pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));
            // The same 10.5 s spiral-and-bursts hold at position 0 is reused as part 2 of
            // Pattern05.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBursts, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(10.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            bom.ClearOrders();
            ClearEmitters();

            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern03 ");
            }

            runningAPattern = false;
            yield return null;
        }
        /// <summary>
        /// Fourth-stage pattern. Part 1 holds at position 0 for 7.5 s with a wheel emitter parented
        /// to that waypoint and target bursts parented to the boss. Part 2 is the horizontal
        /// stagger sweep from Pattern01, lengthened to six passes, with a laser at each end. Part 3
        /// repeats Pattern01's six-stop tour of circles and lasers.
        /// </summary>
        IEnumerator Pattern04()
        {
            runningAPattern = true;
            // Do the thing here!

            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern04 ");
            }

            // 1st part of pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aWheelBullet, stagePositions[0], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetBursts, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(7.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // 2nd part of pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aStaggerHorz, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            // Six passes, each with two 0.2 s pauses: 2.4 s of waits in all, with moves at 10
            // where Pattern01's sweep uses 20.
            repeatCount = 6;

            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 10f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 10f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // 3rd part of pattern
            repeatCount = 2;

            while (repeatCount > 0)
            {
                // Same route and timing as Pattern01 part 2: stops at 2, 1, 3, 4, 0 and 5, with
                // 0.6 s at each.
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSingle, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            bom.ClearOrders();
            ClearEmitters();

            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern04 ");
            }

            runningAPattern = false;
            yield return null;
        }
        /// <summary>
        /// Final-stage pattern built from earlier pieces: Pattern02's 8.6 s gapped circle at
        /// position 0, Pattern03's 10.5 s spiral and target bursts, then Pattern02's cage sweep
        /// with lasers at positions 2, 6, 7 and 3.
        /// </summary>
        IEnumerator Pattern05()
        {
            runningAPattern = true;
            // Do the thing here!

            if (debugThis)
            {
                Debug.Log("Boss: Starting Pattern 05 ");
            }

            // 1st part of pattern
            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aCircleGapped, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(8.6f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // 2nd part of pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));
            // Part 2 moves to position 0 again, where part 1 left the boss, so the spiral and
            // bursts start without any travel.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBursts, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(10.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // 3rd part of pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aStaggerCage, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            repeatCount = 2;

            while (repeatCount > 0)
            {
                // Same four-leg sweep as Pattern02 part 1: a 0.2 s pause before each leg and a
                // laser at each stop, 1.6 s of waits over the two passes.
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTarget, Vector3.up));

                repeatCount--;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            bom.ClearOrders();
            ClearEmitters();

            if (debugThis)
            {
                Debug.Log("Boss: Completed Pattern05 ");
            }

            runningAPattern = false;
            yield return null;
        }

        /// <summary>
        /// Debug routine that BossBattle runs in a loop while debugPattern is true. It only turns
        /// player facing off and rotates toward stagePositions[0] with the face-direction order,
        /// logging its start and end when debugThis is set.
        /// </summary>
        IEnumerator DebugPattern01()
        {

            // Do the thing here!

            if (debugThis)
            {
                Debug.Log("Boss: Starting DEBUG PATTERN");
            }

            // Orders go here!
            // 1st part of pattern
            facePlayer = false;
            // Unlike the stage patterns, this routine leaves runningAPattern alone, because
            // BossBattle waits on it directly with yield return instead of polling the flag.
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 5f));

            if (debugThis)
            {
                Debug.Log("Boss: Completed DEBUG Pattern");
            }

            yield return null;
        }
    }
}
