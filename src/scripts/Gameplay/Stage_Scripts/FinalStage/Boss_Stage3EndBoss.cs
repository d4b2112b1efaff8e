/*
 * Runs a five-stage boss fight as coroutines on top of the Boss base class. Enabling the object
 * runs PreFight, which keeps the boss invincible at its first pre-fight point and activates a trap
 * after half a second. BeginBossFight starts BossBattle, which for each currentBossStage value 0
 * to 4 shows a title, plays a shout, calls SpellCard and keeps restarting one pattern until the
 * value changes. The flag runningAPattern is the handshake: a pattern sets it on entry and clears
 * it on its last step. Moves, waits, summons and spawns run as coroutines on bom, so stop paths
 * also clear bom's orders.
 */
using UnityEngine;
using System.Collections;

namespace WitchThief
{
    /// <summary>
    /// Extends Boss, overriding its Start, Update, AnimUpdate, BeginBossFight, EndBossFight, Die
    /// and StopPatterns hooks, and reading inherited state such as HP, maxHP, bom, invincible,
    /// facePlayer, currentBossStage, debugThis and debugPattern.
    /// </summary>
    public class Boss_Stage3EndBoss : Boss
    {
        /// <summary>
        /// PreFight activates this trap half a second after placing the boss, calling Activate on
        /// it with no null check, so it must be assigned before the object is enabled.
        /// </summary>
        [Header("BOSS STAGE 3 END")]
        [Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
        [Space(5)]
        public Trap PreFightTrap;
        #region BOSS_PUBLIC_VARIABLES
        /// <summary>
        /// Prefabs handed to bom's order methods by the patterns below; each is spawned either free
        /// through Order_SpawnEmitter or attached to a transform through
        /// Order_SpawnParentedEmitter, and summonArcEnemy is also passed to Order_SummonEntity.
        /// </summary>
        [Header("Boss Attacks")]
        public GameObject attack1;
        /// <summary>
        /// Summoned at summonPositions entries in the first or second section of every pattern, and
        /// spawned as a parented emitter on the boss by DebugPattern01.
        /// </summary>
        public GameObject summonArcEnemy;
        /// <summary>
        /// Spawned at each stop of the checker laser route in Pattern01 and Pattern05, and in
        /// Pattern04 four at a time, parented to stagePositions 3 to 6.
        /// </summary>
        public GameObject targetedLaser;
        /// <summary>
        /// Parented to stagePositions[13] rather than to the boss, so it stays at that point while
        /// the boss runs the checker laser route.
        /// </summary>
        public GameObject checkerBullets;
        /// <summary>
        /// Parented to the boss transform, so it travels with the boss through the strafe sections
        /// of Pattern01, Pattern03 and Pattern04.
        /// </summary>
        public GameObject targetedMachineGun;
        /// <summary>
        /// The most reused burst: spawned at most stops of the movement sections in every pattern
        /// except Pattern02, which uses circleTargeted and largeOrbCircle instead.
        /// </summary>
        public GameObject circleShotBasic;
        /// <summary>
        /// Parented to the boss in Pattern01's last section, in Pattern02's checker angle and large
        /// orb sections, and in Pattern05's large orb section.
        /// </summary>
        public GameObject arcShot;
        /// <summary>
        /// Spawned paired with circleShotBasic in Pattern03's big circle section and at each firing
        /// stop of Pattern04's machine gun section.
        /// </summary>
        public GameObject arcShotSelfDestructBurst;
        /// <summary>
        /// Parented to the boss for the whole straight shot section of Pattern02.
        /// </summary>
        public GameObject straightShot;
        /// <summary>
        /// Spawned at each of the eight stops of Pattern02's straight shot section.
        /// </summary>
        public GameObject circleTargeted;
        /// <summary>
        /// Parented to stagePositions[13] in Pattern02 and Pattern04, the same fixed anchor
        /// checkerBullets uses.
        /// </summary>
        public GameObject checkerAngleShot;
        /// <summary>
        /// Spawned once at the start and once per stop of the large orb loop: 1 + 4 × 2 = 9 times
        /// per run in both Pattern02 and Pattern05.
        /// </summary>
        public GameObject largeOrbCircle;
        /// <summary>
        /// Takes the place of the basic and burst pair whenever Pattern03's big circle route leaves
        /// stagePositions[13], twice per pass and four times per run.
        /// </summary>
        public GameObject circleShotDense;
        /// <summary>
        /// Spawned together with circleShotBasic after each of the seven teleports in the teleport
        /// laser sections of Pattern03 and Pattern05.
        /// </summary>
        public GameObject targetedLaserCircle;
        /// <summary>
        /// Parented to the boss next to targetedMachineGun for Pattern03's last section.
        /// </summary>
        public GameObject boltStorm;
        /// <summary>
        /// Parented to the boss for Pattern04's edge laser section.
        /// </summary>
        public GameObject twistingCircle;

        [Header("Boss Positions")]
        public Transform[] preFightPositions;
        /// <summary>
        /// The patterns index entries 0 to 13, so the array needs at least 14; index 13 is also the
        /// fixed anchor for the checker emitters and the hub of Pattern03's last route.
        /// </summary>
        public Transform[] stagePositions;
        /// <summary>
        /// Read in fixed blocks: 0 to 19 by Pattern01, 20 to 35 by Pattern02 and Pattern04, 36 to
        /// 43 by Pattern03 and Pattern05, so at least 44 entries are needed.
        /// </summary>
        public Transform[] summonPositions;
        #endregion

        #region BOSS_PRIVATE_VARIABLES
        /// <summary>
        /// Handshake between BossBattle and the active pattern: true while a pattern runs, set back
        /// to false as the pattern's last step, which is BossBattle's cue to start that stage's
        /// pattern again.
        /// </summary>
        private bool runningAPattern;
        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25f;
        /// <summary>
        /// Current HP as a fraction of maxHP, recomputed every frame in Update; for example HP 300
        /// of maxHP 1200 gives 0.25.
        /// </summary>
        private float hpPercentage;
        private float spellCardStartTime;

        /// <summary>
        /// Loop counter shared by all patterns; each section sets it before its while loop and
        /// counts it down, and BossBattle stops one pattern before starting the next, so two
        /// patterns never count it down at once.
        /// </summary>
        private int repeatCount;
        #endregion

        #region PATTERN_COROUTINES
        /// <summary>
        /// Holds the exact iterator passed to StartCoroutine, because StopCoroutine(IEnumerator)
        /// only stops that instance; calling BossBattle() again would create a new, unrelated
        /// iterator.
        /// </summary>
        private IEnumerator mainBossLoop;
        /// <summary>
        /// Each patternNN field holds the iterator last created for that stage, for the same
        /// reason; BossBattle replaces it with a fresh one on every restart, since a finished C#
        /// iterator does not run again.
        /// </summary>
        private IEnumerator pattern01;
        private IEnumerator pattern02;
        private IEnumerator pattern03;
        private IEnumerator pattern04;
        private IEnumerator pattern05;
        #endregion

        #region UNITY_MONOBEHAVIOUR_CALLBACKS
        protected override void Start()
        {
            base.Start();

            // maxHP is taken from whatever HP holds after base.Start, so HP must be set by then;
            // with HP 1200 the ratio below is 1200 / 1200 = 1, and with HP 0 it is 0 / 0, which is
            // NaN as a float.
            maxHP = HP;
            hpPercentage = (float)HP / maxHP;
            // Repeats the placement PreFight already made: on the first enable Unity runs
            // OnEnable, and so the synchronous start of PreFight, before Start.
            transform.position = preFightPositions[0].position;
        }

        protected override void Update()
        {
            base.Update();

            // Recomputed after the base update, so an HP change made during base.Update shows in
            // the ratio in the same frame.
            hpPercentage = (float)HP / maxHP;
        }

        /// <summary>
        /// Runs on every enable, not only the first, so re-enabling the boss starts PreFight and
        /// activates the trap again. PreFight runs synchronously up to its first yield inside this
        /// StartCoroutine call, before Start, so bom must already be usable here.
        /// </summary>
        void OnEnable()
        {
            if(debugThis)
                Debug.Log("On enabled, this boss will enter the stage and trigger a trap");
            StartCoroutine(PreFight());
        }

        protected override void AnimUpdate()
        {
            base.AnimUpdate();

            // The target is the boss's current velocity as held by the base class; only the eased
            // copy below reaches the animator.
            animVelTarget = currentVel;

            // Eases toward the target by a fraction of the remaining gap each call: at 60 calls a
            // second the factor is 1/60 × 1.5 = 0.025, closing 2.5% of the gap per call. Lerp
            // clamps the factor to 1, so a frame longer than about 0.67 s snaps straight to the
            // target.
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);

            // The z component drives ForwardVel and the x component SideVel; the y component is
            // never passed to the animator.
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);
        }
        #endregion

