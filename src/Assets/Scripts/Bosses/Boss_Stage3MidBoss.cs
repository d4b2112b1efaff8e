/*
 * Scripts a three-phase boss encounter by sequencing orders on the inherited bom object. Enabling
 * the object runs PreFight, which places the boss at its first pre-fight point, keeps it
 * invincible and activates PreFightTrap after half a second. BeginBossFight then builds the
 * pattern enumerators and starts BossBattle. BossBattle polls currentBossStage and restarts
 * Pattern01, Pattern02 or Pattern03 whenever the shared runningAPattern flag reads false, with a
 * three-second invincible pause between phases. Each pattern chains Order_* coroutines from bom,
 * yielding on moves and waits while starting spawns and summons without waiting, and EndBossFight,
 * Die and StopPatterns stop the stored enumerators and call bom.ClearOrders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// The patterns index the inspector-set Transform arrays directly, so preFightPositions needs
    /// at least 1 entry, stage1Positions and stage2Positions at least 9, and stage3Positions at
    /// least 7; a shorter array throws an IndexOutOfRangeException inside the running coroutine.
    /// </summary>
    public class Boss_Stage3MidBoss : Boss
    {
        //---------SERIALIZED VARIABLES
        // Trap to be triggered after intro movement
        [Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
        [Space(5)]
        [Header("BOSS STAGE 3 MID")]
        public Trap PreFightTrap;

        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25f;

        // Order emitters for the boss to play
        [Header("Boss Attacks")]
        public GameObject attack1;
        /// <summary>
        /// Emitter and summon prefabs handed to bom's spawn orders. The s1/s2/s3 prefixes do not
        /// limit where they are used: s1ArcShot, s1ArcBurst, s1BoltStorm and s1SummonArcDoll also
        /// appear in later patterns, and s2TargetedLaser appears in Pattern03.
        /// </summary>
        public GameObject s1StraightShot;
        public GameObject s1ArcShot;
        public GameObject s1CircleShotTwisting;
        public GameObject s1SummonArcDoll;
        public GameObject s1BoltStorm;
        public GameObject s1CircleBurst;
        public GameObject s1StraightLaser;
        public GameObject s1ArcBurst;
        public GameObject s1Dumbfire;
        public GameObject s2TargetedLaser;
        public GameObject s2BulletWall;
        public GameObject s2TwistingCircle;
        public GameObject s3AngledShotLeft;
        public GameObject s3AngledShotRight;
        public GameObject s3CheckerShot;
        public GameObject s3TwistingCircleShot;
        public GameObject s3OneShotCircle;

        // Transform positions for boss to refer to when moving
        [Header("Boss Positions")]
        public Transform[] preFightPositions;
        /// <summary>
        /// Waypoints for Pattern01. Indices 5 and 6 are used only as doll summon points, and 7 and
        /// 8 only as the third argument of Order_MoveAlongCurve.
        /// </summary>
        public Transform[] stage1Positions;
        /// <summary>
        /// Waypoints for Pattern02. Points 0 to 2 are the arc-burst and summoning spots visited in
        /// turn, 3 to 6 are the laser sweep and doll summon points, and 7 and 8 are bullet-wall and
        /// twisting-circle stations.
        /// </summary>
        public Transform[] stage2Positions;
        /// <summary>
        /// Waypoints for Pattern03. Entry 0 is used only as the parent transform for the angled and
        /// checker emitters, so those emitters are attached to it rather than to the boss.
        /// </summary>
        public Transform[] stage3Positions;

        //---------INTERNAL VARIABLES
        bool runningAPattern;
        /// <summary>
        /// Current HP as a fraction of maxHP, refreshed every frame in Update.
        /// </summary>
        float hpPercentage;

        // timers
        float spellCardStartTime;

        //---------CORE FUNCTIONS
        IEnumerator mainBossLoop;
        /// <summary>
        /// The pattern enumerators are kept in fields so StopCoroutine can target the exact running
        /// instance; BossBattle replaces each one with a fresh enumerator before every restart.
        /// </summary>
        IEnumerator pattern01;
        IEnumerator pattern02;
        IEnumerator pattern03;

        /// <summary>
        /// maxHP is taken from whatever HP holds at Start, so hpPercentage begins at exactly 1. The
        /// boss is also snapped to the first pre-fight point, which PreFight has already done if
        /// OnEnable ran first.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            maxHP = HP;
            // The casts keep the division in floating point. With HP 250 and maxHP 500 this gives
            // 0.5, where integer division would give 0.
            hpPercentage = ((float)HP / (float)maxHP);
            transform.position = preFightPositions[0].position;
        }

        protected override void Update()
        {
            base.Update();
            // Recomputed after base.Update every frame. Because maxHP is fixed at Start, the value
            // falls from 1 toward 0 as HP drops.
            hpPercentage = ((float)HP / (float)maxHP);
        }

        /// <summary>
        /// Unity calls OnEnable on every activation, and on the first one it runs before Start.
        /// PreFight therefore begins before Start runs, and re-enabling the object starts PreFight
        /// again.
        /// </summary>
        void OnEnable()
        {
            if (debugThis) { Debug.Log("On enabled, this boss will enter the stage and trigger a trap"); }
            StartCoroutine(PreFight());
        }

        protected override void AnimUpdate()
        {
            base.AnimUpdate();
            animVelTarget = currentVel;
            // The animator velocity eases toward currentVel instead of jumping. At 60 frames per
            // second the lerp factor is 1/60 × 1.5 = 0.025, so each frame closes about 2.5% of the
            // remaining gap.
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);
            // Only the z and x components are passed on, to ForwardVel and SideVel; y is not sent
            // to the animator.
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);
        }

        public override void BeginBossFight()
        {
            base.BeginBossFight();
            // Creating all three enumerators here gives EndBossFight and StopPatterns a non-null
            // instance to pass to StopCoroutine, even for phases not yet reached. BossBattle
            // replaces each one before using it.
            mainBossLoop = BossBattle();
            pattern01 = Pattern01();
            pattern02 = Pattern02();
            pattern03 = Pattern03();
            // mainBossLoop is stored so EndBossFight can stop this exact coroutine.
            StartCoroutine(mainBossLoop);
        }

        public override void EndBossFight()
        {
            // These StopCoroutine calls reach only coroutines started on this component. The
            // Order_* coroutines were started through bom.StartCoroutine and run on bom, so
            // bom.ClearOrders is also called before handing over to the base class.
            StopCoroutine(mainBossLoop);
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            bom.ClearOrders();
            base.EndBossFight();

        }

        protected override void Die()
        {
            bom.ClearOrders();
            // The fight is ended only when the boss dies in its last stage. With bossStages 3,
            // currentBossStage 2 satisfies 2 >= 2 and calls EndBossFight, while a death at stage 0
            // or 1 goes to base.Die after clearing orders.
            if (currentBossStage >= bossStages - 1)
            {
                EndBossFight();
            }
            base.Die();
        }

        protected override void StopPatterns()
        {
            base.StopPatterns();
            // A pattern stopped here never reaches its own last line, so runningAPattern stays
            // true; BossBattle clears the flag itself at each phase change.
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            bom.ClearOrders();
        }

        //--------BOSS STATE COROUTINES

        /// <summary>
        /// Blank intro state, used to initialize any activities this boss must do before entering stage
        /// </summary>
        /// <returns></returns>
        IEnumerator PreFight()
        {
            if (debugThis) { Debug.Log("BOSS: Prefight setup"); }
            // The invincibility set here lasts through the pre-fight and is lifted only by
            // BossBattle after its opening three-second wait.
            invincible = true;
            transform.position = preFightPositions[0].position;
            facePlayer = true;
            // The wait runs as a coroutine on bom, and yielding the returned Coroutine makes
            // PreFight resume only after the half second has passed.
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            // The inspector tooltip says this trap should start a conversation. BeginBossFight is
            // not called anywhere in this class.
            PreFightTrap.Activate();

            if (debugThis) { Debug.Log("BOSS: Prefight Complete"); }
            yield return null;
        }
        /// <summary>
        /// Boss battle. Cycles through 3 patterns, each looping until its phase completes
        /// </summary>
        /// <returns></returns>
        IEnumerator BossBattle()
        {
            if (debugThis) { Debug.Log("Boss: Beginning fight"); }
            // runningAPattern is cleared so the first phase loop starts Pattern01 on its first
            // pass.
            runningAPattern = false;
            invincible = true;
            // Three seconds of invincibility open the fight, and the same pause separates each
            // later phase.
            yield return new WaitForSeconds(3f);
            invincible = false;


            // Debug catch pattern, here to test patterns quickly outside of flow on demand
            while (debugPattern)
            {
                // While debugPattern stays true, the fight repeats DebugPattern01 indefinitely and
                // never reaches phase 1. The flag is rechecked only after each full debug run.
                yield return StartCoroutine(DebugPattern01());
                yield return null;
            }

            // START PHASE 1
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_Bishop1_p1",
                I2SaP + "PATTERN_SUBTITLE_Bishop1_p1",
                I2SaP + "PATTERN_TYPE_Bishop1_p1", 2f, 0.5f);
            // The shout is started as a separate coroutine on this component and is not yielded,
            // so the phase carries on without waiting for it.
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, 
                WitchThiefBehaviour.audioController.ssBishopA01, 1f));
            // SpellCard is called once at the start of each phase, each time with 45.
            SpellCard(45);
            // The phase loop polls currentBossStage once per frame. Nothing in this class changes
            // that value, so the phase lasts until it moves off 0.
            while (currentBossStage == 0)
            {
                // Pattern01 clears runningAPattern on its last line, so this branch starts a new
                // run on the frame after a full run finishes.
                if (!runningAPattern)
                {
                    StopCoroutine(pattern01);
                    // A finished iterator cannot be rewound, so a fresh enumerator is built from
                    // Pattern01 before each start.
                    pattern01 = Pattern01();
                    StartCoroutine(pattern01);
                    // StartCoroutine has already run Pattern01 up to its first yield, where the
                    // pattern set the flag. Setting it here as well keeps the next frame from
                    // starting a second copy.
                    runningAPattern = true;
                }
                yield return null;
            }
            if (debugThis) { Debug.Log("Stage 1 complete"); }


            // During this invincible pause the phase-1 pattern keeps running; this coroutine stops
            // it only after the wait, unless StopPatterns has already ended it.
            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            // START PHASE 2


            bom.ClearOrders();
            // The pattern is stopped mid-run, so its own closing runningAPattern = false never
            // executes. The next line clears the flag so phase 2 starts its pattern on the first
            // pass.
            StopCoroutine(pattern01);
            runningAPattern = false;
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_Bishop1_p2",
                I2SaP + "PATTERN_SUBTITLE_Bishop1_p2",
                I2SaP + "PATTERN_TYPE_Bishop1_p2", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f,
                WitchThiefBehaviour.audioController.ssBishopA02, 1f));
            SpellCard(45);
            // Phase 2 uses the same restart loop as phase 1, driving Pattern02 while
            // currentBossStage is 1.
            while (currentBossStage == 1)
            {
                if (!runningAPattern)
                {
                    StopCoroutine(pattern02);
                    pattern02 = Pattern02();
                    StartCoroutine(pattern02);
                    runningAPattern = true;
                }
                yield return null;
            }
            if (debugThis) { Debug.Log("Stage 2 complete"); }

            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            // START PHASE 3


            bom.ClearOrders();
            // This is the same hand-off as after phase 1: orders are cleared, Pattern02 is
            // stopped, and the flag is cleared so Pattern03 starts on the first pass.
            StopCoroutine(pattern02);
            runningAPattern = false;
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_Bishop1_p3",
                I2SaP + "PATTERN_SUBTITLE_Bishop1_p3",
                I2SaP + "PATTERN_TYPE_Bishop1_p3", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f,
                WitchThiefBehaviour.audioController.ssBishopA03, 1f));
            SpellCard(45);
            // Phase 3 loops Pattern03 while currentBossStage is 2.
            while (currentBossStage == 2)
            {
                if (!runningAPattern)
                {
                    StopCoroutine(pattern03);
                    pattern03 = Pattern03();
                    StartCoroutine(pattern03);
                    runningAPattern = true;
                }
                yield return null;
            }
            if (debugThis) { Debug.Log("Stage 3 complete"); }

            // After the last phase the boss gets one more three-second invincible window before
            // its final pattern is stopped.
            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;


            bom.ClearOrders();
            StopCoroutine(pattern03);
            runningAPattern = false;
            // Unlike the other logs, this one is not guarded by debugThis, and the coroutine ends
            // right after it.
            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");
            yield return null;
        }


        //--------------------
        // PATTERN COROUTINES
        //--------------------

        /// <summary>
        /// The boss's entrance; could be its prefight state or anything done before the main battle begins
        /// </summary>
        /// <returns></returns>
        IEnumerator PatternEntrance()
        {
            // runningAPattern is set and cleared with no yield in between, so the flag is already
            // false again when this coroutine first yields.
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting PatternEntrance "); }

            if (debugThis) { Debug.Log("Boss: Completed PatternEntrance "); }

            runningAPattern = false;
            yield return null;
        }

        /// <summary>
        /// Runs five sections in order on stage1Positions: arc shots from point 0, twisting circles
        /// while looping between points 2 and 1, bolt storms with summoned dolls, straight lasers
        /// across points 2, 3, 4 and 1, and dumbfire curves between points 1 and 2. Moves and waits
        /// are yielded so each step finishes before the next. Spawns and summons are started
        /// without yielding, so they run alongside.
        /// </summary>
        IEnumerator Pattern01()
        {
            // Set on entry so BossBattle does not start another copy while this one runs.
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting Pattern01 "); }

            // Local Variables
            int repeatCount = 1;

            // facePlayer is turned off and the boss turns toward stage1Positions[0]. Nothing in
            // this class turns facePlayer back on, so it stays off through the later patterns.
            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[0], 5f));

            // 01
            // Movements
            if (debugThis) { Debug.Log("Boss: 01 Arcshots"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage1Positions[0].position, 1.4f));

            // This emitter is spawned with the boss's transform as its parent. It stays active
            // through the arc-shot loop and is removed by the ClearEmitters call after it.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1StraightShot, transform, Vector3.up));
            repeatCount = 5;
            // Five passes, each spawning an arc shot and waiting one second, hold the boss at
            // point 0 for about five seconds.
            while (repeatCount > 0)
            {
                bom.StartCoroutine(bom.Order_SpawnEmitter(s1ArcShot, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1f));
                repeatCount--;
                yield return null;
            }
            ClearEmitters();

            // 02
            // Movements
            if (debugThis) { Debug.Log("Boss: 02 Twisted Circles"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage1Positions[1].position, 1.4f));
            // Two dolls are summoned at points 6 and 5 without waiting. The twisting-circle
            // emitter is then parented to the boss for the laps below.
            bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage1Positions[6]));
            bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage1Positions[5]));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1CircleShotTwisting, transform, Vector3.up));
            repeatCount = 3;
            while (repeatCount > 0)
            {
                // Each of the three laps moves flat to point 2, then curves back to point 1, with
                // point 7 as the third curve argument.
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[2].position, 10f));
                yield return bom.StartCoroutine(bom.Order_MoveAlongCurve(stage1Positions[2].position, stage1Positions[1].position, stage1Positions[7].position, 0.33f));
                repeatCount--;
                yield return null;
            }
            ClearEmitters();

            // 03
            // Movements
            if (debugThis) { Debug.Log("Boss: 03 BoltStorm"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage1Positions[0].position, 1.4f));
            // Each of the four passes spawns a bolt storm, summons dolls at points 1 and 2, waits
            // two seconds and then clears emitters.
            repeatCount = 4;
            while (repeatCount > 0)
            {
                bom.StartCoroutine(bom.Order_SpawnEmitter(s1BoltStorm, Vector3.up));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage1Positions[1]));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage1Positions[2]));
                yield return bom.StartCoroutine(bom.Order_Wait(2f));
                repeatCount--;
                ClearEmitters();
                yield return null;
            }

            // 04
            // Movements
            if (debugThis) { Debug.Log("Boss: 04 Laser Strikes"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage1Positions[2].position, 1.4f));
            // The circle burst stays parented to the boss across all three laser circuits and is
            // cleared only after the loop.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1CircleBurst, transform, Vector3.up));
            repeatCount = 3;
            // Each circuit fires four lasers, one each at points 2, 3, 4 and 1, with 1.25 seconds
            // between each shot and the next move. That makes 12 lasers over the three circuits.
            while (repeatCount > 0)
            {
                bom.StartCoroutine(bom.Order_SpawnEmitter(s1StraightLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15f));

                bom.StartCoroutine(bom.Order_SpawnEmitter(s1StraightLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[4].position, 15f));

                bom.StartCoroutine(bom.Order_SpawnEmitter(s1StraightLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[1].position, 15f));

                bom.StartCoroutine(bom.Order_SpawnEmitter(s1StraightLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[2].position, 15f));
                repeatCount--;
                yield return null;
            }
            ClearEmitters();

            // 05
            // Movements
            if (debugThis) { Debug.Log("Boss: 05 Curved Dumbfire"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[1].position, 15f));
            repeatCount = 4;
            // Each of the four round trips curves from point 1 to point 2 (third argument point 7)
            // and back (third argument point 8) with a dumbfire emitter on the boss. It fires a
            // 0.6-second arc burst at each end, with ClearEmitters between every step.
            while (repeatCount > 0)
            {
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1Dumbfire, transform, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveAlongCurve(stage1Positions[1].position, stage1Positions[2].position, stage1Positions[7].position, 0.33f));
                ClearEmitters();
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcBurst, transform, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                ClearEmitters();
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1Dumbfire, transform, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveAlongCurve(stage1Positions[2].position, stage1Positions[1].position, stage1Positions[8].position, 0.33f));
                ClearEmitters();
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcBurst, transform, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                ClearEmitters();
                repeatCount--;
                ClearEmitters();
                yield return null;
            }

            // End Pattern
            bom.ClearOrders();
            if (debugThis) { Debug.Log("Boss: Completed Pattern01 "); }
            // Clearing the flag last lets BossBattle restart the pattern on its next frame if the
            // stage is still 0.
            runningAPattern = false;
            yield return null;
        }

        /// <summary>
        /// Works through stage2Positions in three sections. First come arc bursts followed by
        /// three-laser sweeps across points 3 to 6. Then a bullet wall with arc shots at four
        /// stations, and finally rounds of doll summons with twisting circles.
        /// </summary>
        IEnumerator Pattern02()
        {
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting Pattern02Spell "); }

            // Local Variables
            int repeatCount = 0;

            // 01
            // Movements
            if (debugThis) { Debug.Log("Boss: 01 Targeted Lasers"); }
            // repeatCount starts at 1, so this body runs exactly once. It visits points 0, 1 and 2
            // in turn, each followed by the same 2.5-second arc burst and laser sweep.
            repeatCount = 1;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[0].position, 1.4f));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcBurst, transform, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(2.5f));
                ClearEmitters();
                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[3].position, 1.4f));
                // The lasers are spawned unparented at points 3, 4 and 5, each half a second
                // before the boss slides to the next point. That gives 9 lasers over the three
                // sweeps.
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[5].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[6].position, 15f));

                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[1].position, 1.4f));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcBurst, transform, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(2.5f));
                ClearEmitters();
                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[3].position, 1.4f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[5].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[6].position, 15f));

                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[2].position, 1.4f));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcBurst, transform, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(2.5f));
                ClearEmitters();
                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[3].position, 1.4f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[5].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[6].position, 15f));

                repeatCount--;
                ClearEmitters();
                yield return null;
            }

            // 02
            // Movements
            if (debugThis) { Debug.Log("Boss: 02 Bullet Wall"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[7].position, 1.4f));

            // The bullet wall is spawned once, unparented, before the loop and is cleared only
            // after all three circuits.
            bom.StartCoroutine(bom.Order_SpawnEmitter(s2BulletWall, Vector3.up));
            // Each circuit fires an arc shot at points 7, 6, 8 and 3 in turn before returning to
            // point 7. That makes 12 arc shots over three circuits.
            repeatCount = 3;
            while (repeatCount > 0)
            {
                bom.StartCoroutine(bom.Order_SpawnEmitter(s1ArcShot, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[6].position, 15f));

                bom.StartCoroutine(bom.Order_SpawnEmitter(s1ArcShot, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[8].position, 15f));

                bom.StartCoroutine(bom.Order_SpawnEmitter(s1ArcShot, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[3].position, 15f));

                bom.StartCoroutine(bom.Order_SpawnEmitter(s1ArcShot, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[7].position, 15f));
                repeatCount--;
            }
            ClearEmitters();

            // 03
            // Movements
            if (debugThis) { Debug.Log("Boss: 03 Summon Arcs"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[0].position, 1.4f));
            // Each of the four repeats visits points 0, 1 and 2. From each it summons dolls at
            // points 3 to 6, 0.6 seconds apart, then fires a 2.5-second twisting circle from point
            // 7. One run totals 48 dolls and 12 circles.
            repeatCount = 4;
            while (repeatCount > 0)
            {
                // On the first pass this repeats the move made just before the loop; on later
                // passes it brings the boss back from point 7.
                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[0].position, 1.4f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[3]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[4]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[5]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[6]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[7].position, 1.4f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TwistingCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(2.5f));
                ClearEmitters();
                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[1].position, 1.4f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[3]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[4]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[5]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[6]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[7].position, 1.4f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TwistingCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(2.5f));
                ClearEmitters();
                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[2].position, 1.4f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[3]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[4]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[5]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                bom.StartCoroutine(bom.Order_SummonEntity(s1SummonArcDoll, stage2Positions[6]));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

                yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage2Positions[7].position, 1.4f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TwistingCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(2.5f));
                ClearEmitters();
                repeatCount--;
                yield return null;
            }

            bom.ClearOrders();
            if (debugThis) { Debug.Log("Boss: Completed Pattern02SpellCard "); }
            // Reached only after all three sections finish. A pattern stopped by a phase change
            // leaves the flag for BossBattle to clear.
            runningAPattern = false;
            yield return null;
        }

        /// <summary>
        /// Uses stage3Positions in three sections. First, two rounds of angled slashes with arc
        /// shots fired during a sweep across points 1 to 4. Then checker circles alternating
        /// between points 1 and 2, and finally a laser box of targeted lasers and one-shot circles
        /// at points 1, 2, 5 and 6.
        /// </summary>
        IEnumerator Pattern03()
        {
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting Pattern03 "); }

            // Local Variables
            int repeatCount = 0;
            int repeatCountB = 0;

            // 01
            // Movements
            if (debugThis) { Debug.Log("Boss: 01 Angled Slashes"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage3Positions[1].position, 1.4f));
            // The outer loop runs twice, each time firing a left-angled block and then a
            // right-angled one. Each block spawns 1 arc shot at its start plus 8 per inner pass,
            // so 17 per block, 34 per outer pass and 68 per run.
            repeatCountB = 2;
            while (repeatCountB > 0)
            {
                // The angled shot is parented to stage3Positions[0] rather than the boss, while
                // each arc shot is parented to the boss transform.
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3AngledShotLeft, stage3Positions[0], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                // Each inner pass slides through points 2, 3 and 4 and back to 1. It fires one arc
                // shot on arrival at each point and another 0.5 seconds later.
                repeatCount = 2;
                while (repeatCount > 0)
                {
                    yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));

                    yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[3].position, 15f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));

                    yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[4].position, 15f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));

                    yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    repeatCount--;
                    yield return null;
                }
                // Clearing here ends the left-angled block before the right-angled one starts.
                ClearEmitters();
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3AngledShotRight, stage3Positions[0], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                repeatCount = 2;
                while (repeatCount > 0)
                {
                    yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));

                    yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[3].position, 15f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));

                    yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[4].position, 15f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));

                    yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                    bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1ArcShot, transform, Vector3.up));
                    repeatCount--;
                    yield return null;
                }
                ClearEmitters();
                repeatCountB--;
                yield return null;
            }

            // 02
            // Movements
            if (debugThis) { Debug.Log("Boss: 02 Checker Circles"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
            // The checker emitter is parented to stage3Positions[0] and stays active through all
            // three cycles below until ClearEmitters.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3CheckerShot, stage3Positions[0], Vector3.up));
            repeatCount = 3;
            // Each cycle fires a twisting circle at point 1 and waits 3.5 seconds, then does the
            // same at point 2. The three cycles therefore take at least 21 seconds.
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3TwistingCircleShot, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(3.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3TwistingCircleShot, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(3.5f));
                repeatCount--;
                yield return null;
            }
            ClearEmitters();

            // 03
            // Movements
            if (debugThis) { Debug.Log("Boss: 03 LaserBox"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
            // The bolt storm is spawned once before the loop, and the boss then circuits points 1,
            // 2, 5 and 6.
            bom.StartCoroutine(bom.Order_SpawnEmitter(s1BoltStorm, Vector3.up));
            repeatCount = 3;
            // Each of the three circuits fires a targeted laser and a one-shot circle together at
            // every point, 0.5 seconds apart. That makes 12 of each per run.
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3OneShotCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3OneShotCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[5].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3OneShotCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[6].position, 15f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s2TargetedLaser, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(s3OneShotCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
                repeatCount--;
                yield return null;
            }

            // End Pattern
            bom.ClearOrders();
            if (debugThis) { Debug.Log("Boss: Completed Pattern03 "); }
            // Clearing the flag lets BossBattle restart Pattern03 on its next frame while
            // currentBossStage is still 2.
            runningAPattern = false;
            yield return null;
        }


        // DEBUG PATTERNS

        /// <summary>
        /// A blank debug pattern used in debug mode
        /// </summary>
        /// <returns></returns>
        IEnumerator DebugPattern01()
        {
            // BossBattle runs this in its debugPattern loop. It turns the boss toward
            // stage1Positions[0], moves it to stage1Positions[2] and spawns one boss-parented
            // straight laser.
            if (debugThis) { Debug.Log("Boss: Starting DEBUG PATTERN"); }

            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[0], 5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPosition(stage1Positions[2].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1StraightLaser, transform, Vector3.up));
            // Yielding this ten-second wait keeps BossBattle's debug loop from starting another
            // run until it ends.
            yield return bom.StartCoroutine(bom.Order_Wait(10f));

            if (debugThis) { Debug.Log("Boss: Completed DEBUG Pattern"); }
            yield return null;
        }
    }
}
