/*
 * Runs a five-phase boss fight as Unity coroutines. When the object is enabled, PreFight puts the
 * boss at its first pre-fight point and makes it invincible, then activates PreFightTrap after a
 * short wait. BeginBossFight then builds the enumerators and starts BossBattle. BossBattle steps
 * through the phases in order. Each phase idles while the inherited currentBossStage holds 0 to 4
 * and restarts that phase's pattern whenever the shared runningAPattern flag is false. Each
 * pattern is a fixed script of moves, waits and emitter spawns issued as orders through bom, and
 * EndBossFight, Die and StopPatterns stop the stored enumerators and clear bom's orders.
 */
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Boss subclass whose behaviour comes from overriding the base hooks Start, Update,
    /// AnimUpdate, BeginBossFight, EndBossFight, Die and StopPatterns, plus the coroutines defined
    /// below.
    /// </summary>
    public class Boss_Stage4EndBoss : Boss
    {
        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25f;

        // Trap Positions
        [Space(5)]
        [Header("BOSS STAGE 4 END")]
        [Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
        public Trap PreFightTrap;

        // Attacks
        [Header("Boss Attacks")]
        public GameObject attack1;
        /// <summary>
        /// Emitter prefabs that the pattern coroutines pass to bom.Order_SpawnEmitter or
        /// bom.Order_SpawnParentedEmitter, every time with a Vector3.up argument; each pattern
        /// reads only the subset it names.
        /// </summary>
        public GameObject aSummonBooks;
        public GameObject aSummonDolls;
        public GameObject aSummonWallLong;
        public GameObject aCircleShot;
        public GameObject aCircleTwisting;
        public GameObject aTrailThread;
        public GameObject aTrailTargeted;
        public GameObject aBuzzCircle;
        public GameObject aBuzzMachinegun;
        public GameObject aLaserTargeted;
        public GameObject aLaserTracking;
        public GameObject aTargetBurst;
        public GameObject aWallTrailTrishot;
        public GameObject aArcShots;
        public GameObject aWallStarShot;

        // Positions
        [Header("Boss Positions")]
        public Transform[] preFightPositions;
        /// <summary>
        /// Waypoints read by index from 0 up to 20 (20 in Pattern03 and Pattern05), so the array
        /// needs at least 21 entries. A shorter array throws IndexOutOfRangeException at the first
        /// step that reads a missing index, partway through a pattern.
        /// </summary>
        public Transform[] stagePositions;

        // Fight Logic
        private bool runningAPattern;
        /// <summary>
        /// Fraction of health left, recomputed every Update against the maxHP captured in Start;
        /// for example 300 HP of 400 gives 0.75.
        /// </summary>
        private float hpPercentage;
        private float spellCardStartTime;

        // Coroutines
        private IEnumerator mainBossLoop;
        /// <summary>
        /// Each pattern coroutine is kept as its IEnumerator because Unity stops an
        /// enumerator-started coroutine only when given that same object. BossBattle therefore
        /// replaces these fields each time it restarts a pattern, and the stop calls always reach
        /// the current instance.
        /// </summary>
        private IEnumerator pattern01;
        private IEnumerator pattern02;
        private IEnumerator pattern03;
        private IEnumerator pattern04;
        private IEnumerator pattern05;
        
        // *****************************
        // Boss Script Functions
        protected override void Start()
        {
            base.Start();
            // maxHP is taken from whatever HP holds after base.Start, so the ratio starts at 1.
            // The float casts keep the division from truncating to 0 if the values are integers.
            // An HP of 0 here would give 0/0 and a NaN ratio.
            maxHP = HP;
            hpPercentage = ((float) HP / (float) maxHP);
            // OnEnable runs before Start on first activation and has already started PreFight,
            // which sets this same position, so on that first frame the assignment is repeated;
            // later re-enables reach only PreFight.
            transform.position = preFightPositions[0].position;
        }

        protected override void Update()
        {
            // The ratio is refreshed after base.Update, so it uses HP as it stands once the base
            // update has run for this frame.
            base.Update();

            hpPercentage = ((float) HP / (float) maxHP);
        }
        
        // *****************************
        // General Functions
        private void OnEnable()
        {
            // This runs on every enable, not just the first, so disabling and re-enabling the
            // object sends the boss back to preFightPositions[0] and activates PreFightTrap again.
            if (debugThis)
            {
                Debug.Log("On enabled, this boss will enter the stage and trigger a trap");
            }
            StartCoroutine(PreFight());
        }

        protected override void AnimUpdate()
        {
            base.AnimUpdate();

            // animVel chases currentVel with a frame-rate-scaled lerp. At 60 fps t is about 0.0167
            // × 1.5 ≈ 0.025, so each frame closes about 2.5% of the remaining gap. Vector3.Lerp
            // clamps t at 1, so a frame longer than about 0.67 s snaps straight to the target.
            animVelTarget = currentVel;
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);
            // Only the z and x components reach the animator, as forward and sideways speed; the y
            // component is not passed on.
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);
        }

        public override void BeginBossFight()
        {
            base.BeginBossFight();

            // All six enumerators are created before anything starts. EndBossFight and
            // StopPatterns therefore have real objects to pass to StopCoroutine, even for patterns
            // that have not run yet. BossBattle recreates the pattern ones again before each
            // start.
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
            
            // StopCoroutine on this component halts only enumerators started here. Move, wait and
            // spawn orders already started on bom belong to bom, which is why bom.ClearOrders
            // follows. All of this happens before base.EndBossFight runs.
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
            // Orders are cleared on every call. The whole fight is ended first only when
            // currentBossStage is at or past the last index, for example 4 when bossStages is 5,
            // and base.Die runs after that either way.
            bom.ClearOrders();
            
            if (currentBossStage >= bossStages - 1)
            {
                EndBossFight();
            }

            base.Die();
        }

        protected override void StopPatterns()
        {
            // Stops every pattern enumerator whichever phase is active and clears bom's orders;
            // mainBossLoop itself is not stopped here, so the phase loop keeps watching
            // currentBossStage.
            base.StopPatterns();

            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            StopCoroutine(pattern05);
            
            bom.ClearOrders();
        }

        // *****************************
        // Coroutines
        IEnumerator PreFight()
        {
            // PreFight is started by OnEnable, not by BeginBossFight. The invincibility it sets
            // stays on until BossBattle clears it three seconds into the fight.
            if (debugThis)
            {
                Debug.Log($"BOSS: Prefight setup");
            }
            
            // Start off invincible just in case
            invincible = true;
            
            // set the position, and inital rotation
            transform.position = preFightPositions[0].position;
            // facePlayer is left on after PreFight ends; Pattern01 is the first code here to
            // switch it off.
            facePlayer = true;

            // Short wait
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            // The trap activates only after the half-second wait order on bom has finished.
            // PreFight then ends on the next frame, leaving the boss invincible and facing the
            // player until BossBattle runs.
            PreFightTrap.Activate();
            
            if (debugThis)
            {
                Debug.Log($"BOSS: Prefight Complete");
            }
            yield return null;
        }
        
        /// <summary>
        /// Main phase script. Each of the five phases has the same shape: show the phase title,
        /// play the spell shout, call SpellCard(50), spawn bulletSweeper and wait one second of
        /// game time. It then idles frame by frame while currentBossStage holds the phase index,
        /// restarting the pattern whenever runningAPattern is false. On exit the boss is invincible
        /// for three seconds, then orders are cleared, the pattern is stopped and the flag reset.
        /// </summary>
        IEnumerator BossBattle()
        {
            if (debugThis)
            {
                Debug.Log($"Boss: Beginning fight");
            }
            
            // runningAPattern is shared with the pattern coroutines. A pattern sets it true on
            // entry and false when it finishes, and the phase loop starts a fresh copy on the
            // first frame it sees false. Clearing it here lets phase 1 start its pattern at once.
            runningAPattern = false;
            invincible = true;
            
            // WaitForSeconds counts scaled time, so if Time.timeScale is 0 the boss stays
            // invincible for as long as the scale stays at 0.
            yield return new WaitForSeconds(3);
            
            invincible = false;
            
            // While debugPattern is set, the fight never reaches phase 1. DebugPattern01 runs back
            // to back with one frame between runs, and the phases begin only once the flag is
            // cleared.
            while (debugPattern)
            {
                yield return StartCoroutine(DebugPattern01());
                yield return null;
            }
            
            // Phase 1
            guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_DollMaker2_p1", I2SaP + "PATTERN_SUBTITLE_DollMaker2_p1", I2SaP + "PATTERN_TYPE_DollMaker2_p1", 2f, 0.5f);
            // Neither the title call above nor this delayed sound coroutine is yielded on, so
            // title, shout, SpellCard and sweeper spawn all start on the same frame.
            StartCoroutine(audioController.PlaySFXDelay(audioController.sfx_BossSpellShout, 0.05f, audioController.ssDollMakerB01, 1.0f));
            SpellCard(50);
            bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
            // Yielding on WaitForGameTime holds the phase loop, so the first Pattern01 starts one
            // second after the sweeper spawn.
            yield return StartCoroutine(WaitForGameTime(1.0f));
            
            // currentBossStage is not written in this class. The loop exits on the first frame it
            // no longer equals 0, whether or not the running pattern has finished.
            while (currentBossStage == 0)
            {
                if (!runningAPattern)
                {
                    // A finished IEnumerator cannot be rerun, so a new Pattern01() is created for
                    // each repeat, and stopping the old one first does nothing harmful if it
                    // already ended. StartCoroutine runs the pattern up to its first yield at
                    // once, and the pattern sets the flag itself, so the assignment below repeats
                    // it.
                    StopCoroutine(pattern01);
                    pattern01 = Pattern01();
                    StartCoroutine(pattern01);
                    runningAPattern = true;
                }

                yield return null;
            }
            if (debugThis)
            {
                Debug.Log($"Stage 1 complete");
            }
            // The old pattern is stopped and bom's orders are cleared only after this three-second
            // wait. Pattern01 keeps moving and firing through the invincible window, and the
            // cleanup happens on the frame invincibility ends.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern01);
            // The stopped pattern never reached its own reset, so the flag is cleared here;
            // otherwise the next phase loop would never start its pattern.
            runningAPattern = false;

            // Phase 2
            guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_DollMaker2_p2", I2SaP + "PATTERN_SUBTITLE_DollMaker2_p2", I2SaP + "PATTERN_TYPE_DollMaker2_p2", 2f, 0.5f);
            // Phase 2 repeats the phase 1 setup with its own title keys and shout clip.
            StartCoroutine(audioController.PlaySFXDelay(audioController.sfx_BossSpellShout, 0.05f, audioController.ssDollMakerB02, 1.0f));
            SpellCard(50);
            bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
            yield return StartCoroutine(WaitForGameTime(1.0f));
            // Runs while currentBossStage is 1, restarting Pattern02 each time it completes.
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
            if (debugThis)
            {
                Debug.Log($"Stage 2 complete");
            }
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern02);
            runningAPattern = false;
            
            // Phase 3
            guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_DollMaker2_p3", I2SaP + "PATTERN_SUBTITLE_DollMaker2_p3", I2SaP + "PATTERN_TYPE_DollMaker2_p3", 2f, 0.5f);
            // Phase 3 setup, same order as before, using the third shout clip.
            StartCoroutine(audioController.PlaySFXDelay(audioController.sfx_BossSpellShout, 0.05f, audioController.ssDollMakerB03, 1.0f));
            SpellCard(50);
            bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
            yield return StartCoroutine(WaitForGameTime(1.0f));
            // Runs while currentBossStage is 2, cycling Pattern03.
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
            if (debugThis)
            {
                Debug.Log($"Stage 3 complete");
            }
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern03);
            runningAPattern = false;
            
            // Phase 4
            guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_DollMaker2_p4", I2SaP + "PATTERN_SUBTITLE_DollMaker2_p4", I2SaP + "PATTERN_TYPE_DollMaker2_p4", 2f, 0.5f);
            // Phase 4 setup with the fourth title keys and shout clip.
            StartCoroutine(audioController.PlaySFXDelay(audioController.sfx_BossSpellShout, 0.05f, audioController.ssDollMakerB04, 1.0f));
            SpellCard(50);
            bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
            yield return StartCoroutine(WaitForGameTime(1.0f));
            // Runs while currentBossStage is 3, cycling Pattern04.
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
            if (debugThis)
            {
                Debug.Log($"Stage 4 complete");
            }
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern04);
            runningAPattern = false;
            
            // Phase 5
            guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_DollMaker2_p5", I2SaP + "PATTERN_SUBTITLE_DollMaker2_p5", I2SaP + "PATTERN_TYPE_DollMaker2_p5", 2f, 0.5f);
            // Phase 5 setup; Pattern05 spawns its own bulletSweeper as well.
            StartCoroutine(audioController.PlaySFXDelay(audioController.sfx_BossSpellShout, 0.05f, audioController.ssDollMakerB05, 1.0f));
            SpellCard(50);
            bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
            yield return StartCoroutine(WaitForGameTime(1.0f));
            // Runs while currentBossStage is 4, cycling Pattern05. This is the last phase loop.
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
            if (debugThis)
            {
                Debug.Log($"Stage 5 complete");
            }
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern05);
            runningAPattern = false;

            // After the fifth phase nothing in this class restarts the loop. This line logs
            // whatever debugThis is set to.
            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");

            yield return null;
        }
        
        // Boss Patterns -------------------------------------------------
        IEnumerator PatternEntrance()
        {
            // Sets and clears runningAPattern with only the debug logs between them, then yields
            // one frame. If started, the flag would already be false again when StartCoroutine
            // returned.
            runningAPattern = true;

            if (debugThis)
            {
                Debug.Log($"Boss: Starting PatternEntrance ");
            }
            

            if (debugThis)
            {
                Debug.Log($"Boss: Completed PatternEntrance ");
            }
            
            runningAPattern = false;
            yield return null;
        }
        
        /// <summary>
        /// Phase 1 script, with 14.25 s of explicit waits plus travel time: one circle shot, a fast
        /// sweep with a thread trail on the boss, four targeted lasers from different points, and
        /// four circle shots.
        /// </summary>
        IEnumerator Pattern01()
        {
            runningAPattern = true;

            if (debugThis)
            {
                Debug.Log($"Boss: Starting Pattern01 ");
            }
            
            // facePlayer is switched off and Pattern01 never sets it back. Pattern02 does not
            // touch it either, so phase 2 keeps the false value.
            facePlayer = false;

            // Pre Pattern
            bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
            // Each move or wait is started on bom and yielded on, so the pattern advances only
            // when that order finishes. Spawn orders are started without a yield and run alongside
            // the next step.
            yield return bom.StartCoroutine(bom.Order_Wait(1f));
            
            // First Stage
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15f));
            // The trail emitter is parented to this boss's transform, so it travels with the boss
            // through the five moves that follow. Those moves run at 30, twice the usual 15.
            // ClearEmitters is called once the boss reaches stagePositions[2].
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrailThread, this.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[14].position, 30f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 30f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 30f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 30f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 30f));
            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 15f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            // Four identical stations follow, at 6, 5, 7 and 19. At each the boss arrives, pauses
            // 0.5 s, fires aLaserTargeted, then holds 1.25 s, so each station takes 1.75 s of
            // waits.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 15f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15f));
            // Circle-shot stops at 13, 18, 16 and 11, each followed by a 1.25 s wait that also
            // spaces the shots.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[18].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[16].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.25f));

            // Both clears run before runningAPattern is lowered, so they complete before the phase
            // loop can start the next copy of this pattern.
            bom.ClearOrders();
            ClearEmitters();

            if (debugThis)
            {
                Debug.Log($"Boss: Completed Pattern01 ");
            }
            runningAPattern = false;
            yield return null;
        }
        
        /// <summary>
        /// Phase 2 script. Books and dolls are summoned from three points, then come a twisting
        /// circle and a three-laser volley from stagePositions[0]. A second twisting circle
        /// follows, then targeted trails dropped around a closed route.
        /// </summary>
        IEnumerator Pattern02()
        {
            runningAPattern = true;

            if (debugThis)
            {
                Debug.Log($"Boss: Starting Pattern02Spell ");
            }
            
            // Pre Pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15f));
            // aSummonBooks, aSummonDolls and aSummonBooks again are spawned while the boss stands
            // at 7, 6 and 5, each followed by a 1.5 s wait.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonBooks, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonDolls, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonBooks, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTwisting, Vector3.up));
            // Both aCircleTwisting spawns are followed by a 3.5 s hold, the longest single waits
            // in this pattern.
            yield return bom.StartCoroutine(bom.Order_Wait(3.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));
            // Three lasers one second apart with no move in between, so all three are spawned
            // while the boss stands at stagePositions[0].
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[14].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTwisting, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(3.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
            // No trail spawn is yielded on and the next move starts at once. Trails are dropped at
            // 5, 7, 10, 8 and again at 5, with only a 1 s wait after the last.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTrailTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTrailTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTrailTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTrailTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTrailTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            

            bom.ClearOrders();
            ClearEmitters();
            if (debugThis)
            {
                Debug.Log($"Boss: Completed Pattern02SpellCard ");
            }
            
            runningAPattern = false;
            yield return null;
        }
        
        /// <summary>
        /// Phase 3 script. Three buzz circles come first, then three tracking lasers each held 3 s
        /// with facePlayer on. Last are four target bursts at 19, 12, 20 and 13, each followed by
        /// only 0.25 s.
        /// </summary>
        IEnumerator Pattern03()
        {
            runningAPattern = true;

            if (debugThis)
            {
                Debug.Log($"Boss: Starting Pattern03 ");
            }
            
            // Pre Pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 15f));
            // aBuzzCircle is fired while the boss stands at 6, 8 and 10, with 2 s after each.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBuzzCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(2f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBuzzCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(2f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBuzzCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(2f));
            
            // Actual pattern
            facePlayer = true;
            // facePlayer is on during each move and laser hold. It is switched off for the
            // ClearEmitters call that ends the laser, then back on for the next station, all
            // within one frame.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTracking, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(3f));
            facePlayer = false;
            ClearEmitters();
            facePlayer = true;
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTracking, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(3f));
            facePlayer = false;
            ClearEmitters();
            facePlayer = true;
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTracking, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(3f));
            facePlayer = false;
            ClearEmitters();
            // After the third laser facePlayer stays false through the burst section and into the
            // next run of this pattern.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 15f));
            // With 0.25 s between a burst and the next move, the four bursts follow each other as
            // fast as the boss can travel between points.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[20].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            

            bom.ClearOrders();
            ClearEmitters();
            if (debugThis)
            {
                Debug.Log($"Boss: Completed Pattern03 ");
            }
            
            runningAPattern = false;
            yield return null;
        }
        
        /// <summary>
        /// Phase 4 script, the longest. A long wall is parented to stagePositions[6], arc shots
        /// come in three bursts of five, and machine-gun bursts and a circle shot cover the arena.
        /// Trishot walls, circle shots and one more arc burst end it.
        /// </summary>
        IEnumerator Pattern04()
        {
            runningAPattern = true;

            if (debugThis)
            {
                Debug.Log($"Boss: Starting Pattern04 ");
            }
            
            // Pre Pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 15f));
            // The wall emitter is parented to stagePositions[6], not to the boss, so it stays
            // anchored at that waypoint while the boss moves away.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aSummonWallLong, stagePositions[6], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            // Five spawns 0.1 s apart make one arc burst of about 0.5 s. The same burst is
            // repeated after moving to 1 and to 2.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
            // Machine-gun bursts at 5, 7, 10 and 8 with a circle shot at 0 in between, each
            // followed by 1.1 s.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBuzzMachinegun, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBuzzMachinegun, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBuzzMachinegun, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBuzzMachinegun, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));
            // Mid pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 15f));
            // aWallTrailTrishot fires here at 12 and again at the very end at 14, bracketing the
            // middle section.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aWallTrailTrishot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[15].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            // This extra 0.5 s is a separate wait after the five 0.1 s waits, so the boss holds
            // about 1.0 s in total at stagePositions[6] before moving to 17.
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[17].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[14].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aWallTrailTrishot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));

            bom.ClearOrders();
            ClearEmitters();
            if (debugThis)
            {
                Debug.Log($"Boss: Completed Pattern04 ");
            }
            
            runningAPattern = false;
            yield return null;
        }
        
        /// <summary>
        /// Phase 5 script. A fast circuit at speed 30 drops circle shots at every stop while a
        /// thread trail follows the boss. A star wall and four arc bursts, each closed by a circle
        /// shot, follow. Last, four tracking lasers are pinned to waypoints while the boss fires
        /// circle shots from 13, 20 and 12.
        /// </summary>
        IEnumerator Pattern05()
        {
            runningAPattern = true;

            if (debugThis)
            {
                Debug.Log($"Boss: Starting Pattern 05 ");
            }
            facePlayer = false;
            
            // Pre Pattern
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 15f));
            // The sweeper is spawned here in addition to the one BossBattle spawns when phase 5
            // begins, and again on every repeat of this pattern.
            bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            // The trail and the first circle shot start on the same frame. The trail follows the
            // boss through seven 30-speed moves, and each stop adds a circle shot 0.25 s before
            // the next move, eight circle shots in all.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrailThread, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[14].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
            // ClearEmitters is called on returning to 19 and ends the circuit. Moves then slow to
            // 20 and 15.
            ClearEmitters();
            
            // Pattern proper
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20f));
            // The star wall gets 1.05 s before the boss heads to the first arc-burst point.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aWallStarShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.05f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
            // Each stop at 5, 7, 10 and 8 fires five arc shots 0.1 s apart and one circle shot,
            // then holds 0.5 s, about 1.0 s of waits per stop.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 15f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcShots, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 20f));
            // The four tracking lasers are parented to waypoints 7, 10, 8 and 5, the same points
            // as the arc section. They stay fixed there while the boss moves on through 13, 20 and
            // 12.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserTracking, stagePositions[7], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserTracking, stagePositions[10], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserTracking, stagePositions[8], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserTracking, stagePositions[5], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 20f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[20].position, 20f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 20f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

            // Orders and emitters are cleared before runningAPattern drops, so the phase loop's
            // next copy starts after the cleanup.
            bom.ClearOrders();
            ClearEmitters();
            if (debugThis)
            {
                Debug.Log($"Boss: Completed Pattern05 ");
            }
            
            runningAPattern = false;
            yield return null;
        }

        // *****************************
        // Debug Pattern
        IEnumerator DebugPattern01()
        {
            // Turns facePlayer off and has bom turn the boss toward stagePositions[0] with 5 as
            // the second argument, yielding until that order finishes. BossBattle repeats this
            // while debugPattern is set.
            if (debugThis)
            {
                Debug.Log($"Boss: Starting DEBUG PATTERN");
            }

            facePlayer = false;
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 5));
            
            if (debugThis)
            {
                Debug.Log($"Boss: Completed DEBUG Pattern");
            }
            yield return null;
        }
    }
}
