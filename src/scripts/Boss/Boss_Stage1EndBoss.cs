/*
 * Runs a scripted three-stage boss fight in which the boss and two helper objects, angelOne and
 * angelTwo, move between Inspector-assigned points and spawn bullet emitters. Enabling the object
 * starts an entrance coroutine that walks the boss in and fires a trap. BeginBossFight then starts
 * BossBattle, which shows a title and plays a shout for each stage. While currentBossStage holds
 * each stage's value, BossBattle restarts that stage's pattern coroutine whenever the shared
 * runningAPattern flag is false. Patterns issue timed orders through the bom object and clear
 * their emitters between sub-stages; EndBossFight and Die stop the coroutines and clear bom's
 * orders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Overrides the Boss lifecycle hooks (Start, Update, AnimUpdate, BeginBossFight, EndBossFight,
    /// Die) and keeps its stage logic in coroutines on this component, while movement and emitter
    /// orders run as coroutines on bom.
    /// </summary>
    public class Boss_Stage1EndBoss : Boss
    {
        /// <summary>
        /// PreFight activates this trap once, after the entrance move and a 0.5 second wait.
        /// </summary>
        [Header("BOSS STAGE 1 MID")]
        [Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
        [Space(5)]
        public Trap PreFightTrap;

        [Header("Boss Attacks")]
        //P1
        public GameObject s1RapidMachineGun;
        /// <summary>
        /// Only PreFight and the pattern coroutines read the attack prefabs. Each one is passed to
        /// bom.Order_SpawnParentedEmitter with the boss or an angel as parent and Vector3.up as the
        /// offset. Some prefabs are shared across stages: for example, s2CircleEmit is also spawned
        /// in Pattern01 and Pattern03.
        /// </summary>
        public GameObject s1SummonBurst;
        public GameObject s1BulletStrafe;
        public GameObject s1StrafeBurst;
        //P2
        public GameObject s2CircleEmit;
        public GameObject s2BurstLaser;
        public GameObject s2TargetedLaser;
        public GameObject s2ExplosiveShot;
        //P3
        public GameObject s3LaserCircle;
        public GameObject s3SpinningLasers;
        public GameObject s3CrossLasers;
        public GameObject s3MachineGun;
        public GameObject s3LaserBomb;


        /// <summary>
        /// The arrays are indexed directly with no bounds checks, so each must be at least as long
        /// as its highest used index allows. preFightPositions needs two entries, because PreFight
        /// moves from index 0 to index 1.
        /// </summary>
        [Header("Boss Positions")]
        public Transform[] preFightPositions;
        /// <summary>
        /// Pattern01 uses only indices 0, 3 and 4, so this array needs at least five entries.
        /// </summary>
        public Transform[] stage1Positions;
        /// <summary>
        /// Pattern01 indexes 0 through 5, so six entries are required. Indices 2/3 are used for
        /// angelOne and 4/5 for angelTwo in the back-and-forth moves.
        /// </summary>
        public Transform[] stage1AngelPositions;
        /// <summary>
        /// Pattern02 indexes 0 through 4, so five entries are required.
        /// </summary>
        public Transform[] stage2Positions;
        /// <summary>
        /// Pattern02 indexes 0 through 8, so nine entries are required. Indices 7 and 8 are used
        /// only in sub-stage p2.4.
        /// </summary>
        public Transform[] stage2AngelPositions;
        /// <summary>
        /// Pattern03 and DebugPattern01 read only index 0, so the boss stays on one point for the
        /// whole third stage.
        /// </summary>
        public Transform[] stage3Positions;
        /// <summary>
        /// Pattern03 indexes 0 through 7, so eight entries are required. Indices 4 to 7 serve as
        /// the points for the curved moves in sub-stage p3.4.
        /// </summary>
        public Transform[] stage3AngelPositions;

        /// <summary>
        /// Both angels are switched on in BeginBossFight. Die destroys them only when the final
        /// stage dies, and every pattern dereferences their transforms.
        /// </summary>
        [Tooltip("These are the minions the boss uses to have more powerful spells")]
        public GameObject angelOne;
        [Tooltip("These are the minions the boss uses to have more powerful spells")]
        public GameObject angelTwo;
        /// <summary>
        /// Only PreFight's entrance move uses this speed. The pattern moves pass literal speeds
        /// (10, 15, 20 or 30) instead.
        /// </summary>
        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 20;

        /// <summary>
        /// This is the handshake between BossBattle and the patterns. A pattern sets it true on
        /// entry and false as its last step, and BossBattle restarts the current pattern whenever
        /// it sees false, so each stage's pattern repeats until the stage changes. BossBattle also
        /// resets it to false between stages so that the next stage's pattern starts on the first
        /// frame.
        /// </summary>
        bool runningAPattern = false;
        /// <summary>
        /// Pattern02 sets this to true at the end of each full run; it is never reset.
        /// </summary>
        bool spellCardComplete = false;

        /// <summary>
        /// The HP fraction, from 0 to 1, recomputed every frame in Update. For example, HP 300 with
        /// maxHP 1200 gives 0.25.
        /// </summary>
        float hpPercentage;
        float spellCardStartTime = 0;

        /// <summary>
        /// The iterator fields are kept so that the exact running instances can be passed to
        /// StopCoroutine. BeginBossFight must assign them before EndBossFight stops them.
        /// </summary>
        IEnumerator mainBossLoop;
        IEnumerator pattern01;
        IEnumerator pattern02;
        IEnumerator pattern03;

        // Use this for initialization
        protected override void Start()
        {
            // maxHP is taken from whatever HP holds at Start, so hpPercentage begins at 1.0.
            // PreFight may already have started from OnEnable, because Unity calls OnEnable before
            // Start on the first activation; it sets the position itself too, so the two
            // assignments agree.
            base.Start();
            maxHP = HP;
            hpPercentage = (float)HP / maxHP;
            this.transform.position = preFightPositions[0].position;
        }

        // Update is called once per frame
        protected override void Update()
        {
            base.Update();
            // The cast makes this a float division. Without it, integer division would give only 0
            // or 1. For example, 750 / 1000 would become 0 instead of 0.75.
            hpPercentage = (float)HP / maxHP;
        }
        /// <summary>
        /// This runs on every activation, not just the first. Each re-enable moves the boss back to
        /// preFightPositions[0] and replays the entrance and the trap.
        /// </summary>
        void OnEnable()
        {
            if (debugThis) Debug.Log("On enabled, this boss will enter the stage and trigger a trap");
            StartCoroutine(PreFight());
        }

        protected override void AnimUpdate()
        {
            base.AnimUpdate();
            // The animation velocity eases toward currentVel instead of snapping. At 60 fps, t is
            // about 1/60 × 1.5 = 0.025, so each frame closes roughly 2.5% of the remaining gap.
            // Larger frame times close more of it, and t is not clamped by Lerp beyond 1.
            animVelTarget = currentVel;
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);

            // Only the z and x components drive the animator's ForwardVel and SideVel parameters;
            // vertical velocity is ignored.
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);
        }

        /// <summary>
        /// The angels are enabled before the loop starts, since the first pattern orders them to
        /// move right away. All four iterators are created here, even though only mainBossLoop is
        /// started, so EndBossFight always has non-null instances to stop.
        /// </summary>
        public override void BeginBossFight()
        {
            base.BeginBossFight();
            angelOne.SetActive(true);
            angelTwo.SetActive(true);
            mainBossLoop = BossBattle();
            pattern01 = Pattern01();
            pattern02 = Pattern02();
            pattern03 = Pattern03();
            StartCoroutine(mainBossLoop);
        }
        public override void EndBossFight()
        {
            // StopCoroutine with an IEnumerator halts only coroutines started on this component.
            // Orders started with bom.StartCoroutine run on bom, which is why bom.ClearOrders
            // follows.
            StopCoroutine(mainBossLoop); StopCoroutine(pattern01); StopCoroutine(pattern02); StopCoroutine(pattern03);
            bom.ClearOrders();
            base.EndBossFight();
        }

        /// <summary>
        /// Orders are cleared on every death call, whatever the stage. Only a death in the last
        /// stage (currentBossStage &gt;= bossStages - 1) ends the fight and removes the angels. For
        /// example, with bossStages = 3, a death in stages 0 or 1 only clears orders and calls
        /// base.Die, while stage 2 also runs EndBossFight, the Die trigger and the angel
        /// destruction. EndBossFight runs before base.Die.
        /// </summary>
        protected override void Die()
        {
            // This ends the fight early first
            bom.ClearOrders();
            if (currentBossStage >= bossStages - 1)
            {
                EndBossFight();
                bossAnim.SetTrigger("Die");
                // The angels are destroyed after EndBossFight has stopped the patterns, so no
                // running pattern is left to reference the destroyed transforms.
                Destroy(angelOne);
                Destroy(angelTwo);
            }
            base.Die();
        }
        #region boss Battle
        /// <summary>
        /// Entrance sequence. The boss is placed at point 0 and made invincible, then moves to
        /// point 1 without turning to the player, turns, waits half a second and activates the
        /// trap. invincible is left true here; BossBattle clears it after its own three-second
        /// delay.
        /// </summary>
        IEnumerator PreFight()
        {
            if (debugThis) Debug.Log("BOSS: Prefight setup");
            this.transform.position = preFightPositions[0].position;
            invincible = true;
            facePlayer = false;
            // Each yield on bom.StartCoroutine suspends this coroutine until that order finishes
            // on bom, so the steps here run strictly one after another.
            yield return bom.StartCoroutine(bom.Order_MoveToPosition(preFightPositions[1].position, generalMoveSpeed));
            facePlayer = true;
            yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
            PreFightTrap.Activate();
            // Clears any remaining orders before the fight starts.
            bom.ClearOrders();
            if (debugThis) Debug.Log("BOSS: Prefight Complete");
            yield return null;
        }
        /// <summary>
        /// Main stage driver, started only by BeginBossFight. Each stage shows its title, plays a
        /// shout, calls SpellCard and then polls currentBossStage every frame. This method never
        /// changes currentBossStage; it waits for other code to advance it. Between stages there is
        /// a three-second invincible pause.
        /// </summary>
        IEnumerator BossBattle()
        {
            if (debugThis) Debug.Log("Boss: Beginning fight");
            runningAPattern = false;
            invincible = true;
            // This gives a three-second invincible window at the start of the fight before the
            // first stage title appears.
            yield return new WaitForSeconds(3);
            invincible = false;

            // DEBUG PATTERN
            while (debugPattern)
            {
                // While debugPattern is true, this loop replaces the real stages indefinitely. If
                // it turns false, the loop exits after the current DebugPattern01 run finishes and
                // stage 1 begins.
                yield return StartCoroutine(DebugPattern01());
                yield return null;
            }

            // Stage 1
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_GunAngel_p1", I2SaP + "PATTERN_SUBTITLE_GunAngel_p1", I2SaP + "PATTERN_TYPE_GunAngel_p1", 2, .5f);
            // PlaySFXDelay is a coroutine and is started on this component, so EndBossFight's
            // StopCoroutine calls do not affect it.
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, .05f, WitchThiefBehaviour.audioController.ssAngel01));
            SpellCard(43);
            // Each pass through the loop waits one frame. A pattern is restarted only when
            // runningAPattern is false, which happens at the very start and after every completed
            // run of Pattern01. StopCoroutine on the finished iterator comes before a fresh
            // Pattern01 instance replaces it.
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
            if (debugThis) Debug.Log("Stage 1 complete");
            // The Pattern01 coroutine is not stopped until after this three-second wait, so the
            // stage 1 attacks can keep running, unblocked by damage, during the invincible pause.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;

            // Clearing bom's orders first and then stopping the iterator ensures that neither the
            // bom-side orders nor this stage's pattern continue into stage 2.
            bom.ClearOrders();
            StopCoroutine(pattern01);
            // This reset lets the stage 2 loop start Pattern02 immediately. Pattern01 may have
            // been stopped mid-run with the flag still true.
            runningAPattern = false;


            // Stage 2
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_GunAngel_p2", I2SaP + "PATTERN_SUBTITLE_GunAngel_p2", I2SaP + "PATTERN_TYPE_GunAngel_p2", 2);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, .05f, WitchThiefBehaviour.audioController.ssAngel02));
            SpellCard(50);
            // This uses the same restart-on-false polling as stage 1, but with Pattern02.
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

            // As after stage 1, Pattern02 keeps running through this invincible pause and is
            // stopped only afterwards.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern02);
            runningAPattern = false;

            // Stage 3
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_GunAngel_p3", I2SaP + "PATTERN_SUBTITLE_GunAngel_p3", I2SaP + "PATTERN_TYPE_GunAngel_p3", 2);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, .05f, WitchThiefBehaviour.audioController.ssAngel03));
            SpellCard(50);
            // This uses the same restart-on-false polling, now with Pattern03 for the third stage.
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

            // After the third stage, all patterns are stopped and the coroutine ends. Nothing in
            // this method runs after this point.
            invincible = true;
            yield return new WaitForSeconds(3);
            invincible = false;

            bom.ClearOrders();
            StopCoroutine(pattern03);
            runningAPattern = false;

            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");

            yield return null;
        }
        /// <summary>
        /// Sets and clears runningAPattern with no orders in between, then finishes after one
        /// frame.
        /// </summary>
        IEnumerator PatternEntrance()
        {
            runningAPattern = true;
            if (debugThis) Debug.Log("Boss: Starting PatternEntrance ");

            if (debugThis) Debug.Log("Boss: Completed PatternEntrance ");

            runningAPattern = false;
            yield return null;
        }
        /// <summary>
        /// First-stage pattern, made of four sub-stages. In each, the angel moves are started
        /// without yielding, while the boss move is yielded, so the timing follows the boss. A
        /// farther angel can still be travelling when the next step begins. Emitters are started
        /// without waiting and removed by ClearEmitters at the end of each sub-stage.
        /// </summary>
        IEnumerator Pattern01()
        {
            runningAPattern = true;
            if (debugThis) Debug.Log("Boss: Starting Pattern01 ");

            #region stage p1.1
            // gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage1AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage1AngelPositions[1].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Start machine gun
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1RapidMachineGun, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1RapidMachineGun, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1RapidMachineGun, angelTwo.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(10));

            ClearEmitters();

            #endregion
            #region stage p1.2
            // gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage1AngelPositions[2].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage1AngelPositions[4].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // bullet strafe
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1BulletStrafe, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1BulletStrafe, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1BulletStrafe, angelTwo.transform, Vector3.up));
            // Loops a couple of times
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage1AngelPositions[3].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage1AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[4].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage1AngelPositions[2].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage1AngelPositions[4].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage1AngelPositions[3].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage1AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[4].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage1AngelPositions[2].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage1AngelPositions[4].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            ClearEmitters();
            #endregion
            #region stage p1.3
            // Sub-stage p1.3 has no move. All three fire s2CircleEmit from where p1.2 left them,
            // for three seconds.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelTwo.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(3));
            ClearEmitters();
            #endregion
            #region stage p1.4
            // gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage1AngelPositions[2].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage1AngelPositions[4].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // bullet circle
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1BulletStrafe, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1BulletStrafe, angelOne.transform, Vector3.up));
            // angelTwo uses s1StrafeBurst here while the other two use s1BulletStrafe.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1StrafeBurst, angelTwo.transform, Vector3.up));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage1AngelPositions[3].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage1AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[4].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage1AngelPositions[2].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage1AngelPositions[4].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            ClearEmitters();
            #endregion
            // Clearing orders removes any angel moves still running from the final swap before the
            // flag is released and BossBattle restarts the pattern.
            bom.ClearOrders(); // Removes bas movements
            if (debugThis) Debug.Log("Boss: Completed Pattern01 ");

            runningAPattern = false;
            yield return null;
        }
        /// <summary>
        /// Second-stage pattern with four sub-stages. The first two swap positions repeatedly while
        /// parented emitters fire; the last two are stationary volleys. Angel moves are again
        /// fire-and-forget, and boss moves are awaited.
        /// </summary>
        IEnumerator Pattern02()
        {
            runningAPattern = true;
            if (debugThis) Debug.Log("Boss: Starting Pattern02SpellCard ");


            #region stage p2.1
            // Gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[2].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Start burst laser
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2BurstLaser, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelTwo.transform, Vector3.up));
            //Loop a couple of times
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[1].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[3].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[2].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[2].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[1].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[3].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[2].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[2].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // The two consecutive one-second waits give a two-second hold before the emitters are
            // cleared.
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            ClearEmitters();
            #endregion
            #region  stage p2.2
            // gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[3].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Release the explosive shot
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2ExplosiveShot, this.transform, Vector3.up));
            // Activate the two targeted lasers
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2TargetedLaser, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2TargetedLaser, angelTwo.transform, Vector3.up));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[4].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[6].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[3].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[4].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[6].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[3].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[4].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[6].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[3].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[4].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[6].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Flip the emitters
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[3].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // This is again a two-second hold made from two one-second waits.
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            ClearEmitters();
            #endregion
            #region stage p2.3

            // gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[6].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[0].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelTwo.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(3));
            ClearEmitters();
            #endregion
            #region stage p2.4
            // gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage2AngelPositions[7].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage2AngelPositions[8].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[0].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));

            // Release the explosive shot
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2ExplosiveShot, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelTwo.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(10));
            ClearEmitters();
            #endregion
            bom.ClearOrders(); // Removes bas movements
            if (debugThis) Debug.Log("Boss: Completed Pattern02SpellCard ");
            runningAPattern = false;
            // This flag is set only after a complete run. A run stopped by BossBattle at a stage
            // change never reaches this line.
            spellCardComplete = true;
            yield return null;
        }
        /// <summary>
        /// Third-stage pattern with four sub-stages. The boss stays on stage3Positions[0]
        /// throughout, while the angels reposition and, in the last sub-stage, follow curves. Boss
        /// move speeds vary by sub-stage: 15, 30, 20 and 15.
        /// </summary>
        IEnumerator Pattern03()
        {
            runningAPattern = true;
            if (debugThis) Debug.Log("Boss: Starting Pattern03 ");

            #region stage p3.1
            // Gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage3AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage3AngelPositions[1].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Start ligt laser circle
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3LaserCircle, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3MachineGun, this.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(10));
            ClearEmitters();
            #endregion
            #region stage p3.2
            // Gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage3AngelPositions[2].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage3AngelPositions[3].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 30));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Start spinning lasers
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3SpinningLasers, this.transform, Vector3.up));
            // start Mgun from each that aims outwards
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3MachineGun, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3MachineGun, angelTwo.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(2));
            // This yields until bom finishes the charge order, so the emitters stay active
            // throughout it. They are cleared half a second after it ends.
            yield return bom.StartCoroutine(bom.Order_ChargePlayerForXTime(20, 1.5f, 6));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            ClearEmitters();
            #endregion
            #region stage p3.3
            // Gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage3AngelPositions[2].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage3AngelPositions[3].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 20));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Start circle emit
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelTwo.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(3));
            ClearEmitters();
            #endregion
            #region stage p3.4
            // Gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage3AngelPositions[4].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage3AngelPositions[6].position, 20));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 15));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Start Spinning laser bombs
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3LaserBomb, this.transform, Vector3.up));
            // Each Start shooting circulkar emit
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2CircleEmit, angelTwo.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            // Move circly for a little (first from the middle point in this stage then one and then the other)
            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelOne.transform, stage3AngelPositions[4].position, stage3AngelPositions[5].position, stage3AngelPositions[6].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelTwo.transform, stage3AngelPositions[6].position, stage3AngelPositions[7].position, stage3AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_Wait(1));

            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelOne.transform, stage3AngelPositions[5].position, stage3AngelPositions[4].position, stage3AngelPositions[7].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelTwo.transform, stage3AngelPositions[7].position, stage3AngelPositions[6].position, stage3AngelPositions[4].position, 20));
            yield return bom.StartCoroutine(bom.Order_Wait(1));

            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelOne.transform, stage3AngelPositions[4].position, stage3AngelPositions[5].position, stage3AngelPositions[6].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelTwo.transform, stage3AngelPositions[6].position, stage3AngelPositions[7].position, stage3AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_Wait(1));

            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelOne.transform, stage3AngelPositions[5].position, stage3AngelPositions[4].position, stage3AngelPositions[7].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelTwo.transform, stage3AngelPositions[7].position, stage3AngelPositions[6].position, stage3AngelPositions[4].position, 20));
            yield return bom.StartCoroutine(bom.Order_Wait(1));

            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelOne.transform, stage3AngelPositions[4].position, stage3AngelPositions[5].position, stage3AngelPositions[6].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelTwo.transform, stage3AngelPositions[6].position, stage3AngelPositions[7].position, stage3AngelPositions[5].position, 20));
            yield return bom.StartCoroutine(bom.Order_Wait(1));

            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelOne.transform, stage3AngelPositions[5].position, stage3AngelPositions[4].position, stage3AngelPositions[7].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherAlongCurve(angelTwo.transform, stage3AngelPositions[7].position, stage3AngelPositions[6].position, stage3AngelPositions[4].position, 20));
            yield return bom.StartCoroutine(bom.Order_Wait(1));

            // The emitters are cleared about half a second plus six seconds after the laser bombs
            // start.
            ClearEmitters();
            #endregion

            // Clearing orders here removes any curve moves still running before BossBattle
            // restarts the pattern.
            bom.ClearOrders(); // Removes bas movements
            if (debugThis) Debug.Log("Boss: Completed Pattern03 ");

            runningAPattern = false;
            yield return null;
        }
        /// <summary>
        /// Test sequence that BossBattle loops while debugPattern is set. It mirrors p3.1 and p3.2,
        /// but the boss moves are started without yielding, at speeds 10 and 30, so each following
        /// wait starts as soon as the move begins. It never touches runningAPattern.
        /// </summary>
        IEnumerator DebugPattern01()
        {
            if (debugThis) Debug.Log("Boss: Starting DEBUG PATTERN");

            #region stage p3.1
            // Gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage3AngelPositions[0].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage3AngelPositions[1].position, 20));
            // Because this move is not awaited, the one-second wait and then the emitters can
            // begin before the boss reaches point 0.
            bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 10));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Start ligt laser circle
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3LaserCircle, this.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3MachineGun, this.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(10));
            ClearEmitters();
            #endregion
            #region stage p3.2
            // Gets into position
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelOne.transform, stage3AngelPositions[2].position, 20));
            bom.StartCoroutine(bom.Order_MoveOtherToPositionFlat(angelTwo.transform, stage3AngelPositions[3].position, 20));
            bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 30));
            yield return bom.StartCoroutine(bom.Order_Wait(1));
            // Start spinning lasers
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3SpinningLasers, this.transform, Vector3.up));
            // start Mgun from each that aims outwards
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3MachineGun, angelOne.transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3MachineGun, angelTwo.transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(2));
            // As in Pattern03, the charge is awaited, and the emitters are cleared half a second
            // after it ends.
            yield return bom.StartCoroutine(bom.Order_ChargePlayerForXTime(20, 1.5f, 6));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            ClearEmitters();
            #endregion
            if (debugThis) Debug.Log("Boss: Completed DEBUG Pattern");
            yield return null;
        }
        #endregion


    }
}
