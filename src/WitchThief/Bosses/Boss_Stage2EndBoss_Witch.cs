using System.Collections;
using System.Linq;
using UnityEngine;

namespace WitchThief
{

    /// <summary>
    /// Four-stage boss. BeginBossFight starts BossBattle, which runs one pattern per stage and
    /// restarts it each time it ends, until currentBossStage moves on. The patterns index
    /// stagePositions up to 11, so it needs at least 12 entries. preFightPositions needs at least
    /// one.
    /// </summary>
    public class Boss_Stage2EndBoss_Witch : Boss
    {

        //Trap
        [Space(5), Header("BOSS STAGE 2 END - WITCH")]
        [Tooltip("The trap that will activate after the sight movement (Should start a conversation)")]
        public Trap PreFightTrap;

        [Header("Boss Attacks")]
        //All the different attacks in the boss arsenal
        public GameObject aStaggerShot;
        public GameObject aTargetBursts;
        public GameObject aClosingCurtain;
        public GameObject aSimpleSingleCircle;
        public GameObject aTrackingLaser;
        public GameObject aBulletWheels;
        public GameObject aStaggerCage;
        public GameObject aInwardsCircle;
        public GameObject aTargetMachineGun;
        public GameObject aSpinCirclesSingle;
        public GameObject aTwistingCircle;
        public GameObject aTargetLaserSingle;
        public GameObject aAlternatingCircles;
        public GameObject aGappedCircle;

        [Header("Boss Positions")]
        //The boss move positions during its various attacks
        public Transform[] preFightPositions;
        public Transform[] stagePositions;

        //Performance helpers
        private bool runningAPattern;

        //AI
        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25;
        [Tooltip("The turn speed of the boss when tracking")]
        public float trackingTurnSpeed = .1f;
        private float hpPercentage;
        private float spellCardStartTime;

        //Private boss coroutine holders for stoping at the end of the battle
        private IEnumerator mainBossLoop;
        private IEnumerator pattern01;
        private IEnumerator pattern02;
        private IEnumerator pattern03;
        private IEnumerator pattern04;

        //Pattern Repeat counter
        private int repeatCount;

        // Use this for initialization
        protected override void Start()
        {
            base.Start();

            // maxHP is taken from the inspector HP at Start, so hpPercentage starts at 1. An HP of
            // 0 gives 0f/0f, which is NaN rather than an exception.
            maxHP = HP;
            hpPercentage = ((float)HP / (float)maxHP);

            //Set it up to be visible in the prefight position
            transform.position = preFightPositions[0].position;
        }

        // Update is called once per frame
        protected override void Update()
        {
            base.Update();
            //Update the current HP value as a %
            hpPercentage = ((float)HP / (float)maxHP);
        }

        //Trigger the beginning of the end of the boss fight
        private void OnEnable()
        {
            if (debugThis) Debug.Log("On enabled, this boss will enter the stage and trigger a trap");

            // OnEnable runs before Start on the first enable and again on every re-enable.
            // PreFight, and so PreFightTrap.Activate, repeats each time the object is switched
            // back on.
            StartCoroutine(PreFight());
        }

        //Call the animation update
        protected override void AnimUpdate()
        {
            base.AnimUpdate();
            animVelTarget = currentVel;
            // At 60 fps the factor is about 1/60 × 1.5 = 0.025, so the animation velocity closes
            // roughly 2.5% of the gap to currentVel each frame.
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);