        #region MAIN_BOSS_CONTROL
        public override void BeginBossFight()
        {
            // The base setup runs first, before any iterator here is created or started.
            base.BeginBossFight();

            //Initialize the boss battleloop
            mainBossLoop = BossBattle();

            // Creates an iterator for every pattern so the StopCoroutine calls in BossBattle,
            // EndBossFight and StopPatterns have one to pass from here on; these first iterators
            // are never started, because BossBattle swaps each for a fresh one just before
            // starting it.
            pattern01   = Pattern01();
            pattern02   = Pattern02();
            pattern03   = Pattern03();
            pattern04   = Pattern04();
            pattern05   = Pattern05();

            // Started on this component rather than on bom, so the StopCoroutine calls on this
            // component in EndBossFight can stop it.
            StartCoroutine(mainBossLoop);
        }

        public override void EndBossFight()
        {
            // Stops the stage loop first so it cannot start another pattern, then stops every
            // pattern iterator held in the fields.
            StopCoroutine(mainBossLoop);

            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            StopCoroutine(pattern05);

            // The patterns' moves, waits and spawns run as coroutines owned by bom, and stopping a
            // coroutine on this component leaves the ones bom owns running, so bom's orders are
            // cleared before the base class ends the fight.
            bom.ClearOrders();
            base.EndBossFight();
        }

