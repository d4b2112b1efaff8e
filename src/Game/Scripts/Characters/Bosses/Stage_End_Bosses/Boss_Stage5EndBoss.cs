/*
 * Runs a five-stage boss encounter as Unity coroutines built on the Boss base class. Enabling the
 * object starts PreFight, which places the boss at the first pre-fight point, waits half a second
 * through bom and then activates PreFightTrap. BeginBossFight creates the stage loop and the five
 * pattern enumerators and starts BossBattle. For each stage, BossBattle shows a title, plays a
 * shout, calls SpellCard and keeps that stage's pattern running until currentBossStage changes,
 * with a three-second invincible pause between stages. The shared runningAPattern flag tells the
 * loop when a pattern has ended and must be recreated, and the patterns issue every move and
 * emitter spawn as orders started on bom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Fields used here but not declared here, such as HP, maxHP, invincible, facePlayer,
    /// currentBossStage, bossStages, debugThis, debugPattern, bossAnim and bom, are inherited from
    /// Boss or its bases. This class overrides the base hooks and supplies the pattern coroutines.
    /// </summary>
    public class Boss_Stage5EndBoss : Boss
    {
        /// <summary>
        /// Activated once per PreFight run, after a 0.5 second wait. If it is left unassigned in
        /// the inspector, the Activate call throws a NullReferenceException.
        /// </summary>
        [Space(5)]
        [Header("BOSS STAGE 5 End")]
        [Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
        public Trap PreFightTrap;

        /// <summary>
        /// Emitter prefabs that the patterns pass to bom's spawn orders. Each one is read only by
        /// the patterns that spawn it, so which fields must be assigned depends on which patterns
        /// actually run.
        /// </summary>
        [Header("Boss Attacks")]
        public GameObject attack1;
        public GameObject aBulletColumn;
        public GameObject aCircle;
        public GameObject aCircleTargeted;
        public GameObject aCircleSpiral;
        public GameObject aCircleSpiralReverse;
        public GameObject aCircleSpiralTargeted;
        public GameObject aCircleBuzzShot;
        public GameObject aTargeted;
        public GameObject aExplosiveShots;
        public GameObject aExplosiveTargeted;
        public GameObject aLaserBeam;
        public GameObject aLaserBeamTargeted;
        public GameObject aLaserBeamTracking;
        public GameObject aBuzzShot;
        public GameObject aBuzzShotTargeted;
        public GameObject aWallLine;
        public GameObject aWallCage;
        public GameObject aFirestorm;
        public GameObject aArcShots;
        public GameObject aBigBoom;

        [Header("Boss Positions")]
        public Transform[] preFightPositions;
        /// <summary>
        /// The patterns index this directly, from 0 up to 22, so it needs at least 23 entries; a
        /// shorter array throws IndexOutOfRangeException as soon as a pattern reaches a missing
        /// index. Several entries serve both as move targets and as anchors for parented emitters.
        /// </summary>
        public Transform[] stagePositions;

        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25.0f;

        /// <summary>
        /// Handshake between BossBattle and the patterns. A pattern sets it true on entry and false
        /// as its last step, and the stage loop starts a fresh pattern whenever it reads false. For
        /// example, when Pattern01 ends it clears the flag, and on a later frame the stage-0 loop
        /// sees false and builds a new Pattern01 enumerator.
        /// </summary>
        private bool runningAPattern = false;
        /// <summary>
        /// HP as a fraction of maxHP, recomputed every Update. It starts at 1.0 because Start
        /// copies HP into maxHP first.
        /// </summary>
        private float hpPercentage;

        private float spellCardStartTime;

        /// <summary>
        /// Holds the BossBattle enumerator so EndBossFight can stop the same instance that
        /// BeginBossFight started. StopCoroutine with an IEnumerator matches only the object that
        /// was passed to StartCoroutine.
        /// </summary>
        IEnumerator mainBossLoop;

        /// <summary>
        /// One enumerator slot per stage pattern. An iterator cannot be rerun once it has finished,
        /// so BossBattle puts a new call into the slot before each start. The stop methods rely on
        /// the slot holding the instance that is currently running.
        /// </summary>
        IEnumerator pattern01;
        IEnumerator pattern02;
        IEnumerator pattern03;
        IEnumerator pattern04;
        IEnumerator pattern05;

        /// <summary>
        /// Counter for Pattern04's back-and-forth sweep. It is set to 3 before that loop every
        /// time, so the initial value of 1 is never read there.
        /// </summary>
        int repeatCount = 1;

        // Start is called before the first frame update
        protected override void Start()
        {
            base.Start();
            // Makes the starting HP the full-health reference, so the ratio on the next line
            // begins at exactly 1.0.
            maxHP = HP;
            // Both operands are cast to float so an integer HP does not use integer division. With
            // HP 250 and maxHP 500 this gives 0.5, not 0.
            hpPercentage = (float)HP / (float)maxHP;
            // For an object enabled at load, OnEnable runs before Start, and PreFight sets this
            // same position before its first yield, so this writes the value again.
            transform.position = preFightPositions[0].position;
        }

        // Update is called once per frame
        protected override void Update()
        {
            base.Update();
            // Recomputed after base.Update each frame, so it reflects any HP change made during
            // that update.
            hpPercentage = (float)HP / (float)maxHP;
        }

        /// <summary>
        /// Unity calls this on every enable, not only the first. Disabling and re-enabling the boss
        /// therefore reruns the entrance and activates PreFightTrap again.
        /// </summary>
        void  OnEnable()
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
            animVelTarget = currentVel;
            // Lerp with Time.deltaTime * 2.5 closes about 4% of the remaining gap per frame at 60
            // fps (0.0167 * 2.5 ≈ 0.042). After one second about 8% of the gap is left, so a
            // sudden change in velocity blends in instead of snapping.
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 2.5f);
            // z feeds ForwardVel and x feeds SideVel; the y component of the smoothed velocity is
            // never passed to the animator.
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);

        }

        /// <summary>
        /// All five pattern enumerators are created here, before the loop starts. Once this has
        /// run, EndBossFight and StopPatterns hold non-null references even for stages that have
        /// not been reached yet.
        /// </summary>
        public override void BeginBossFight()
        {
            base.BeginBossFight();
            mainBossLoop = BossBattle();
            pattern01 = Pattern01();
            pattern02 = Pattern02();
            pattern03 = Pattern03();
            pattern04 = Pattern04();
            pattern05 = Pattern05();

            // Started on this component, so StopCoroutine here can stop it, unlike the orders it
            // later starts on bom.
            StartCoroutine(mainBossLoop);
        }

        public override void EndBossFight()
        {
            // The patterns are stopped as well as the loop. BossBattle starts each pattern as a
            // separate coroutine rather than yielding on it, so stopping the loop alone would
            // leave the current pattern running.
            StopCoroutine(mainBossLoop);
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            StopCoroutine(pattern05);
            // Orders are coroutines started on bom, and StopCoroutine on this component does not
            // reach them, so bom's orders are cleared here before the base teardown.
            bom.ClearOrders();
            base.EndBossFight();
        }

        /// <summary>
        /// bom's orders are cleared on every death.
        /// </summary>
        protected override void Die()
        {
            bom.ClearOrders();
            // The whole fight ends only when the last stage index has been reached: bossStages -
            // 1, which is 4 for five stages. On an earlier stage, base.Die runs and the loop is
            // left in place.
            if (currentBossStage >= bossStages - 1)
            {
                EndBossFight();
            }
            base.Die();
        }

        /// <summary>
        /// Stops the five pattern coroutines after the base version runs and clears bom's orders.
        /// mainBossLoop keeps running, and runningAPattern is not changed here.
        /// </summary>
        protected override void StopPatterns()
        {
            base.StopPatterns();
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            StopCoroutine(pattern05);
            bom.ClearOrders();
        }

        /// <summary>
        /// The boss is made invincible, placed at preFightPositions[0] and turned toward the
        /// player, and PreFightTrap fires after 0.5 seconds. Invincibility is not cleared here;
        /// BossBattle turns it off after its first three-second wait.
        /// </summary>
        IEnumerator PreFight()
        {
            if (debugThis)
            {
                Debug.Log("BOSS: Prefight setup");
            }
            invincible = true;

            transform.position = preFightPositions[0].position;

            //Make sure she's facing the player
            facePlayer = true;

            // Because PreFight yields on a coroutine started on bom, it resumes only after
            // Order_Wait finishes, so the trap fires half a second after the boss is enabled.
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            PreFightTrap.Activate();
   

            if (debugThis)
            {
                Debug.Log("BOSS: Prefight Complete");
            }
            yield return null;
        }

        /// <summary>
        /// Each of the five stages has the same shape: show the stage title, start the spell shout,
        /// call SpellCard(60.0f), keep the stage's pattern running until currentBossStage changes,
        /// then spend three invincible seconds, clear orders and stop the pattern. If
        /// currentBossStage jumps by more than one at once, the skipped stage's while condition is
        /// already false, so that stage runs only its title, shout and transition.
        /// </summary>
        IEnumerator BossBattle()
        {
            if (debugThis) { Debug.Log("Boss: Beginning fight"); }
            // Opening grace period: the flag is reset and the boss stays invincible for three
            // seconds, then bom's orders are cleared before the first stage begins.
            runningAPattern = false;
            invincible = true;
            yield return new WaitForSeconds(3.0f);
            invincible = false;
            bom.ClearOrders();

            // While debugPattern is true, this loop repeats DebugPattern01 indefinitely and the
            // staged fight below is never reached. The condition is checked again after each run,
            // so the loop exits only if debugPattern becomes false.
            while (debugPattern)
            {
                yield return StartCoroutine(DebugPattern01());
                yield return null;
            }



            //First Boss Stage
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_Grimoire_p1", I2SaP + "PATTERN_SUBTITLE_Grimoire_p1", I2SaP + "PATTERN_TYPE_Grimoire_p1", 
                                                                                                                                                 2.0f, 0.5f);
            // The shout is started as its own coroutine on this component and is not awaited, so
            // the stage carries on while it plays. Each stage passes its own ssGBook clip and uses
            // title keys ending in that stage's number.
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, 
                                                                WitchThiefBehaviour.audioController.ssGBook01, 1.0f));
            SpellCard(60.0f);
            // Polled once per frame. When runningAPattern is false, the old enumerator is stopped
            // (harmless if it has already finished), replaced with a fresh one and started, so the
            // pattern repeats for as long as the stage lasts. The flag is also set here, so the
            // next frame does not start a second copy.
            while (currentBossStage == 0)
            {
                if (!runningAPattern)
                {
                    StopCoroutine(pattern01);
                    pattern01 = Pattern01();
                   
                    StartCoroutine(pattern01);
                    runningAPattern = true;
                }
                yield return null;
            }
            // Stage transition. The pattern is not stopped until the three-second wait ends, so it
            // keeps moving and firing during it. Because the loop is not polling, a pattern that
            // ends in that window is not restarted. The flag is then reset so the next stage
            // starts its own pattern on its first frame.
            if (debugThis) { Debug.Log("Stage 1 complete"); }
            invincible = true;
            yield return new WaitForSeconds(3.0f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern01);
            runningAPattern = false;


            //Second Boss Stage
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_Grimoire_p2", I2SaP + "PATTERN_SUBTITLE_Grimoire_p2", I2SaP + "PATTERN_TYPE_Grimoire_p2",
                                                                                                                                                 2.0f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f,
                                                                WitchThiefBehaviour.audioController.ssGBook02, 1.0f));
            SpellCard(60.0f);

            // Same polling as stage 0, running Pattern02 while currentBossStage is 1.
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
            yield return new WaitForSeconds(3.0f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern02);
            runningAPattern = false;


            //Third Boss Stage
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_Grimoire_p3", I2SaP + "PATTERN_SUBTITLE_Grimoire_p3", I2SaP + "PATTERN_TYPE_Grimoire_p3",
                                                                                                                                         2.0f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f,
                                                                WitchThiefBehaviour.audioController.ssGBook03, 1.0f));
            SpellCard(60.0f);
            // Same polling again, running Pattern03 while currentBossStage is 2.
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
            invincible = true;
            yield return new WaitForSeconds(3.0f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern03);
            runningAPattern = false;



            //Fourth Boss Stage
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_Grimoire_p4", I2SaP + "PATTERN_SUBTITLE_Grimoire_p4", I2SaP + "PATTERN_TYPE_Grimoire_p4",
                                                                                                                                             2.0f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f,
                                                                WitchThiefBehaviour.audioController.ssGBook04, 1.0f));
            SpellCard(60.0f);
            // Runs Pattern04 while currentBossStage is 3, restarted the same way whenever the flag
            // drops.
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
            invincible = true;
            yield return new WaitForSeconds(3.0f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern04);
            runningAPattern = false;



            //Fifth Boss Stage
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_Grimoire_p5", I2SaP + "PATTERN_SUBTITLE_Grimoire_p5", I2SaP + "PATTERN_TYPE_Grimoire_p5",
                                                                                                                                                 2.0f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f,
                                                                WitchThiefBehaviour.audioController.ssGBook05, 1.0f));
            SpellCard(60.0f);
            // Last stage: Pattern05 repeats while currentBossStage is 4.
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
            // After the fifth stage, the same transition runs once more and the coroutine then
            // ends. Nothing in this class starts it again.
            if (debugThis) { Debug.Log("Stage 5 complete"); }
            invincible = true;
            yield return new WaitForSeconds(3.0f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern05);
            runningAPattern = false;

            // Logged unconditionally, unlike the debugThis-guarded messages above.
            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");
            yield return null;
        }

        /// <summary>
        /// Sets and clears runningAPattern around two debug logs without yielding in between, then
        /// yields once. It issues no move or spawn orders.
        /// </summary>
        IEnumerator PatternEntrance()
        {
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting PatternEntrance "); }

            if (debugThis) { Debug.Log("Boss: Completed PatternEntrance "); }
            runningAPattern = false;
            yield return null;
        }
        //! Pattern one
        IEnumerator Pattern01()
        {
            // Runs inside the StartCoroutine call, before control returns to BossBattle, so the
            // loop sees a pattern in progress as soon as it resumes.
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting Pattern01 "); }
            //middle touhou ogre 
            facePlayer = false;
            // Moves are awaited with yield return, so each one finishes before the next step, at
            // speed 20.0f throughout this pattern. Spawn orders are not awaited, so they start
            // alongside whatever move or wait follows.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20.0f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20.0f));

            // Volley of four targeted lasers anchored at stage points 4, 5, 18 and 19, plus a
            // circle spiral. The same volley is fired after reaching points 1, 2 and 3, each
            // followed by a half-second wait.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[4], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[5], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[18], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[19], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[4], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[5], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[18], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[19], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[4], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[5], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[18], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[19], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            //To the flanks
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20.0f));
            // Tour of points 6, 2, 8, 12, 17, 21, 15, 11 and 6 with no waits, dropping a circle
            // and a targeted laser at each arrival. These emitters pile up until the first
            // ClearEmitters further down.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[17].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[21].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[15].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20.0f));

            // Buzz-shot ring plus explosive targeted shots at seven points: 4, 5, 12, 19, 18, 11
            // and 4 again. Each pair gets 0.5 seconds before ClearEmitters removes it and the boss
            // moves on.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aExplosiveTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            // This first clear also removes every emitter left over from the tour above.
            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aExplosiveTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aExplosiveTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aExplosiveTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[18].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aExplosiveTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aExplosiveTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aExplosiveTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20.0f));

            // Final phase: forward and reverse spirals together at points 1, 3, 12, 22, 20, 11 and
            // 1, each held for 1.5 seconds. Seven stops give 10.5 seconds of waiting plus travel
            // time.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralReverse, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralReverse, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralReverse, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[22].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralReverse, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[20].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralReverse, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralReverse, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralReverse, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));


            // Teardown: emitters are cleared on both sides of bom.ClearOrders before the flag is
            // released.
            ClearEmitters();
            bom.ClearOrders();
            ClearEmitters();
            if (debugThis) { Debug.Log("Boss: Completed Pattern01 "); }
            // Clearing the flag is what lets BossBattle build and start a new Pattern01. The final
            // yield keeps this coroutine alive for one more frame.
            runningAPattern = false;
            yield return null;
        }
        //! Pattern two
        IEnumerator Pattern02()
        {
            // Same entry handshake as Pattern01. This pattern does not change facePlayer.
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting Pattern02 "); }

            // Outer touhou ogre
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20.0f));
            // Four tracking lasers anchored at points 4, 5, 8 and 19 are issued once the boss
            // reaches point 11.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, stagePositions[4], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, stagePositions[5], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, stagePositions[8], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, stagePositions[19], Vector3.up));

            // The boss is already at point 11 from the previous move. Buzz-shot rings then follow
            // at 11, 2, 12 and 21, each with a half-second wait.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[21].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleBuzzShot, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20.0f));
            // This emitter is anchored to the boss's own transform rather than to a stage point.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargeted, transform, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20.0f));
            //Firestorm
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20.0f));

            // Firestorms at points 7, 11, 16 and 12, with no waits between the moves.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[16].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            // ClearEmitters runs straight after the fourth firestorm order, with no wait in
            // between.
            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20.0f));

            // Wall cage plus firestorm at points 1, 3, 22 and 20, half a second apart.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aWallCage, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aWallCage, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[22].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aWallCage, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[20].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aWallCage, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20.0f));

            // Seven bullet columns anchored at points 4, 5, 11, 0, 12, 18 and 19, given one second
            // before the boss moves to point 0.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[4], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[5], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[11], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[0], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[12], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[18], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[19], Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20.0f));

            // Closing volley of both spirals and a targeted emitter, held for five seconds, the
            // longest single wait in this pattern.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralReverse, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(5.0f));

            bom.ClearOrders();
            ClearEmitters();
            if (debugThis) { Debug.Log("Boss: Completed Pattern02SpellCard "); }
            runningAPattern = false;
            yield return null;
        }

        //! Pattern three
        IEnumerator Pattern03()
        {
            // Same entry handshake as the other patterns.
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting Pattern03 "); }

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20.0f));

            // Five straight lasers anchored at points 1, 8, 11, 17 and 20, plus an aCircle
            // emitter.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeam, stagePositions[1], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeam, stagePositions[8], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeam, stagePositions[11], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeam, stagePositions[17], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeam, stagePositions[20], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20.0f));
            // Arc shots are anchored to the boss's own transform. Circles then follow at points 5,
            // 9, 10, 13, 14, 18 and 19 with no waits, until the ClearEmitters after point 19.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aArcShots, transform, Vector3.up));



            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[14].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[18].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20.0f));
            // aBigBoom gets a 3.5 second wait before the boss moves again.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBigBoom, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(3.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiral, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTracking, Vector3.up));

            // The boss is invincible for each four-second hold of spiral plus tracking laser, at
            // points 9 and then 10. The flag is turned back off just before ClearEmitters.
            invincible = true;
            yield return bom.StartCoroutine(bom.Order_Wait(4.0f));
            invincible = false;
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralReverse, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTracking, Vector3.up));
            invincible = true;
            yield return bom.StartCoroutine(bom.Order_Wait(4.0f));
            invincible = false;
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[21].position, 20.0f));

            // Ten bullet columns anchored at points 2, 4, 5, 9, 10, 13, 14, 21, 18 and 19. aCircle
            // then spawns at 0, 1, 2 and 3 seconds, followed by a three-second wait: six seconds
            // in all before teardown.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[2], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[4], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[5], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[9], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[10], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[13], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[14], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[21], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[18], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletColumn, stagePositions[19], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(3.0f));

            bom.ClearOrders();
            ClearEmitters();
            if (debugThis) { Debug.Log("Boss: Completed Pattern03 "); }
            runningAPattern = false;
            yield return null;
        }

        //! Pattern four

        IEnumerator Pattern04()
        {
            // Same entry handshake as the other patterns.
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting Pattern04 "); }

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20.0f));

            // Explosive targeted shots are anchored to the boss, followed by a circle tour of
            // points 9, 10, 13, 14, 18 and 19, the same stops Pattern03 uses.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aExplosiveTargeted, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[14].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[18].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            ClearEmitters();

            // Zigzag between points 16 and 7 at speed 25.0f instead of 20.0f. At each stop, two
            // targeted lasers are anchored half a second apart, each with a circle, using anchors
            // 1, 6, 11, 15, 20, 3, 8, 12, 17 and 22 in that order.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[16].position, 25.0f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[1], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[6], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 25.0f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[11], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[15], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[16].position, 25.0f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[20], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[3], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 25.0f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[8], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[12], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[16].position, 25.0f));

            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[17], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTargeted, stagePositions[22], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircle, Vector3.up));
            ClearEmitters();



            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20.0f));

            // Two wall lines anchored at points 6 and 15, plus arc shots on the boss, stay active
            // through the sweep below until the ClearEmitters after it.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aWallLine, stagePositions[6], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aWallLine, stagePositions[15], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aArcShots, transform, Vector3.up));

            // Three passes of point 1 then point 3 make six awaited moves: 1, 3, 1, 3, 1, 3. The
            // counter is a field and is reset here on every run of this pattern.
            repeatCount = 3;

            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20.0f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20.0f));
                repeatCount--;
                // One extra frame passes after each decrement, before the next pass.
                yield return null;
            }
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20.0f));
            // Targeted circles at points 11, 7, 12 and 16, one second apart.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[16].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
            ClearEmitters();



            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20.0f));

            // Finale: aBigBoom after reaching point 0, with a four-second hold before teardown.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBigBoom, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(4.0f));

            bom.ClearOrders();
            ClearEmitters();
            if (debugThis) { Debug.Log("Boss: Completed Pattern04 "); }
            runningAPattern = false;
            yield return null;
        }

        //! Pattern five
        IEnumerator Pattern05()
        {
            // Same entry handshake as the other patterns.
            runningAPattern = true;

            if (debugThis) { Debug.Log("Boss: Starting Pattern05 "); }






            // The boss is sent to point 1 three times in a row. After the first arrival, the later
            // moves target the point it already occupies, and explosive shots anchored to its
            // transform are issued between them.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20.0f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20.0f));

            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aExplosiveShots, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20.0f));
            // Targeted spirals at ten points: 1, 3, 6, 8, 11, 12, 15, 17, 20 and 22, with no waits
            // between the moves.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[15].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[17].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[20].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[22].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleSpiralTargeted, Vector3.up));

            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20.0f));
            // Five tracking lasers anchored at points 6, 8, 0, 15 and 17.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, stagePositions[6], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, stagePositions[8], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, stagePositions[0], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, stagePositions[15], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, stagePositions[17], Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20.0f));
            // Six targeted circles 0.6 seconds apart, 3.6 seconds in all, cleared together
            // afterwards.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20.0f));
            // Five stops at points 6, 8, 17, 15 and 6. Each issues a targeted circle plus a
            // firestorm, holds for half a second and calls ClearEmitters before the next move.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[17].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[15].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20.0f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aFirestorm, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            ClearEmitters();


            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20.0f));
            // Four spirals alternate direction across anchors 4, 5, 18 and 19. Arc shots ride on
            // the boss while it loops through points 12, 16, 11 and back to 7, pausing half a
            // second at each.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aCircleSpiralReverse, stagePositions[4], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aCircleSpiral, stagePositions[5], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aCircleSpiralReverse, stagePositions[18], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aCircleSpiral, stagePositions[19], Vector3.up));

            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aArcShots, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 20.0f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[16].position, 20.0f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20.0f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20.0f));
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));


            // Teardown matches the other patterns: orders and emitters are cleared, then the flag
            // is released so BossBattle can restart Pattern05.
            bom.ClearOrders();
            ClearEmitters();
            if (debugThis) { Debug.Log("Boss: Completed Pattern05 "); }
            runningAPattern = false;
            yield return null;
        }

        //! DEBUG Pattern one
        IEnumerator DebugPattern01()
        {
            // Single test step run repeatedly by BossBattle's debugPattern loop.
            if (debugThis) { Debug.Log("Boss: Starting DEBUG PATTERN"); }

            facePlayer = false;

            // Turning toward stagePositions[0] is awaited, so one run lasts as long as
            // Order_FaceDirectionRoutine takes with 5.0f.
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 5.0f));

            if (debugThis) { Debug.Log("Boss: Completed DEBUG Pattern"); }

            yield return null;
        }
    }
}
