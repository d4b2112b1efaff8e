/*
 * A stage-one boss fight runs as a chain of Unity coroutines. BeginBossFight starts BossBattle,
 * which walks four phases, each keyed to a value of currentBossStage. Inside a phase, one attack
 * pattern coroutine at a time is restarted whenever the runningAPattern flag drops back to false.
 * Each pattern is a fixed script of bom orders, with facePlayer toggled between steps and emitter
 * prefabs spawned at Vector3.up. Short invincible windows separate the phases, and the second
 * phase adds a timed spell card that either feeds WitchThiefBehaviour.spellCardScore or calls
 * StageComplete.
 */
using UnityEngine;
using System.Collections;

namespace WitchThief
{
    public class Boss_Stage1 : Boss
    {
        /// <summary>
        /// Scales Random.insideUnitSphere in RandomFightingSpacePosition, so every random move
        /// target lies within this distance of startingPosition before Flatten is applied.
        /// </summary>
        [Header("Boss variables")]
        [Tooltip("The radius of the arena to fight inside of.")]
        public float ArenaRadius = 100f;

        /// <summary>
        /// Passed unchanged as the speed argument to every move order in all four patterns.
        /// </summary>
        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25f;

        [Header("Boss Attacks")]
        public GameObject shotgun;
        public GameObject fastRotatingCircle;
        public GameObject crissCrossCircle;
        public GameObject slowTrackingLaser;
        public GameObject laserShotgun;
        public GameObject slowFastCircle;
        public GameObject angleShiftingBlizzard;

        //Behaviour variables
        bool runningAPattern = false;
        /// <summary>
        /// Set only at the end of Pattern01_SpellCard, and it ends the phase-two loop even if
        /// currentBossStage is still 1.
        /// </summary>
        bool spellCardComplete = false;

        /// <summary>
        /// Recomputed every Update from HP and maxHP; with maxHP 200 and HP 50 it holds 0.25.
        /// </summary>
        float hpPercentage = 0f;

        /// <summary>
        /// Time.time at the start of phase two, used to turn the phase's length into points.
        /// </summary>
        float spellCardStartTime = 0f;

        //Coroutines
        IEnumerator mainBossLoop;
        IEnumerator pattern01;
        IEnumerator pattern01Spell;
        IEnumerator pattern02;
        IEnumerator pattern03;

        //START and UPDATE
        protected override void Start()
        {
            base.Start();

            //HP logic
            maxHP = HP;
            hpPercentage = (float)HP / maxHP;
        }

        protected override void Update()
        {
            base.Update();

            //HP status calulcator
            hpPercentage = ((float)HP / maxHP);
        }

        protected override void AnimUpdate()
        {
            base.AnimUpdate();

            // Lerp with t = deltaTime × 1.5 eases toward the target; at 60 frames per second t is
            // about 0.025, closing roughly 2.5% of the remaining gap each frame, so the animator
            // floats trail sudden changes in currentVel.
            animVelTarget = currentVel; 
            animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);

            // Only the z and x components reach the animator as forward and sideways speed; y is
            // ignored.
            bossAnim.SetFloat("ForwardVel", animVel.z);
            bossAnim.SetFloat("SideVel", animVel.x);
        }

        public override void BeginBossFight()
        {
            base.BeginBossFight();
            
            // Fresh enumerators are created here because a finished C# iterator cannot be
            // replayed; the pattern fields also need values before the loop's first StopCoroutine
            // calls on them.
            mainBossLoop = BossBattle();
            pattern01 = Pattern01();
            pattern02 = Pattern02();
            pattern03 = Pattern03();

            StartCoroutine(mainBossLoop);
        }

        public override void EndBossFight()
        {
            if(debugThis)
                Debug.Log("Boss fight Ended");

            // Stopping the patterns does not stop coroutines they launched with a separate
            // StartCoroutine, such as the spawn orders, because Unity runs those independently.
            StopCoroutine(mainBossLoop);
            StopCoroutine(pattern01);
            StopCoroutine(pattern02);
            StopCoroutine(pattern03);

            base.EndBossFight();
        }

        protected override void Die()
        {
            // Ends the fight only when the boss is in its final stage; if bossStages were 4, a
            // death at stage 3 ends the fight, while an earlier death just goes on to base.Die.
            if (currentBossStage >= bossStages- 1)
            {
                EndBossFight();
            }

            base.Die();
        }