        protected override void Die()
        {
            // bom's orders are cleared on every death, whatever the stage.
            bom.ClearOrders();
            // Only a death in the last stage ends the whole fight: with bossStages of 5,
            // currentBossStage 4 passes (4 >= 4) and stage 3 does not. Earlier deaths leave
            // BossBattle running, and it moves to its next stage block once currentBossStage
            // changes.
            if (currentBossStage >= bossStages - 1)
                EndBossFight();
            // EndBossFight has already run here for a last-stage death, so the stage loop and
            // patterns are stopped before the base death handling.
            base.Die();
        }

        protected override void StopPatterns()
        {
            base.StopPatterns();

            // Stops the running pattern but leaves runningAPattern as it is: if a pattern was
            // mid-run the flag stays true, so BossBattle does not start the stage's pattern again
            // until it resets the flag after currentBossStage changes.
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            StopCoroutine(pattern05);

            // Cleared as well because stopping a pattern does not stop the order coroutines it
            // started on bom.
            bom.ClearOrders();
        }
        #endregion

        #region BOSS_COROUTINES
        private IEnumerator PreFight()
        {
            if (debugThis) { Debug.Log("BOSS: Prefight setup"); }
            // Invincibility set here holds until BossBattle lifts it three seconds after the fight
            // starts; this class lifts it nowhere else.
            invincible = true;
            transform.position = preFightPositions[0].position;
            // Turned on for the pre-fight; Pattern01 and DebugPattern01 are the only code here
            // that turns it off, and nothing here turns it back on.
            facePlayer = true;
            // This is the first yield, so every line above runs inside the StartCoroutine call in
            // OnEnable; the half-second wait is itself an order on bom, and PreFight resumes only
            // when it completes.
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            // The trap is this coroutine's only output; it never calls BeginBossFight, so starting
            // the fight is left to other code.
            PreFightTrap.Activate();
            if (debugThis) { Debug.Log("BOSS: Prefight Complete"); }
            yield return null;
        }