            //Change the animation play
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);
        }


        public override void BeginBossFight()
        {
            base.BeginBossFight();

            //Setup all boss routines
            mainBossLoop = BossBattle();
            // The iterators are created here so EndBossFight and StopPatterns have these fields to
            // stop. They are assigned only in this method, so those calls expect BeginBossFight to
            // have run.
            pattern01 = Pattern01();
            pattern02 = Pattern02();
            pattern03 = Pattern03();
            pattern04 = Pattern04();

            StartCoroutine(mainBossLoop);
        }

        //Public method for ending the boss fight
        public override void EndBossFight()
        {
            //Stop all its attacks
            StopCoroutine(mainBossLoop);
            // Unity ties each coroutine to the behaviour that started it. StopCoroutine here
            // leaves anything started through bom.StartCoroutine running, so bom.ClearOrders is
            // what is relied on to halt those.
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            bom.ClearOrders();

            base.EndBossFight();
        }

        //Trigger end sequence of the boss fight
        protected override void Die()
        {
            //Stop all its attacks

            bom.ClearOrders();

            // EndBossFight runs only on the last stage, before base.Die. EndBossFight calls
            // ClearOrders again, so orders are cleared twice on that path.
            if (currentBossStage >= bossStages - 1) EndBossFight(); //Only run this if the boss is about to die

            base.Die();
        }

        //Stop all the attack patterns
        protected override void StopPatterns()
        {
            base.StopPatterns();

            //Stop all its attacks
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);
            StopCoroutine(pattern04);
            bom.ClearOrders();
        }

        private IEnumerator PreFight()
        {
            if (debugThis) Debug.Log("BOSS: Prefight setup");
            // The boss stays invincible from enable until BossBattle's opening 3 s grace ends.
            invincible = true;

            //Move boss to the position
            transform.position = preFightPositions[0].position;

            // The boss faces the player during the prefight. Pattern01 turns this off and nothing
            // shown turns it back on.
            facePlayer = true;
            // Waits half a second through bom before firing the trap. The trap is expected to
            // start a conversation.
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            PreFightTrap.Activate();

            if (debugThis) Debug.Log("BOSS: Prefight Complete");
            yield return null;
        }

        //Loop for checking when the boss should change stages
        private IEnumerator BossBattle()
        {
            if (debugThis) Debug.Log("Boss: Beginning fight");
            // The stage loops read this flag every frame. Each pattern clears it on its last step,
            // which is what makes the loop start the next run.
            runningAPattern = false;

            //Set invincible, some wait time before being vulnerable to attack
            invincible = true;
            // A 3 s grace period before the first spell card can be damaged.
            yield return new WaitForSeconds(3f);
            //And now the player can actually do damage
            invincible = false;

            while (debugPattern)
            {
                // While debugPattern stays true this loop never exits. Stage 1 never starts, and
                // the boss stays vulnerable because invincible was cleared just above.
                yield return StartCoroutine(DebugPattern01());
                yield return null;
            }

            //Pattern card #1
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WT2_p1", I2SaP + "PATTERN_SUBTITLE_WT2_p1", I2SaP + "PATTERN_TYPE_WT2_p1", 2, .5f);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, .05f, WitchThiefBehaviour.audioController.ssSwordB01, 1f));
            // Each stage passes its own value: 40, 45, 50 and then 45.
            SpellCard(40f);
            // currentBossStage is advanced outside this loop, which only reads it. Stages map 0..3
            // to Pattern01..Pattern04.
            while (currentBossStage == 0)
            {
                //Run pattern 01 if its not up already
                if (!runningAPattern)
                {
                    StopCoroutine(pattern01);
                    // A finished iterator cannot be run again because MoveNext just returns false.
                    // Each restart needs a fresh Pattern01() instance, and the old one is stopped
                    // first so two copies never run at once.
                    pattern01 = Pattern01();
                    StartCoroutine(pattern01);
                    runningAPattern = true;
                }
                yield return null;
            }
            if (debugThis) Debug.Log("Stage 1 complete");

            //Queue up the wait for the next stage of the boss
            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            // Orders are cleared only after the 3 s wait, so the finished stage's pattern and
            // spawns keep running while the boss is invincible.
            bom.ClearOrders(); //Once you are sure to defeat the boss then clear the orders
            StopCoroutine(pattern01);
            // This must be reset, or the next stage loop would see a pattern as already running
            // and never start its own.
            runningAPattern = false;

            //Pattern card #2
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WT2_p2", I2SaP + "PATTERN_SUBTITLE_WT2_p2", I2SaP + "PATTERN_TYPE_WT2_p2", 2);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, .05f, WitchThiefBehaviour.audioController.ssSwordB02, 1f));
            SpellCard(45f);
            while (currentBossStage == 1)
            {
                //Run pattern 02 if its not up already
                if (!runningAPattern)
                {
                    StopCoroutine(pattern02);
                    pattern02 = Pattern02();
                    StartCoroutine(pattern02);
                    runningAPattern = true;
                }
                yield return null;
            }

            //Queue up the wait for the next stage of the boss
            if (debugThis) Debug.Log("Stage 2 complete");
            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            bom.ClearOrders(); //Once you are sure to defeat the boss then clear the orders
            StopCoroutine(pattern02);
            runningAPattern = false;

            //Pattern card #3
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WT2_p3", I2SaP + "PATTERN_SUBTITLE_WT2_p3", I2SaP + "PATTERN_TYPE_WT2_p3", 2);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, .05f, WitchThiefBehaviour.audioController.ssSwordB03, 1f));
            SpellCard(50f);
            while (currentBossStage == 2)
            {
                //Run pattern 03 if its not up already
                if (!runningAPattern)
                {
                    StopCoroutine(pattern03);
                    pattern03 = Pattern03();
                    StartCoroutine(pattern03);
                    runningAPattern = true;
                }
                yield return null;
            }

            //Queue up the wait for the next stage of the boss
            if (debugThis) Debug.Log("Stage 3 complete");
            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            bom.ClearOrders(); //Once you are sure to defeat the boss then clear the orders
            StopCoroutine(pattern03);
            runningAPattern = false;

            //Pattern card #4
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WT2_p4", I2SaP + "PATTERN_SUBTITLE_WT2_p4", I2SaP + "PATTERN_TYPE_WT2_p4", 2);
            StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, .05f, WitchThiefBehaviour.audioController.ssSwordB04, 1f));
            SpellCard(45f);
            while (currentBossStage == 3)
            {
                //Run pattern 04 if its not up already
                if (!runningAPattern)
                {
                    StopCoroutine(pattern04);
                    pattern04 = Pattern04();
                    StartCoroutine(pattern04);
                    runningAPattern = true;
                }
                yield return null;
            }

            //Forcibly Finish/exit the boss battle when it competes all its stages
            if (debugThis) Debug.Log("Stage 4 complete");
            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;
            bom.ClearOrders(); //Once you are sure to defeat the boss then clear the orders
            StopCoroutine(pattern04);
            runningAPattern = false;

            // After stage 4 the loop simply ends. Nothing here restarts it or any pattern.
            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");
            yield return null;
        }


        //Traverse a number of positions throughout the arena, shooting out various bullet patterns and lazers through out the arena until done 
        private IEnumerator Pattern01()
        {
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting Pattern01 ");
            repeatCount = 1;

            //Stop the boss from facing the player
            facePlayer = false;

            //Boss faces default direction and moves to its starting position
            yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[1], 20f));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));

            //Start a tracking target circle
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aStaggerShot, stagePositions[0], Vector3.up));
            // The spawns are started without yield, so they run alongside the movement below. This
            // one is given the boss's own transform, while the stagger shot is given
            // stagePositions[0].
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetBursts, transform, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            // Six passes of 0.2 + 0.2 s waits come to 2.4 s of waiting, plus travel time between
            // points 5 and 2.
            repeatCount = 6;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f)); //Send Attacks towards the bottom
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f)); //Send Attacks towards the top

                repeatCount -= 1;
                yield return null;
            }

            // The previous emitters are cleared before each new segment so the bullet sets do not
            // stack.
            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            //Start a closing came
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aClosingCurtain, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(1f));
            repeatCount = 4;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f)); //Send Attacks towards the bottom
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f)); //Send Attacks towards the top

                repeatCount -= 1;
                yield return null;
            }
            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            //Start The two periodically tracking lasers
            //Move around periodically shooting circles
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            // Two tracking lasers are placed at the fixed points 10 and 11 rather than on the
            // boss.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrackingLaser, stagePositions[10], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrackingLaser, stagePositions[11], Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            repeatCount = 4;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
                // One unparented circle is spawned at each of five points per pass, so 5 × 4 = 20
                // circles over the loop.
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            //Clear all the orders before finishing the attack
            ClearEmitters();
            // Clears any spawn orders still pending from the unyielded starts before the flag is
            // released.
            bom.ClearOrders();
            //Clear Emitters incase the player shoots this boss down midway
            if (debugThis) Debug.Log("Boss: Completed Pattern01 ");
            // Clearing this lets BossBattle start a fresh Pattern01 on its next frame if the stage
            // hasn't changed.
            runningAPattern = false;

            facePlayer = false;
            yield return null;
        }

        private IEnumerator Pattern02()
        {
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting Pattern02 ");
            repeatCount = 1;

            //Boss moves to its starting position
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));

            //Start big Cage Circle (8 Way 8 Direction intersperesed shot accross 360 degrees)
            //Start a tracking target laser
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletWheels, stagePositions[0], Vector3.up));
            // The wheels and the tracking laser share stagePositions[0] and run together for the
            // 4.5 s wait below.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrackingLaser, stagePositions[0], Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(4.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            //Move up and start a staggered firing board across its full viewing range
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aStaggerCage, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            repeatCount = 2;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                // Four points per pass over two passes gives 8 single circles.
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));


            //Start a closing came with a boss spell rotation
            //Start a tracking target circle
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aInwardsCircle, stagePositions[0], Vector3.up));
            // The target bursts again go on the boss transform, while the inward circle stays on
            // stagePositions[0].
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetBursts, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            repeatCount = 2;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f)); //Send Attacks towards the bottom
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f)); //Send Attacks towards the left
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f)); //Send Attacks towards the right
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f)); //Send Attacks towards the top
                repeatCount -= 1;
                yield return null;
            }
            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            bom.ClearOrders();

            //Clear Emitters incase the player shoots this boss down midway
            if (debugThis) Debug.Log("Boss: Completed Pattern02 ");
            runningAPattern = false;

            facePlayer = false;
            yield return null;
        }

        //Periodically fire out spinning circles of projectiles from several moving positions
        //Follow up with laser twisting patterns
        //End Pattern
        private IEnumerator Pattern03()
        {
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting Pattern03 ");

            // It is overwritten to 3 before first use below.
            repeatCount = 0;

            //Move into layered circles position
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));

            //Start a tracking target circle
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetBursts, transform, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(.5f));
            repeatCount = 3;
            while (repeatCount > 0)
            {
                //Start spinning circles off all over the place
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 20f)); //Send simple circles to the left
                // Five spin circles per pass at points 8, 5, 0, 2 and 9; three passes give 15.
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSpinCirclesSingle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.5f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f)); //Send simple circles to the bottom
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSpinCirclesSingle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20f)); //Send simple circles to the middle
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSpinCirclesSingle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f)); //Send simple circles to the top

                bom.StartCoroutine(bom.Order_SpawnEmitter(aSpinCirclesSingle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSpinCirclesSingle, Vector3.up));
                yield return bom.StartCoroutine(bom.Order_Wait(.5f));

                repeatCount--;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            //Move to lazer patterns
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 30f));
            // The twisting circle is given the boss transform, so it starts at point 10. A
            // targeted laser fires from there and another after the move to 11.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTwistingCircle, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetLaserSingle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20f));

            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetLaserSingle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTwistingCircle, transform, Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetLaserSingle, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20f));
            bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetLaserSingle, Vector3.up));

            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            ClearEmitters();
            ClearEmitters();

            //Circular Closing Time
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aAlternatingCircles, stagePositions[0], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrackingLaser, stagePositions[0], Vector3.up));

            // The alternating circles and the tracking laser run for 5.5 s before being cleared.
            yield return bom.StartCoroutine(bom.Order_Wait(5.5f));
            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            //Clear Emitters incase the player shoots this boss down midway
            bom.ClearOrders();
            ClearEmitters();
            if (debugThis) Debug.Log("Boss: Completed Pattern03 ");
            // No facePlayer change here, unlike Pattern01 and Pattern02.
            runningAPattern = false;
            yield return null;
        }


        //FINAL STAGE
        private IEnumerator Pattern04()
        {
            runningAPattern = true;

            if (debugThis) Debug.Log("Boss: Starting Pattern04 ");
            repeatCount = 0;

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aStaggerShot, stagePositions[0], Vector3.up));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetBursts, transform, Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            repeatCount = 6;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f)); //Send Attacks towards the bottom
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f)); //Send Attacks towards the top

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aGappedCircle, stagePositions[0], Vector3.up));
            repeatCount = 6;
            while (repeatCount > 0)
            {
                // Six lasers one per 1.1 s gives 6.6 s of waiting while the gapped circle keeps
                // firing.
                yield return bom.StartCoroutine(bom.Order_Wait(1.1f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetLaserSingle, Vector3.up));
                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            //Move up and start a staggered firing board across its full viewing range
            yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
            // This repeats Pattern02's stagger cage segment: 2 passes × 4 points = 8 circles.
            bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aStaggerCage, stagePositions[0], Vector3.up));
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            repeatCount = 2;
            while (repeatCount > 0)
            {
                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                yield return bom.StartCoroutine(bom.Order_Wait(.2f));
                yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
                bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleSingleCircle, Vector3.up));

                repeatCount -= 1;
                yield return null;
            }

            ClearEmitters();
            yield return bom.StartCoroutine(bom.Order_Wait(.5f));

            bom.ClearOrders();


            //Clear Emitters incase the player shoots this boss down midway
            if (debugThis) Debug.Log("Boss: Completed Pattern04 ");
            // Clearing this lets BossBattle restart Pattern04 while stage 3 continues.
            runningAPattern = false;
            yield return null;
        }

        /// <summary>
        /// This only reads the player position and yields once; it spawns and moves nothing.
        /// </summary>
        private IEnumerator DebugPattern01()
        {
            if (debugThis) Debug.Log("Boss: Starting DEBUG PATTERN");
            repeatCount = 0;

            //Debug stuff
            Vector3 tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;

            if (debugThis) Debug.Log("Boss: Completed DEBUG Pattern");
            yield return null;
        }
    }
}