        //THIS IS MAIN BOSS LOOP
        IEnumerator BossBattle()
        {
            if (debugThis)
                Debug.Log("Boss: Beginning fight");
            runningAPattern = false;

            // Three seconds of invincibility before any pattern starts; the same guard is repeated
            // between phases.
            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;

            // While debugPattern stays true, DebugPattern01 repeats forever and phase one is never
            // reached; the flag is rechecked after each full run.
            while (debugPattern)
            {
                yield return StartCoroutine(DebugPattern01());
                yield return null;
            }

            //PHASE 1
            //Spell 01
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle("Flame Spire", "Spiral of bullets", "Spell", 2f);
            // Polled once per frame through yield return null; the phase ends when
            // currentBossStage changes, which this class never does itself.
            while (currentBossStage == 0)
            {
                if (!runningAPattern)
                {
                    // Stops the previous run, if any, before replacing the field, so two copies of
                    // the pattern never run together.
                    StopCoroutine(pattern01);
                    pattern01 = Pattern01();
                    StartCoroutine(pattern01);
                    runningAPattern = true;
                }

                yield return null;
            }

            if(debugThis)
                Debug.Log("Stage 1 complete");

            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;

            // A pattern cut off mid-run when the stage changed is stopped here, and the flag is
            // reset so the next phase's loop starts its own pattern.
            StopCoroutine(pattern01);
            runningAPattern = false;

            //PHASE 2
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle("Heavens Fire", "Fury of Burning Flames", "Spell Card", 2f);

            spellCardComplete = false;
            spellCardStartTime = Time.time;
            // Unlike the other phases, this loop exits either when the stage moves past 1 or when
            // the spell card pattern finishes; pattern01Spell is not stopped before it is
            // reassigned.
            while (currentBossStage == 1 && !spellCardComplete)
            {
                if (!runningAPattern)
                {
                    pattern01Spell = Pattern01_SpellCard();
                    StartCoroutine(pattern01Spell);
                    runningAPattern = true;
                }
                
                yield return null;
            }

            //Check if spell card was completed in time to give spell card bonus
            if(debugThis)
                Debug.Log("Checking if spell card completed in time");
            // When the stage changed before the pattern finished, the elapsed time scaled to
            // integer points is added, for example 12.345 seconds gives 12345; when the pattern
            // finished first, StageComplete is called instead.
            if (!spellCardComplete)
            {
                Debug.Log("Spell card completed in time. Giving points: " + (int)((Time.time - spellCardStartTime) * 1000f));
                WitchThiefBehaviour.spellCardScore += (int)((Time.time - spellCardStartTime) * 1000f);
            }
            else
                StageComplete();

            // Cleared so a later phase-two run does not see a stale completion.
            spellCardComplete = false;

            invincible = true;
            yield return new WaitForSeconds(3f);
            invincible = false;

            // Null-guarded because pattern01Spell is only created inside the phase-two loop, not
            // in BeginBossFight.
            if (pattern01Spell != null)
                StopCoroutine(pattern01Spell);
            runningAPattern = false;

            //PHASE 3
            //Spell 02
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle("Gorgons Gaze", "Perception of the Mortal Coil", "Spell", 2f);
            while (currentBossStage == 2)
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

            invincible = true;
            // A shorter two-second invincible gap than the three-second ones before it.
            yield return new WaitForSeconds(2f);
            invincible = false;

            StopCoroutine(pattern02);
            runningAPattern = false;

            //PHASE 4
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle("Purple Blizzard", "Shower of Falling Stars", "Spell", 2f);
            while (currentBossStage == 3)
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

            // No invincible window follows phase four; after this the coroutine just logs and
            // ends, so any later stage gets no pattern.
            StopCoroutine(pattern03);
            runningAPattern = false;


            //DONE WITH LOOP
            Debug.Log("Boss has completed its battle loop and thus has nothing to do.");

            yield return null;
        }