        private IEnumerator BossBattle()
        {
            if (debugThis) { Debug.Log("Boss: Beginning fight"); }
            // Cleared first so the stage 0 loop below starts its pattern on its first check.
            runningAPattern = false;
            // A three-second invincible opening before any pattern fires.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            // While debugPattern is true, DebugPattern01 runs back to back and no stage begins;
            // the flag is read again after each run, so clearing it lets the fight go on to stage
            // 0 with invincibility already lifted.
            while (debugPattern)
            {
                yield return StartCoroutine(DebugPattern01());
                yield return null;
            }
            // Each stage opens with a title built from the I2SaP prefix and three keys for that
            // stage, a shout, and SpellCard(55); the later stage blocks repeat this with their own
            // keys and shout clip.
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_Bishop2_p1",
                I2SaP + "PATTERN_SUBTITLE_Bishop2_p1",
                I2SaP + "PATTERN_TYPE_Bishop2_p1",
                2f, 0.5f);
            // Started as its own coroutine on this component and not awaited, so the title,
            // SpellCard and the first pattern all begin in the same frame while the shout plays
            // after 0.05 s.
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssBishopB01, 1f));
            SpellCard(55);

            // Checks once per frame: when the flag is false, the previous iterator (the unused one
            // from BeginBossFight, or one with at most its final yield left) is stopped and a
            // fresh Pattern01 started, so the pattern repeats with about a frame's gap until
            // currentBossStage leaves 0.
            while (currentBossStage == 0)
            {
                if (!runningAPattern)
                {
                    StopCoroutine(pattern01);
                    pattern01 = Pattern01();
                    // StartCoroutine runs the new pattern up to its first yield before returning,
                    // so the pattern has already set the flag to true by the next line.
                    StartCoroutine(pattern01);
                    runningAPattern = true;
                }
                yield return null;
            }

            if (debugThis) { Debug.Log("Stage 1 complete"); }
            // Stage hand-over: the boss is invincible for 3 s while Pattern01 keeps running,
            // because it and bom's orders are only stopped after this wait; a pattern that
            // finishes during the wait is not restarted, since the loop above has exited.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            // Orders are cleared, then the pattern stopped, and the flag reset so the next stage
            // loop starts its pattern on its first check.
            bom.ClearOrders();
            StopCoroutine(pattern01);
            runningAPattern = false;

            // Second stage, entered once currentBossStage leaves 0: the _p2 keys, the ssBishopB02
            // shout and SpellCard(55).
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_Bishop2_p2",
                I2SaP + "PATTERN_SUBTITLE_Bishop2_p2",
                I2SaP + "PATTERN_TYPE_Bishop2_p2",
                2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssBishopB02, 1f));
            SpellCard(55);

            // Same restart loop as stage 0, now for Pattern02 while currentBossStage is 1.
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
            // Same 3 s invincible hand-over, with Pattern02 still running until the wait ends.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern02);
            runningAPattern = false;

            // Third stage: the _p3 keys, the ssBishopB03 shout and SpellCard(55).
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_Bishop2_p3",
                I2SaP + "PATTERN_SUBTITLE_Bishop2_p3",
                I2SaP + "PATTERN_TYPE_Bishop2_p3",
                2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssBishopB03, 1f));
            SpellCard(55);

            // Restarts Pattern03 each time it finishes while currentBossStage is 2.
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
            // Same 3 s invincible hand-over before Pattern03 is stopped.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern03);
            runningAPattern = false;

            // Fourth stage: the _p4 keys, the ssBishopB04 shout and SpellCard(55).
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_Bishop2_p4",
                I2SaP + "PATTERN_SUBTITLE_Bishop2_p4",
                I2SaP + "PATTERN_TYPE_Bishop2_p4",
                2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssBishopB04, 1f));
            SpellCard(55);

            // Restarts Pattern04 each time it finishes while currentBossStage is 3.
            while (currentBossStage == 3)
            {
                if (!runningAPattern)
                {
                    StopCoroutine(pattern04);
                    pattern04 = Pattern04();
                    StartCoroutine(pattern04);
                    runningAPattern = true;
                }
                yield return null;
            }

            if (debugThis) { Debug.Log("Stage 4 complete"); }
            // Same 3 s invincible hand-over before Pattern04 is stopped.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern04);
            runningAPattern = false;

            // Fifth and last stage block: the _p5 keys, the ssBishopB05 shout and SpellCard(55).
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_Bishop2_p5",
                I2SaP + "PATTERN_SUBTITLE_Bishop2_p5",
                I2SaP + "PATTERN_TYPE_Bishop2_p5",
                2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssBishopB05, 1f));
            SpellCard(55);

            // Restarts Pattern05 each time it finishes while currentBossStage is 4, the last value
            // this loop handles.
            while (currentBossStage == 4)
            {
                if (!runningAPattern)
                {
                    StopCoroutine(pattern05);
                    pattern05 = Pattern05();
                    StartCoroutine(pattern05);
                    runningAPattern = true;
                }
                yield return null;
            }

            if (debugThis) { Debug.Log("Stage 5 complete"); }
            // After the last stage the same hand-over runs once more, and then no pattern is
            // started again.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern05);
            runningAPattern = false;

            // Logged whether or not debugThis is set; the coroutine then ends, leaving
            // mainBossLoop finished.
            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");
            yield return null;
        }

        private IEnumerator PatternEntrance()
        {
            runningAPattern = true;
            if (debugThis) { Debug.Log("Boss: Starting PatternEntrance "); }

            if (debugThis) { Debug.Log("Boss: Completed PatternEntrance "); }
            runningAPattern = false;
            yield return null;
        }

        private IEnumerator Pattern01()
        {
            // Set before any yield, so BossBattle sees the flag as true as soon as StartCoroutine
            // returns.
            runningAPattern = true;
            if (debugThis) { Debug.Log("Boss: Starting Pattern01 "); }

            // Reset at the start of every pattern; each section below sets its own count before
            // its loop.
            repeatCount = 0;
            // Facing the player stays off from here on, since nothing in this class turns it back
            // on after PreFight.
            facePlayer = false;
            // Awaited, so the summons below begin only after the facing order completes.
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 5f));

            if (debugThis) { Debug.Log("Boss: 01 Arcshots"); }
            // Ten waves of two summons paired i and i + 10 (0 with 10, 1 with 11, up to 9 with
            // 19), 0.75 s apart: 10 × 0.75 = 7.5 s.
            float summonDelay = 0.75f;
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[0], 0.5f));
            // Summon orders are started but not awaited, so both summons of a wave begin in the
            // same frame and only the Order_Wait lines set the pace.
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[0]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[10]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[1]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[11]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[2]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[12]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[3]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[13]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[4]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[14]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[5]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[15]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[6]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[16]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[7]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[17]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[8]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[18]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[9]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[19]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            // A further 4 s after the last wave gives 7.5 + 4 = 11.5 s before this section ends.
            yield return bom.StartCoroutine(bom.Order_Wait(4));
            // ClearEmitters closes every section in every pattern here, before the next section
            // spawns anything.
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 02 Checker Laser"); }
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[1], 0.5f));
            // checkerBullets is anchored to stagePositions[13], not to the boss, so it stays at
            // that point while the route below runs.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(checkerBullets, stagePositions[13], Vector3.up));
            // A count of 1 runs the route once; Pattern05 runs the same route with a count of 2.
            repeatCount = 1;
            while (repeatCount > 0)
            {
                // The route goes back to stagePositions[1] between each outer point (3, 9, 10 and
                // 4), firing a targeted laser and waiting 1 s at each of the eight stops, so the
                // waits alone take 8 s per pass.
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                // The yield null after each pass adds one frame; the same closing yield follows
                // every repeat loop in these patterns.
                repeatCount--;
                yield return null;
            }
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 03 MachineGunStrafe"); }
            // The machine gun is parented to the boss, so it follows it across the twelve stops
            // below, each followed by a circleShotBasic burst and a 0.25 s wait: 12 × 0.25 = 3 s
            // of waiting.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedMachineGun, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 04 Arcshots"); }
            // Same scheme with arcShot on the boss over four stops (1, 7, 2 and 8), with 4 × 0.25
            // = 1 s of waiting.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(arcShot, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            // bom's orders and then the emitters are cleared at the end of the run; every pattern
            // ends with these two calls.
            bom.ClearOrders();
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: Completed Pattern01 "); }
            // Clearing the flag is BossBattle's cue to start a fresh Pattern01 on its next check,
            // while this iterator still has one yield left.
            runningAPattern = false;
            yield return null;
        }

        private IEnumerator Pattern02()
        {
            runningAPattern = true;
            if (debugThis) { Debug.Log("Boss: Starting Pattern02 "); }

            repeatCount = 0;
            // Four waves of four summons, at summonPositions 20–23, 24–27, 28–31 and 32–35, one
            // second apart: 4 × 1 = 4 s; Pattern04 uses the same sixteen points with 0.9 s gaps.
            float summonDelay = 1f;

            if (debugThis) { Debug.Log("Boss: 01 Summons"); }
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[0], 0.5f));
            // All four summons of a wave start in the same frame, since none is awaited.
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[20]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[21]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[22]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[23]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[24]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[25]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[26]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[27]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[28]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[29]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[30]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[31]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[32]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[33]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[34]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[35]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 02 StraightShots"); }
            // straightShot rides on the boss for the whole section; the route 9, 1, 10, 4, 10, 1,
            // 9, 3 retraces itself back to the teleport point, with a circleTargeted burst and a
            // 0.25 s wait at each of the eight stops.
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[3], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(straightShot, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 15));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 03 CheckerAngle"); }
            // The boss moves to 9 first; then checkerAngleShot is fixed at stagePositions[13] and
            // arcShot attached to the boss.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(checkerAngleShot, stagePositions[13], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(arcShot, transform, Vector3.up));
            // Three passes back and forth between 10 and 9 with no further spawns, leaving the
            // boss at 9, where the next section starts.
            repeatCount = 3;
            while(repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
                repeatCount -= 1;
                yield return null;
            } 
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 04 Large Orb Square"); }
            // The boss is already at 9 after the loop above; this move is issued anyway so the
            // section starts from that point.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(arcShot, transform, Vector3.up));
            // One orb here, then one at each corner of the 12, 11, 10, 9 loop, run twice: 1 + 4 ×
            // 2 = 9 orbs.
            bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
            repeatCount = 2;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
                repeatCount -= 1;
                yield return null;
            }
            // Orders and emitters are cleared before the flag is released, as at the end of every
            // pattern.
            bom.ClearOrders();
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: Completed Pattern02 "); }
            runningAPattern = false;
            yield return null;
        }

        private IEnumerator Pattern03()
        {
            runningAPattern = true;
            if (debugThis) { Debug.Log("Boss: Starting Pattern03 "); }

            repeatCount = 0;

            if (debugThis) { Debug.Log("Boss: 01 Summons"); }
            // Eight single summons at summonPositions 36 to 43, half a second apart: 8 × 0.5 = 4
            // s; Pattern05 runs the same block as its second section.
            float summonDelay = 0.5f;
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[0], 0.5f));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[36]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[37]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[38]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[39]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[40]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[41]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[42]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[43]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 02 BigCircle"); }
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[3], 0.5f));
            // Each pass fires a circleShotBasic with an arcShotSelfDestructBurst before leaving 3,
            // 9, 11, 6, 4, 10, 12 and 5, and a circleShotDense instead when leaving 13, which the
            // route crosses twice. It ends with an unarmed move back to 3, where the next pass
            // fires first: two passes give 16 pairs and 4 dense rings.
            repeatCount = 2;
            while(repeatCount > 0)
            {
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotDense, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotDense, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 15));
                repeatCount -= 1;
                yield return null;
            }
            ClearEmitters();


            if (debugThis) { Debug.Log("Boss: 03 Teleport Lasers"); }
            // Seven teleports in the order 4, 9, 8, 5, 11, 7, 4, each followed by a
            // targetedLaserCircle and a circleShotBasic.
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[4], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            // The pause is Random.Range(0.5f, 2), the float overload, so any value from 0.5 to 2
            // s; across the seven stops the waits total between 3.5 and 14 s.
            yield return bom.StartCoroutine(bom.Order_Wait( Random.Range(0.5f,2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[9], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[8], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[5], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[11], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[7], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[4], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 04 Summons"); }
            // Both emitters are spawned on the boss before the teleport to 13, so they follow it
            // along the route below.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedMachineGun, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(boltStorm, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[13], 0.5f));
            // Each pass goes out from 13 to 9, 12, 11 and 10, returning to 13 after each, and
            // fires a circleShotBasic on every arrival: 8 bursts per pass, 16 over two passes.
            repeatCount = 2;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                repeatCount -= 1;
                yield return null;
            } 
            // Clears bom's orders before the emitters, then releases the flag, as every pattern
            // does.
            bom.ClearOrders();
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: Completed Pattern03 "); }
            runningAPattern = false;
            yield return null;
        }

        private IEnumerator Pattern04()
        {
            runningAPattern = true;
            if (debugThis) { Debug.Log("Boss: Starting Pattern04 "); }

            repeatCount = 0;

            if (debugThis) { Debug.Log("Boss: 01 Summons"); }
            // Same sixteen summon points as Pattern02 with 0.9 s between waves: 4 × 0.9 = 3.6 s.
            float summonDelay = 0.9f;
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[0], 0.5f));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[20]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[21]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[22]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[23]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[24]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[25]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[26]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[27]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[28]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[29]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[30]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[31]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[32]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[33]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[34]));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[35]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 02 CheckerBoard"); }
            // checkerAngleShot is fixed at stagePositions[13]; two passes over 7, 12, 11, 8, 10
            // and 9 follow, with a burst and a 1 s wait on each arrival: 6 s of waiting per pass,
            // 12 s in all.
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[9], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(checkerAngleShot, stagePositions[13], Vector3.up));
            repeatCount = 2;
            while(repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                repeatCount -= 1;
                yield return null;
            }
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 03 Edge Lasers"); }
            // twistingCircle rides on the boss while it tours 1, 8, 2 and 7, moving with 10 in
            // place of the 15 that most other moves in these patterns pass.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(twistingCircle, transform, Vector3.up));
            repeatCount = 2;
            while(repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 10));
                // After each arrival four targetedLaser emitters are parented to stagePositions 3,
                // 4, 5 and 6, not to the boss: 4 × 4 = 16 per pass, 32 over both passes.
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[3], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[4], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[5], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[6], Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 10));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[3], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[4], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[5], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[6], Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 10));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[3], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[4], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[5], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[6], Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 10));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[3], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[4], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[5], Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedLaser, stagePositions[6], Vector3.up));
                repeatCount -= 1;
                yield return null;
            }
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 04 MachineGuns"); }
            // The machine gun is attached only after this move, so it is on the boss for the whole
            // loop below.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 10));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(targetedMachineGun, transform, Vector3.up));
            repeatCount = 2;
            // Two passes of out-and-back legs: at each of 9, 12, 11 and 10 the boss fires a
            // circleShotBasic and an arcShotSelfDestructBurst, goes out to 3, 5, 6 or 4, comes
            // back, and then moves on to the next hub.
            while(repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 10));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 10));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 10));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 10));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 10));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 10));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 10));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 10));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 10));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 10));
                bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
                bom.StartCoroutine(bom.Order_SpawnEmitter(arcShotSelfDestructBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 10));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 10));
                repeatCount -= 1;
                yield return null;
            }
            // Orders and emitters are cleared before the flag is released.
            bom.ClearOrders();
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: Completed Pattern04 "); }
            runningAPattern = false;
            yield return null;
        }

        private IEnumerator Pattern05()
        {
            runningAPattern = true;
            if (debugThis) { Debug.Log("Boss: Starting Pattern05 "); }

            repeatCount = 0;

            if (debugThis) { Debug.Log("Boss: 03 Teleport Lasers"); }
            // Opens with the same seven-teleport laser section as Pattern03, with the same random
            // pauses of 0.5 to 2 s.
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[4], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[9], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[8], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[5], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[11], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[7], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[4], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaserCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(circleShotBasic, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(Random.Range(0.5f, 2)));
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: 01 Summons"); }
            // Same eight single summons at 36 to 43 as Pattern03, 0.5 s apart: 4 s in all.
            float summonDelay = 0.5f;
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[0], 0.5f));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[36]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[37]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[38]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[39]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[40]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[41]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[42]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            bom.StartCoroutine(bom.Order_SummonEntity(summonArcEnemy, summonPositions[43]));
            yield return bom.StartCoroutine(bom.Order_Wait(summonDelay));
            ClearEmitters();

            // Teleports to 9 and then issues a move to 9 as well, so the large orb section starts
            // from the same point as in Pattern02.
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[9], 0.5f));
            if (debugThis) { Debug.Log("Boss: 04 Large Orb Square"); }
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(arcShot, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
            // Same nine-orb loop as Pattern02, with arcShot on the boss.
            repeatCount = 2;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(largeOrbCircle, Vector3.up));
                repeatCount -= 1;
                yield return null;
            }
            ClearEmitters();


            if (debugThis) { Debug.Log("Boss: 02 Checker Laser"); }
            // Same checker laser route as Pattern01, but run twice with repeatCount 2, so the 1 s
            // waits alone total 16 s.
            yield return bom.StartCoroutine(bom.Order_TeleportBoss(stagePositions[1], 0.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(checkerBullets, stagePositions[13], Vector3.up));
            repeatCount = 2;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15));
                bom.StartCoroutine(bom.Order_SpawnEmitter(targetedLaser, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(1));
                repeatCount -= 1;
                yield return null;
            }
            // Orders and emitters are cleared before the flag is released, ending the last stage's
            // pattern.
            bom.ClearOrders();
            ClearEmitters();

            if (debugThis) { Debug.Log("Boss: Completed Pattern05 "); }
            runningAPattern = false;
            yield return null;
        }

        private IEnumerator DebugPattern01()
        {
            if (debugThis) { Debug.Log("Boss: Starting DEBUG PATTERN"); }

            // Only BossBattle's debugPattern loop runs this; it never touches runningAPattern, so
            // the stage handshake is unaffected.
            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 5f));
            // Uses Order_MoveToPosition where the stage patterns all use Order_MoveToPositionFlat.
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(stagePositions[2].position, 15));
            // summonArcEnemy is spawned here as an emitter parented to the boss, not through
            // Order_SummonEntity as the patterns do.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(summonArcEnemy, transform, Vector3.up));

            // The 10 s wait is awaited, so each debug run lasts at least this long before
            // BossBattle rechecks debugPattern.
            yield return bom.StartCoroutine(bom.Order_Wait(10));

            if (debugThis) { Debug.Log("Boss: Completed DEBUG Pattern"); }
            yield return null;
        }
        #endregion
    }
}
