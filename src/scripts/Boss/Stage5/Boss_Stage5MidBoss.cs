/*
 * Runs a five-phase boss fight as Unity coroutines. When the object is enabled, the boss is placed
 * at its first prefight spot and fires a trap. Once BeginBossFight is called, the BossBattle loop
 * plays one spell card per boss stage: it shows a localized title, plays a shout sound and calls
 * SpellCard. It then restarts that stage's pattern coroutine whenever the shared runningAPattern
 * flag drops to false, until currentBossStage moves on. Each pattern is a fixed script of move,
 * wait and emitter-spawn orders sent to bom, and the enumerator fields let EndBossFight,
 * StopPatterns and Die stop whichever instances are live.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace WitchThief
{

    /// <summary>
    /// Subclass of Boss; HP, maxHP, invincible, facePlayer, currentBossStage, bossStages, bom,
    /// debugThis and debugPattern are inherited members that the logic below reads and writes.
    /// </summary>
    public class Boss_Stage5MidBoss : Boss
    {

        /// <summary>
        /// PreFightTrap must be assigned, since PreFight calls Activate on it without a null check
        /// after its half-second wait.
        /// </summary>
        [Space(5)]
        [Header("BOSS STAGE 5 MID")]

        [Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
        public Trap PreFightTrap = null;

        #region Boss_Attacks

        [Header("Boss Attacks")]

        public GameObject attack1 = null;
        /// <summary>
        /// Emitter prefabs handed to bom's spawn orders. Parented spawns are given a Transform (the
        /// boss or a stage position) to attach to, while the others are spawned with only a
        /// Vector3.up offset.
        /// </summary>
        public GameObject aLaserBeam = null, aLaserBeamTracking = null, aLaserCircle = null, aLaserCross = null;
        public GameObject aDumbfire = null, aDumbfireCircle = null, aDumbfireSpiral = null;
        public GameObject aTargetMachineGun = null, aTargetBurst = null, aArcBurst = null;
        public GameObject aBoltStorm = null;
        public GameObject aWallLine = null;
        public GameObject aBulletThread = null, aBulletGrid = null, aBulletWavey = null;
        public GameObject aBigBomb = null;

        #endregion

        #region Boss_Positions

        /// <summary>
        /// preFightPositions needs at least two entries: index 0 is where the boss is placed before
        /// the fight, and index 1 is where BossBattle flies it before the first card.
        /// </summary>
        [Header("Boss Positions")]

        public Transform[] preFightPositions = null;
        /// <summary>
        /// Patterns index stagePositions from 0 up to 19, so the array needs at least 20 entries or
        /// a pattern throws IndexOutOfRangeException partway through a stage.
        /// </summary>
        public Transform[] stagePositions = null;

        #endregion

        #region Boss_Logic

        /// <summary>
        /// Handshake between BossBattle and the patterns. Each pattern sets it true on entry and
        /// false at its end, and the battle loop starts a fresh instance whenever it reads false,
        /// so the current pattern repeats for the whole stage.
        /// </summary>
        private bool runningAPattern;
        /// <summary>
        /// Fraction of health left, recomputed every frame in Update; for example, HP 300 of maxHP
        /// 400 gives 0.75.
        /// </summary>
        private float hpPercentage;

        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25f;
        private float spellCardStartTime;

        /// <summary>
        /// StopCoroutine(IEnumerator) only stops the exact instance that was started. BossBattle
        /// replaces a pattern field each time it restarts that pattern, so the field always names
        /// the newest run.
        /// </summary>
        private IEnumerator mainBossLoop;
        private IEnumerator pattern01, pattern02, pattern03, pattern04, pattern05;

        #endregion

        protected override void Start()
        {
            base.Start();
            // maxHP is copied from the configured HP, so hpPercentage starts at exactly 1.
            maxHP = HP;
            hpPercentage = (float)HP / (float)maxHP;

            // Unity calls OnEnable before Start, so PreFight has already placed the boss here;
            // this repeats the placement after base.Start has run.
            transform.position = preFightPositions[0].position;
        }
        protected override void Update()
        {
            base.Update();
            // Both operands are cast to float so partial health is not truncated to 0 by integer
            // division.
            hpPercentage = (float)HP / (float)maxHP;
        }
        void OnEnable()
        {
            if (debugThis) Debug.Log("On enabled, this boss will enter the stage and trigger a trap");
            // OnEnable fires every time the object is enabled, so each re-enable replays the
            // prefight placement and activates PreFightTrap again.
            StartCoroutine(PreFight());
        }
        protected override void AnimUpdate()
        {
            base.AnimUpdate();

            animVelTarget = currentVel;
            // The lerp factor is Time.deltaTime * 1.5, so at 60 fps about 0.025 of the remaining
            // gap to currentVel closes per frame, and animation velocity blends gradually instead
            // of snapping.
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);

            // Local z drives the forward parameter and x the sideways one; the y component is not
            // passed to the animator.
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);
        }
        public override void BeginBossFight()
        {
            base.BeginBossFight();
            mainBossLoop = BossBattle();

            // All five pattern enumerators are created before the loop starts, so the stop calls
            // in StopPatterns and EndBossFight always have an instance to target, even for stages
            // not yet reached.
            pattern01 = Pattern01();
            pattern02 = Pattern02();
            pattern03 = Pattern03();
            pattern04 = Pattern04();
            pattern05 = Pattern05();

            StartCoroutine(mainBossLoop);
        }
        public override void EndBossFight()
        {
            // The battle loop is stopped first so it cannot start another pattern; then each
            // pattern instance is stopped and bom's queued orders are cleared before the base
            // shutdown.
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
            // On the last boss stage the whole fight is shut down before base.Die. For example,
            // with bossStages 5, a death at currentBossStage 4 ends the fight, while a death at an
            // earlier stage only clears orders.
            if (currentBossStage >= bossStages - 1)
            {
                bom.ClearOrders();
                EndBossFight();
            }

            bom.ClearOrders();
            base.Die();
        }
        protected override void StopPatterns()
        {
            // Only the pattern coroutines and bom's orders are stopped here. mainBossLoop keeps
            // running and resets runningAPattern itself when currentBossStage changes.
            base.StopPatterns();
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            StopCoroutine(pattern05);

            bom.ClearOrders();
        }

        /// <summary>
        /// 
        /// Places the boss at its first prefight position and waits briefly
        /// 
        /// </summary>
        IEnumerator PreFight()
        {
            if (debugThis) Debug.Log("BOSS: Prefight setup");

            // The boss stays invincible from here until BossBattle finishes its entry move and
            // three-second pause. facePlayer stays true until Pattern01 turns it off, and nothing
            // in this class sets it back.
            invincible = true;
            transform.position = preFightPositions[0].position;
            facePlayer = true;

            // The half-second wait runs as a coroutine on bom and is awaited, so the trap fires
            // only after it ends.
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            PreFightTrap.Activate();

            if (debugThis) Debug.Log("BOSS: Prefight Complete");
            yield return null;
        }

        /// <summary>
        /// 
        /// This part of the boss is made up entirely of Spell Cards that the player CAN avoid
        /// 
        /// </summary>
        IEnumerator BossBattle()
        {
            if (debugThis) Debug.Log("Boss: Beginning fight");

            runningAPattern = false;

            // Entry sequence: the boss is invincible while flying to preFightPositions[1] at speed
            // 30 and for three seconds after arriving. bom's orders are then cleared so nothing
            // from the entry carries into the first card.
            invincible = true;
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(preFightPositions[1].position, 30f));
            yield return new WaitForSeconds(3f);
            invincible = false;
            bom.ClearOrders();

            // While debugPattern is set, DebugPattern01 repeats indefinitely and no spell card is
            // reached.
            while (debugPattern)
            {
                yield return StartCoroutine(DebugPattern01());
                yield return null;
            }

            // Grimoire Doll
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_GrimoireDoll_p1", I2SaP + "PATTERN_SUBTITLE_GrimoireDoll_p1",
                 I2SaP + "PATTERN_TYPE_GrimoireDoll_p1", 2f, 0.5f);
            // The shout sound runs in its own coroutine and is not awaited, so the stage loop
            // starts on the same frame as the title.
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssGDoll01));

            // The first card passes 60 to SpellCard; each later card passes 50.
            SpellCard(60f);

            // Nothing in this class changes currentBossStage; the loop polls it once per frame and
            // leaves when the base logic advances it.
            while (currentBossStage == 0)
            {

                // A finished enumerator cannot be rerun, so each restart stops the previous
                // instance and builds a new one. StartCoroutine runs the pattern up to its first
                // yield immediately, and the pattern sets runningAPattern itself, so the next
                // frame skips the restart until that run ends.
                if (!runningAPattern)
                {
                    StopCoroutine(pattern01);
                    pattern01 = Pattern01();
                    StartCoroutine(pattern01);
                    runningAPattern = true;
                }
                yield return null;
            }

            if (debugThis) Debug.Log("Stage 1 complete");

            // Stage change: three invincible seconds, then orders are cleared and the old pattern
            // is stopped. Because StopCoroutine comes after the wait, pattern01 keeps running
            // through those three seconds.
            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern01);
            // Clearing the flag lets the next stage's loop start its pattern on that loop's first
            // frame; every later transition repeats this same sequence.
            runningAPattern = false;
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_GrimoireDoll_p2", I2SaP + "PATTERN_SUBTITLE_GrimoireDoll_p2",
                 I2SaP + "PATTERN_TYPE_GrimoireDoll_p2", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssGDoll02));

            SpellCard(50f);

            // Same restart scheme as stage 0, now driving pattern02 until currentBossStage leaves
            // 1.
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

            if (debugThis) Debug.Log("Stage 2 complete");

            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern02);
            runningAPattern = false;
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_GrimoireDoll_p3", I2SaP + "PATTERN_SUBTITLE_GrimoireDoll_p3",
                 I2SaP + "PATTERN_TYPE_GrimoireDoll_p3", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssGDoll03));

            SpellCard(50f);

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

            if (debugThis) Debug.Log("Stage 3 complete");

            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern03);
            runningAPattern = false;
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_GrimoireDoll_p4", I2SaP + "PATTERN_SUBTITLE_GrimoireDoll_p4",
                 I2SaP + "PATTERN_TYPE_GrimoireDoll_p4", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssGDoll04));

            SpellCard(50f);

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

            if (debugThis) Debug.Log("Stage 4 complete");

            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern04);
            runningAPattern = false;
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(
                I2SaP + "PATTERN_TITLE_GrimoireDoll_p5", I2SaP + "PATTERN_SUBTITLE_GrimoireDoll_p5",
                 I2SaP + "PATTERN_TYPE_GrimoireDoll_p5", 2f, 0.5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShoutMale, 0.05f, WitchThiefBehaviour.audioController.ssGDoll05));

            SpellCard(50f);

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

            if (debugThis) Debug.Log("Stage 5 complete");

            // After the fifth stage the loop ends without starting anything else, so the boss
            // stays idle.
            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            bom.ClearOrders();
            StopCoroutine(pattern05);
            runningAPattern = false;

            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");

            yield return null;
        }

        #region Patterns

        IEnumerator PatternEntrance()
        {
            // Sets and clears runningAPattern within the same frame and spawns nothing.
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting PatternEntrance ");

            if (debugThis) Debug.Log("Boss: Completed PatternEntrance ");
            runningAPattern = false;
            yield return null;
        }

        IEnumerator Pattern01()
        {
            // The flag is set before the first yield, so the battle loop sees the pattern as
            // running from the frame it was started.
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting Pattern01 ");

            int repeatCount = 1;

            // Turns off player facing for this and every later pattern, since no other pattern
            // sets facePlayer.
            facePlayer = false;
            // A yielded bom.StartCoroutine waits for that order to finish. Spawn orders below are
            // started without a yield, so they fire while this coroutine moves straight on.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position));

            /// BEGGINING 3 TIMES
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aDumbfire, transform, Vector3.up));

            // The dumbfire emitter is parented to the boss, so it travels the 0 to 1 to 2 to 0
            // triangle with it. Three laps with a one-second pause at each corner add nine seconds
            // of waiting on top of travel time.
            repeatCount = 3;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(1f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position));
                yield return bom.StartCoroutine(bom.Order_Wait(1f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position));
                yield return bom.StartCoroutine(bom.Order_Wait(1f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position));
                repeatCount--;
                yield return null;
            }
            ClearEmitters();

            /// ONE WITH LASER BEAMS
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position));
            // The laser beam rides on the boss, while a target burst is dropped at stage position
            // 3, at position 4 after a slow move at speed 10, and again back at 3: three bursts in
            // all.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeam, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 10f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 10f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));

            // Cycle around with dumbfire circles
            ClearEmitters();

            // Ten-stop tour through stage positions 1, 11, 8, 12, 9, 13, 10, 6, 5 and 0, dropping
            // one dumbfire circle at each. Spawns are not awaited, so each circle starts as the
            // next move begins.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));

            // ClearOrders and ClearEmitters run before the flag drops, because the battle loop
            // restarts Pattern01 on the very next frame it sees false.
            bom.ClearOrders();
            ClearEmitters();

            if (debugThis) Debug.Log("Boss: Completed Pattern01 ");
            runningAPattern = false;

            yield return null;
        }

        /// <summary>
        /// 
        /// [SPELLCARD] should be an advancement of Pattern01, with the projectile spam upped 
        /// 
        /// </summary>
        IEnumerator Pattern02()
        {
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting Pattern02 ");

            #region SpellCard

            // At stage position 5: two dumbfire circles 0.8 s apart, then a tracking laser
            // attached to the boss held for four seconds. The same block repeats at position 6
            // after a target burst.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.8f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.8f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(4f));

            ClearEmitters();

            // CENTER CIRCLE 

            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.8f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.8f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserBeamTracking, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(4f));

            ClearEmitters();

            // Fast repositioning at speed 60 through stage positions 8, 11, 12 and 9 to 19, with
            // no attacks spawned on the way.
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 60f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 60f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position, 60f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 60f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 60f));

            // The boss is invincible for the four seconds after the big bomb spawns, then waits
            // one more second before the next phase.
            invincible = true;
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBigBomb, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(4f));
            invincible = false;

            yield return bom.StartCoroutine(bom.Order_Wait(1f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position));
            // The machine gun is parented to the boss and keeps firing along the 8, 11, 9, 12
            // path, while a dumbfire circle is dropped at each of the four stops.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetMachineGun, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[12].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.5f));
            ClearEmitters();
            bom.ClearOrders();

            #endregion

            if (debugThis) Debug.Log("Boss: Completed Pattern02SpellCard ");
            runningAPattern = false;

            yield return null;
        }

        /// <summary>
        /// 
        /// This spell card will use the composite attack BoltStorm with targetting and circle dumbfire
        /// 
        /// </summary>
        IEnumerator Pattern03()
        {
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting Pattern03 ");

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position));

            // Each stop spawns the same trio (dumbfire circle, bolt storm and laser cross) and
            // then waits one second. There are six such stops at 3, 15, 17, then 18, 16 and 4,
            // with an arc burst at 7 and a ClearEmitters call between the two halves.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBoltStorm, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserCross, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[15].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBoltStorm, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserCross, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[17].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBoltStorm, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserCross, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcBurst, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(2f));

            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[18].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBoltStorm, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserCross, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[16].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBoltStorm, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserCross, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(1f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aBoltStorm, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserCross, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1f));

            ClearEmitters();

            bom.ClearOrders();

            if (debugThis) Debug.Log("Boss: Completed Pattern03 ");
            runningAPattern = false;

            yield return null;
        }

        /// <summary>
        /// 
        /// This spell card should use wallLines, narrow openings, dense bullet grids and overtly overlapping bullet attacks
        /// Improve player reactions and false avoidance
        /// 
        /// </summary>
        IEnumerator Pattern04()
        {
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting Pattern04 ");
            int repeatCount = 0;

            #region SpellCard

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position));
            // Wall lines are parented to the fixed stage positions 1, 8, 9 and 10 rather than to
            // the boss, so they stay put while it moves. The 0.2 s waits stagger their starts.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aWallLine, stagePositions[1], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aWallLine, stagePositions[8], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aWallLine, stagePositions[9], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aWallLine, stagePositions[10], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(0.2f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcBurst, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1f));


            ClearEmitters();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcBurst, Vector3.up));
            // Here the tracking laser is spawned unparented, unlike in Pattern02, where it is
            // attached to the boss.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserBeamTracking, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(2.5f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(2.5f));
            ClearEmitters();

            /// BULLET GRID CENTER
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position));
            // The bullet grid is anchored at stage position 19. Five laps between positions 10 and
            // 13 add a target burst at each end, ten bursts in total.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletGrid, stagePositions[19], Vector3.up));

            repeatCount = 5;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
                repeatCount--;
                yield return null;
            }

            ClearEmitters();

            // Two laps of 18, 15 and 11 with a 0.6 s pause after each burst give six bursts.
            repeatCount = 2;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[18].position));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[15].position));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
                repeatCount--;
                yield return null;
            }

            ClearEmitters();

            bom.ClearOrders();

            #endregion

            if (debugThis) Debug.Log("Boss: Completed Pattern04 ");
            runningAPattern = false;

            yield return null;
        }

        IEnumerator Pattern05()
        {
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting Pattern05 ");

            int repeatCount = 0;

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position));
            // A laser circle is spawned at stage position 19, followed by 2.2 s before the
            // machine-gun sweeps.
            bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(2.2f));

            /// INTO MACHINE GUNS
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 30f));
            // The machine gun rides on the boss through one sweep from 8 to 11 at speed 30. It is
            // then cleared, and a second sweep runs back from 11 to 8; the 0.3 s waits separate
            // the sweeps.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetMachineGun, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 30f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.3f));

            /// INTO MACHINE GUNS
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetMachineGun, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 30f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(0.3f));

            /// INTO DUMBFIRE CIRCLE
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[19].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aDumbfireCircle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1.1f));

            /// POP TO BASE POSITION 1 WITH A BULLET THREAD
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            // The bullet thread follows the boss around a loop of 11, 9, 13, 17, 16 and back to 1
            // at speed 50, with one arc burst spawned as the loop starts.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletThread, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aArcBurst, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 50f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 50f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 50f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[17].position, 50f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[16].position, 50f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 50f));

            ClearEmitters();

            /// CENTER STAGE WAVEY HORIZONTAL
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 30f));
            // The wavey emitter is anchored at stage position 19 while the boss swings between 10
            // and 13 three times at the slow speed of 15.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletWavey, stagePositions[19], Vector3.up));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 15f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[13].position, 15f));

            /// SHOVE FORWARD DUMBFIRE SPIRALS
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            // Two dumbfire spirals are anchored at stage positions 8 and 11; the boss then paces
            // between 1 and 2 five times at speed 15 before everything is cleared.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aDumbfireSpiral, stagePositions[8], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aDumbfireSpiral, stagePositions[11], Vector3.up));

            repeatCount = 5;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 15f));
                repeatCount--;
                yield return null;
            }

            ClearEmitters();
            bom.ClearOrders();

            if (debugThis) Debug.Log("Boss: Completed Pattern05 ");
            runningAPattern = false;
            yield return null;
        }

        /// <summary>
        /// 
        /// Use this for testing individual spell cards and attack patterns in the boss settings
        /// 
        /// </summary>
        IEnumerator DebugPattern01()
        {

            if (debugThis) Debug.Log("Boss: Starting DEBUG PATTERN");

            facePlayer = false;

            // Debug.Break pauses the editor when bom has no myBoss set, so the problem surfaces
            // before any order is sent.
            if (bom.myBoss == null)
            {
                Debug.Break();
            }

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 10f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 10f));

            // StopAllCoroutines halts every coroutine running on bom between the two pairs of
            // moves, so the moves to 3 and 4 start with no other bom orders active.
            bom.StopAllCoroutines();

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 10f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 10f));

            if (debugThis) Debug.Log("Boss: Completed DEBUG Pattern");
            yield return null;
        }

        #endregion
    }
}