        //PATTERNS
        IEnumerator Pattern01()
        {
            if(debugThis)
                Debug.Log("Boss: Starting Pattern 01");

            // Set here as well as in the loop, so the flag is true even if the pattern is started
            // some other way.
            runningAPattern = true;
            facePlayer = true;

            // Each yield return StartCoroutine blocks this pattern until the bom order's coroutine
            // finishes, while the spawn orders launched without yield run alongside.
            yield return StartCoroutine(bom.Order_Wait(0.5f));

            StartCoroutine(bom.Order_SpawnEmitter(shotgun, Vector3.up));
            facePlayer = true;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            // Pattern01 and the spell card use the Flat move order, while Pattern02 and Pattern03
            // use Order_MoveToPosition.
            yield return StartCoroutine(bom.Order_MoveToPositionFlat(RandomFightingSpacePosition(), generalMoveSpeed));

            StartCoroutine(bom.Order_SpawnEmitter(shotgun, Vector3.up));
            // Two emitters are ordered in the same frame, so they fire together during the
            // following four-second wait.
            StartCoroutine(bom.Order_SpawnEmitter(fastRotatingCircle, Vector3.up));
            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(4f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPositionFlat(RandomFightingSpacePosition(), generalMoveSpeed));

            StartCoroutine(bom.Order_SpawnEmitter(crissCrossCircle, Vector3.up));
            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPositionFlat(RandomFightingSpacePosition(), generalMoveSpeed));

            StartCoroutine(bom.Order_SpawnEmitter(shotgun, Vector3.up));
            facePlayer = true;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPositionFlat(RandomFightingSpacePosition(), generalMoveSpeed));

            //SLOW FAST CIRCLE
            StartCoroutine(bom.Order_SpawnEmitter(slowFastCircle, Vector3.up));
            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(3f));

            //move to prepare for next pattern
            yield return StartCoroutine(bom.Order_MoveToPositionFlat(RandomFightingSpacePosition(), generalMoveSpeed));

            if (debugThis)
                Debug.Log("Boss: Pattern 01 complete.");
            // Clearing the flag lets BossBattle start a new Pattern01 on its next frame, so the
            // pattern loops for as long as the stage stays at 0.
            runningAPattern = false;

            yield return null;
        }

        IEnumerator Pattern02()
        {
            if (debugThis)
                Debug.Log("Boss: Starting Pattern 02");

            runningAPattern = true;
            facePlayer = true;

            yield return StartCoroutine(bom.Order_Wait(0.5f));

            facePlayer = false;
            // The tracking laser is spawned between two turn orders; the spawn is not awaited, so
            // the second turn begins in the same frame the spawn is ordered.
            yield return StartCoroutine(bom.Order_RotateOverTime(-45f, 4f));
            // Unlike the other spawns, this one passes the boss's own transform along with the
            // offset.
            StartCoroutine(bom.Order_SpawnParentedEmitter(slowTrackingLaser, transform, Vector3.up));
            yield return StartCoroutine(bom.Order_RotateOverTime(90f, 1.8f));

            //SLOW FAST CIRCLE
            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));
            StartCoroutine(bom.Order_SpawnEmitter(slowFastCircle, Vector3.up));
            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            //LASER SHOTGUN
            StartCoroutine(bom.Order_SpawnEmitter(laserShotgun, Vector3.up));
            facePlayer = true;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            StartCoroutine(bom.Order_SpawnEmitter(laserShotgun, Vector3.up));
            facePlayer = true;
            yield return StartCoroutine(bom.Order_Wait(3f));

            //move to prepare for next part
            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            StartCoroutine(bom.Order_SpawnEmitter(shotgun, Vector3.up));
            // facePlayer is switched between the two spawn orders, so both start within one frame
            // with facePlayer already true.
            facePlayer = true;
            StartCoroutine(bom.Order_SpawnEmitter(fastRotatingCircle, Vector3.up));
            yield return StartCoroutine(bom.Order_Wait(3f));

            //move to prepare for next part
            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            //TRACKING LASER again
            facePlayer = false;
            yield return StartCoroutine(bom.Order_RotateOverTime(-45f, 4f));
            StartCoroutine(bom.Order_SpawnParentedEmitter(slowTrackingLaser, transform, Vector3.up));
            yield return StartCoroutine(bom.Order_RotateOverTime(90f, 1.8f));

            //CRISS CROSS CIRCLE
            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            StartCoroutine(bom.Order_SpawnEmitter(crissCrossCircle, Vector3.up));
            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            //LASER SHOTGUN
            StartCoroutine(bom.Order_SpawnEmitter(laserShotgun, Vector3.up));
            facePlayer = true;
            yield return StartCoroutine(bom.Order_Wait(3f));

            //move to prepare for next pattern
            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            if (debugThis)
                Debug.Log("Boss: Pattern 02 complete.");
            runningAPattern = false;

            yield return null;
        }

        IEnumerator Pattern03()
        {
            if (debugThis)
                Debug.Log("Boss: Starting Pattern 03");

            runningAPattern = true;
            facePlayer = true;

            yield return StartCoroutine(bom.Order_Wait(0.5f));

            //angle shifter
            StartCoroutine(bom.Order_SpawnEmitter(angleShiftingBlizzard, Vector3.up));
            facePlayer = true;
            // The longest hold in the patterns, five seconds, follows the blizzard spawn.
            yield return StartCoroutine(bom.Order_Wait(5f));

            //CRISS CROSS CIRCLE
            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));
            StartCoroutine(bom.Order_SpawnEmitter(crissCrossCircle, Vector3.up));
            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            //SHOTGUN
            StartCoroutine(bom.Order_SpawnEmitter(shotgun, Vector3.up));
            facePlayer = true;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            //SHOTGUN with FAST CIRCLE
            StartCoroutine(bom.Order_SpawnEmitter(shotgun, Vector3.up));
            facePlayer = true;
            StartCoroutine(bom.Order_SpawnEmitter(fastRotatingCircle, Vector3.up));
            yield return StartCoroutine(bom.Order_Wait(3f));

            //MOVE and fire both circles
            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));
            facePlayer = false;
            // slowFastCircle and crissCrossCircle are launched in the same frame after the move
            // completes.
            StartCoroutine(bom.Order_SpawnEmitter(slowFastCircle, Vector3.up));
            StartCoroutine(bom.Order_SpawnEmitter(crissCrossCircle, Vector3.up));
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            //TRACKING LASER
            facePlayer = false;
            yield return StartCoroutine(bom.Order_RotateOverTime(-45f, 4f));
            StartCoroutine(bom.Order_SpawnParentedEmitter(slowTrackingLaser, transform, Vector3.up));
            yield return StartCoroutine(bom.Order_RotateOverTime(90f, 1.8f));

            //move to prepare for next pattern
            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));

            if (debugThis)
                Debug.Log("Boss: Pattern 03 complete.");
            // Released only after the final move, so a stage change during that move leaves
            // BossBattle to stop the coroutine itself.
            runningAPattern = false;

            yield return null;
        }

        /// <summary>
        /// A shortened copy of Pattern01 without the crissCross and second shotgun steps; it runs
        /// once per phase two, because finishing sets spellCardComplete and ends that phase's loop.
        /// </summary>
        IEnumerator Pattern01_SpellCard()
        {
            if (debugThis)
                Debug.Log("Boss: Starting Pattern 01 Spell Card");

            runningAPattern = true;
            facePlayer = true;

            yield return StartCoroutine(bom.Order_Wait(0.5f));

            StartCoroutine(bom.Order_SpawnEmitter(shotgun, Vector3.up));
            facePlayer = true;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPositionFlat(RandomFightingSpacePosition(), generalMoveSpeed));

            StartCoroutine(bom.Order_SpawnEmitter(shotgun, Vector3.up));
            StartCoroutine(bom.Order_SpawnEmitter(fastRotatingCircle, Vector3.up));
            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(4f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPositionFlat(RandomFightingSpacePosition(), generalMoveSpeed));

            //SLOW FAST CIRCLE
            StartCoroutine(bom.Order_SpawnEmitter(slowFastCircle, Vector3.up));
            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(3f));

            //move to prepare for next pattern
            yield return StartCoroutine(bom.Order_MoveToPositionFlat(RandomFightingSpacePosition(), generalMoveSpeed));

            if (debugThis)
                Debug.Log("Boss: Pattern 01 Spell Card complete.");
            runningAPattern = false;

            // Set after runningAPattern is cleared; both take effect in the same frame, before
            // BossBattle checks its loop condition again.
            spellCardComplete = true;

            yield return null;
        }


        IEnumerator DebugPattern01()
        {
            if (debugThis)
                Debug.Log("Boss: Starting DEBUG PATTERN");

            facePlayer = false;
            // Spawns the tracking laser with no turn orders, so it is exercised while the boss
            // holds still.
            StartCoroutine(bom.Order_SpawnParentedEmitter(slowTrackingLaser, transform, Vector3.up));
            yield return StartCoroutine(bom.Order_Wait(4.5f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(2f));

            if (debugThis)
                Debug.Log("Boss: Completed DEBUG Pattern");

            yield return null;
        }

        //HELPER FUNCTIONS
        Vector3 RandomFightingSpacePosition()
        {
            // insideUnitSphere returns a point at most 1 from the origin, so with ArenaRadius 100
            // the offset is at most 100 units in any direction, including vertically, before
            // Flatten runs.
            Vector3 pos = startingPosition + (Random.insideUnitSphere * ArenaRadius);
            pos = Flatten(pos);

            return pos;
        }
    }

}
