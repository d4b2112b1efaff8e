/*
 * Runs a multi-stage boss fight on top of Entity. Start links the animator to its IK controller,
 * hides the target and loads stage 0's HP. BeginBossFight registers the boss as
 * WitchThiefBehaviour.currentBoss, shows its title and health pips and enables its target, and
 * DealDamage passes damage on only while that fight is active. When Die runs, a boss with stages
 * left advances through StageComplete, which clears emitters and reloads HP from bossStageHP,
 * while a boss on its last stage runs DeathSequence. Update turns the boss toward the player while
 * facePlayer is set, and LateUpdate derives a local velocity from the position change since the
 * previous frame. SpellCard starts a countdown on the game UI that reports through
 * SpellCardFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Base for a boss. Inherits directly off entity, as it only has one life that must be whittled away over 
    /// </summary>
    public class Boss : Entity
    {
        #region BOSS VARIABLES
        /// <summary>
        /// Prefixed with "NAMES/" before it goes to DisplayTitle, the same prefix that
        /// DeathSequence looks up in the localization table for entityName.
        /// </summary>
        [Header("Base Boss Variables.")]
        [Tooltip("The subtitle for the bosses name.")]
        public string bossSubtitle;

        /// <summary>
        /// Die treats currentBossStage &gt;= bossStages - 1 as the final stage, so with the default
        /// of 1 the first Die call goes straight to DeathSequence; the value is also the total
        /// number of health pips.
        /// </summary>
        [Tooltip("How many unique stages the boss has.")]
        public int bossStages = 1;
        [Tooltip("Will cause the boss to use the debug pattern instead of their normal patterns.")]
        public bool debugPattern;
        [Tooltip("Will cause the boss to start fighting immediately.")]
        public bool startImmediately;

        /// <summary>
        /// Indexed by currentBossStage and so needs at least bossStages entries; Start reads it
        /// only when bossStages &gt; 1, and StageComplete reads it after each increment.
        /// </summary>
        [Tooltip("How much HP each stage has")]
        public int[] bossStageHP;
        /// <summary>
        /// Zero-based; the pips show bossStages - currentBossStage remaining, so with 3 stages,
        /// stage 1 shows 2 pips.
        /// </summary>
        public int currentBossStage;

        /// <summary>
        /// Instantiated by EndBossFight and spawned through bom by StageComplete, so bullets are
        /// swept both between stages and when the fight ends.
        /// </summary>
        [Tooltip("The object spawned that will clear the field of bullets.")]
        public GameObject bulletSweeper;

        /// <summary>
        /// ClearEmitters destroys every object in this list and then empties it, so anything added
        /// here is removed at each stage change and during death.
        /// </summary>
        [Tooltip("The list of emitters created by this boss, to be cleared inbetween stages")]
        public List<GameObject> emitterList;

        /// <summary>
        /// Stays inactive from Start until BeginBossFight and is switched off again by
        /// EndBossFight.
        /// </summary>
        [Tooltip("The target attached to this boss.")]
        public TargetableObject myTarget;

        [Header("Death Variables")]
        [Tooltip("The effect played on death")]
        public GameObject onDeathFX;

        [Tooltip("The trap to trigger the end of the boss sequence.")]
        public Trap onDeathTrap;

        /// <summary>
        /// If this is null, DeathSequence uses the boss's own transform, so the death move targets
        /// the position it already holds.
        /// </summary>
        [Tooltip("The position the boss will move too when dead. Leve blank to not move on death.")]
        public Transform deathPosition;

        [Tooltip("On death, how long to wait before being cleaned up.")]
        public float onDeathWaitTime = 2;

        /// <summary>
        /// Passed to Animator.SetTrigger, so it must match a trigger parameter on bossAnim.
        /// </summary>
        [Tooltip("The name of the animation state to blend into on death.")]
        public string onDeathAnim = "Die";

        [Header("Animation Variables")]
        [Tooltip("The animator of the boss character")]
        public Animator bossAnim;
        /// <summary>
        /// Found on bossAnim's object in Start; AnimUpdate rewrites its head IK settings every
        /// frame.
        /// </summary>
        private AnimatorIKController IKController;

        [Tooltip("Will allow the entity to use head IK to always be looking at the target(Player) Only works with humanoid rigs")]
        public bool useHeadIK;

        /// <summary>
        /// Passed to PlayGruntSFX on every hit accepted by DealDamage.
        /// </summary>
        public bool useMaleSounds;

        //Magic Movement Animation Variables
        protected Vector3 animVel;
        protected Vector3 animVelTarget;
        /// <summary>
        /// Recomputed in each AnimUpdate as a local-space direction of length 2, or zero when the
        /// boss didn't move.
        /// </summary>
        protected Vector3 currentVel;
        /// <summary>
        /// Written after AnimUpdate in LateUpdate, so during AnimUpdate it still holds the previous
        /// frame's position.
        /// </summary>
        [HideInInspector]
        public Vector3 lastFramePos;

        //Controls how fast the boss will face the player.
        [Tooltip("The speed that it will turn to look at the player.")]
        public float facingSpeed = 5;

        /// <summary>
        /// Read every frame by Update; subclass patterns switch it on and off.
        /// </summary>
        protected bool facePlayer; //Will orient the boss to face the player
        protected Vector3 playerDirection;
        protected Vector3 startingPosition;

        /// <summary>
        /// Gates DealDamage; it is true only between BeginBossFight and EndBossFight.
        /// </summary>
        private bool bossActive;
        /// <summary>
        /// Condition of the SpellCardTimer loop; clearing it ends a running card early, and the
        /// card counts as passed if time remained.
        /// </summary>
        protected bool spellCardActive;

        private bool cancelOrders;

        //Stores scripted sequences to begin and end.
        protected List<Coroutine> orderList;

        protected GameObject orderManager;
        /// <summary>
        /// Supplies the order coroutines (spawn emitter, move, wait) that StageComplete,
        /// DeathSequence and subclasses start on this boss.
        /// </summary>
        public BossOrderManager bom;
                
        //I2 Script Parents for Spell/Pattern Text
        protected string I2SaP = "SPELLSandPATTERNS/";
        #endregion


        protected override void Start()
        {
            base.Start();
            //Setup the animation

            if (bossAnim == null)
            {
                Debug.LogError("No animator attached to this boss.");
            }
            // The IK controller must sit on the same object as bossAnim, and its targetAnimator is
            // pointed back at bossAnim.
            IKController = bossAnim.GetComponent<AnimatorIKController>();
            IKController.targetAnimator = bossAnim;
            startingPosition = pos;
            myTarget.gameObject.SetActive(false);

            currentBossStage = 0;
            // With a single stage, HP keeps the value Entity set up; with more stages, HP is
            // replaced by bossStageHP[0], and unlike in StageComplete maxHP is left as it was.
            if (bossStages > 1)
            {
                HP = bossStageHP[currentBossStage];
            }

            if (startImmediately)
            {
                BeginBossFight();
            }
        }

        protected virtual void Update()
        {

            //This will cause the boss to face the player at all times
            if (facePlayer)
            {
                // fwd is eased toward the flattened player direction by facingSpeed times the
                // scaled delta time each frame; with facingSpeed 5, 60 fps and a scalar of 1, it
                // covers about 8% of the remaining turn per frame.
                playerDirection = Flatten(WitchThiefBehaviour.thePlayer.pos - pos);
                fwd = Vector3.Lerp(fwd, playerDirection, (Time.deltaTime * WitchThiefBehaviour.gameTimeScalar) * facingSpeed);
            }
        }

        private void LateUpdate()
        {
            // AnimUpdate runs before lastFramePos is overwritten, so it can measure this frame's
            // movement.
            AnimUpdate();
            lastFramePos = pos;
        }

        protected virtual void AnimUpdate()
        {
            // Example: moving 0.1 units in a 1/60 s frame gives 6 units/s, which is then rescaled
            // to length 2, so only the direction survives before it is converted into the boss's
            // local space.
            currentVel = (pos - lastFramePos) / Time.deltaTime;
            currentVel = currentVel.normalized * 2;
            currentVel = (transform.InverseTransformDirection(currentVel));

            //Simple head IK
            if (useHeadIK)
            {
                IKController.useHeadIK = useHeadIK;
                // The head looks 2 units above the player's position.
                IKController.lookAtPosition = WitchThiefBehaviour.thePlayer.pos + (Vector3.up * 2);
            }
            else
            {
                IKController.useHeadIK = false;
            }
        }

        /// <summary>
        /// Will begin the whole boss fight, 
        /// </summary>
        public virtual void BeginBossFight()
        {
            //Assign to current enemy.
            WitchThiefBehaviour.currentBoss = this;

            //Basic boss setup.
            bossActive = true;

            //Announce boss name
            WitchThiefBehaviour.guiManager.gameUI.DisplayTitle("NAMES/" + entityName, "NAMES/" + bossSubtitle, string.Empty, 0.25f);
            // At the start of a fresh 3-stage fight this shows 3 full pips.
            WitchThiefBehaviour.guiManager.gameUI.BossHealthPipRefresh(bossStages, bossStages - currentBossStage);



            myTarget.gameObject.SetActive(true);
        }

        /// <summary>
        /// Will end the boss fight
        /// </summary>
        public virtual void EndBossFight()
        {
            //Set some invincibility for the player so they don't get immediately hit on bossFight exit.
            WitchThiefBehaviour.thePlayer.SetInvincible(5);

            //Set bossActive to false
            bossActive = false;

            myTarget.gameObject.SetActive(false);

            //Spawn a bullet sweeper
            Instantiate(bulletSweeper, pos + Vector3.up, rot);
            // Zero pips are left once the fight is over.
            WitchThiefBehaviour.guiManager.gameUI.BossHealthPipRefresh(bossStages, 0);
            useHeadIK = false;
            facePlayer = false;
            col.enabled = false;
            WitchThiefBehaviour.currentBoss = null;
        }

        /// <summary>
        /// Runs whenever Die fires with stages remaining: flash, shake, 2 seconds of player
        /// invincibility, patterns stopped, emitters cleared, then the next stage's HP is loaded
        /// and a bullet sweeper is spawned.
        /// </summary>
        protected void StageComplete()
        {
            WitchThiefBehaviour.guiManager.gameUI.FlashScreenStart(0.25f);
            WitchThiefBehaviour.camRig.CamShake(3f, 0.01f, 0.25f);
            WitchThiefBehaviour.thePlayer.SetInvincible(2);
            spellCardActive = false;

            // Virtual hook; the base version only logs, and subclasses stop their own pattern
            // coroutines here.
            StopPatterns();
            ClearEmitters();
            SpawnObjects();
            WitchThiefBehaviour.audioController.PlaySFX(WitchThiefBehaviour.audioController.sfx_BossStageBeat, 0.25f);
            // When Die is the caller, the incremented stage is at most bossStages - 1, so the
            // guard below holds there; e.g. 3 stages, 0 becomes 1 and loads bossStageHP[1].
            currentBossStage++;
            if (currentBossStage < bossStages)
            {
                HP = bossStageHP[currentBossStage];
                // maxHP follows the new stage so the HP bar scales to that stage.
                maxHP = HP;
            }

            StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
            WitchThiefBehaviour.guiManager.gameUI.BossHealthPipRefresh(bossStages, bossStages - currentBossStage);
        }

        public override void DealDamage(int damageDealt)
        {
            // Damage taken before BeginBossFight or after EndBossFight is ignored, and so are the
            // flash and the grunt.
            if (bossActive)
            {
                base.DealDamage(damageDealt);
                //Flash the bossHP
                WitchThiefBehaviour.guiManager.gameUI.FlashBossHP();
                //Play grunt sounds
                WitchThiefBehaviour.audioController.PlayGruntSFX(useMaleSounds);
            }
        }

        protected override void Die()
        {
            // With 3 stages, Die at stages 0 and 1 advances the stage and Die at stage 2 starts
            // the death sequence.
            if (currentBossStage >= (bossStages-1))
            {
                if (debugThis)
                {
                    Debug.Log("All Boss Stages complete. Time to die.");
                }
                // The spell card timer runs on the game UI rather than here, so StopAllCoroutines
                // below wouldn't end it; clearing this flag ends its loop.
                spellCardActive = false;
                StopAllCoroutines();
                StartCoroutine(DeathSequence());
            }
            else
            {
                if (debugThis)
                {
                    Debug.Log("Iterating up a boss stage");
                }
                StageComplete();
            }
            
        }

        /// <summary>
        /// The screen flashes and waits (1.3 s, then 1.35 s, measured in Unity time and not
        /// gameTimeScalar) before the announcement, the move to deathPosition, the death animation,
        /// the trap and the stats.
        /// </summary>
        IEnumerator DeathSequence()
        {
            if (deathPosition == null)
            {
                deathPosition = transform;
            }
            //Clear emitters to get rid of bullets
            ClearEmitters();
            //Particle FX
            Instantiate(onDeathFX, transform.position + Vector3.up, transform.rotation, transform);

            //And the gui flash, make camera shake.
                WitchThiefBehaviour.camRig.CamShake(4f, 0.01f, 0.35f);

            WitchThiefBehaviour.guiManager.gameUI.FlashScreenStart(0.2f);
            yield return new WaitForSeconds(1.3f);

            WitchThiefBehaviour.guiManager.gameUI.FlashScreenStart(0.3f);
            yield return new WaitForSeconds(1.35f);
            WitchThiefBehaviour.guiManager.gameUI.FlashScreenStart(0.6f);
            Debug.Log("Announce boss death");
            WitchThiefBehaviour.guiManager.gameUI.DisplayAnnouncement(I2.Loc.ScriptLocalization.Get("NAMES/" + entityName), I2.Loc.ScriptLocalization.Get("GAMEPLAY/GAME_DEFEATED"), 1f);
            // The death animation only starts once the move at speed 20 has finished.
            yield return StartCoroutine(bom.Order_MoveToPositionFlat(deathPosition.position, 20f));

            // A second clear removes any emitters added since the first one.
            ClearEmitters();

            bossAnim.SetTrigger(onDeathAnim);
            yield return new WaitForSeconds(onDeathWaitTime);

            if (debugThis)
            {
                Debug.Log(this.name + " is dead!");
            }

            //Additionally, query and call the trap if it exists
            if (onDeathTrap == null)
            {
                Debug.LogError("No  trap assigned to the death of this boss! It won't ever end!");
            }
            // The trap's activation ends the boss sequence.
            onDeathTrap.Activate();

            //As this is our last death this scene increment the game session score
            WitchThiefBehaviour.enemyScore += destroyScore;

            SpawnObjects();
            // Every boss death raises the total, and the per-zone counter is chosen by the loaded
            // stage name; any other stage name adds only to the total.
            SaveSystem.saveFile.stat_DeathsBossesTotal++;

            //Log the kill for the zones
            if (WitchThiefBehaviour.currentStageLoadName == "Stage01-Forest")
            {
                SaveSystem.saveFile.stat_ForestDeathsEnemies++;
            }
            else if (WitchThiefBehaviour.currentStageLoadName == "Stage02-CastleGrounds")
            {
                SaveSystem.saveFile.stat_CastleDeathsEnemies++;
            }
            else if (WitchThiefBehaviour.currentStageLoadName == "Stage03-Cathedral")
            {
                SaveSystem.saveFile.stat_CathedralDeathsEnemies++;
            }
            else if (WitchThiefBehaviour.currentStageLoadName == "Stage04-Library")
            {
                SaveSystem.saveFile.stat_LibraryDeathsEnemies++;
            }
            else if (WitchThiefBehaviour.currentStageLoadName == "Stage05-ThroneRoom")
            {
                SaveSystem.saveFile.stat_ThroneDeathsEnemies++;
            }
            // Only the animator's object, the visible body, is hidden; this component's object
            // stays active.
            bossAnim.gameObject.SetActive(false);
            yield return null;
        } //END DEATH SEQUENCE


        protected virtual void StopPatterns()
        {
            if (debugThis)
            {
                Debug.Log("BOSS: Stopping all Patterns");
            }
        }

        /// <summary>
        /// Cleans up the bosses emitters. This is called after each pattern to ensure that the emitters are all destroyed.
        /// </summary>
        public void ClearEmitters()
        {
            //Clear list of emitters for cleanliness
            if (debugThis)
            {
                Debug.Log("BOSS: Clearing Emitters");
            }
            // Destroys each listed object; the list is then emptied so the next call doesn't touch
            // them again.
            foreach (GameObject go in emitterList)
            {
                Destroy(go.gameObject);
            }
            emitterList.Clear();
        }



        /// <summary>
        /// This is called externally from an order to reset the bosses orders.
        /// </summary>
        /// <returns></returns>
        IEnumerator EndOrders()
        {
            // cancelOrders stays true for exactly one frame before it is reset.
            cancelOrders = true;
            yield return null;
            cancelOrders = false;
            yield return null;
        }

        public void SpellCard(float startTime)
        {
            spellCardActive = true;
            WitchThiefBehaviour.spellCardTotal++;

            WitchThiefBehaviour.guiManager.gameUI.FadeStageTimer(1);
            // Started on the game UI, so StopAllCoroutines on this boss leaves the timer running.
            WitchThiefBehaviour.guiManager.gameUI.StartCoroutine(SpellCardTimer(startTime));
        }

        public void SpellCardFinished(bool passed, float timeRemaining)
        {
            // A pass adds 500 points per whole second left, truncated first; 12.7 s left gives 12
            // * 500 = 6000.
            if (passed)
            {
                if (debugThis)
                {
                    Debug.Log("Spell card successfully passed! Yay!");
                }
                //Calculate bonus points based on remaining time.
                WitchThiefBehaviour.spellCardScore += (int)timeRemaining * 500;
                WitchThiefBehaviour.spellCardsCollected++;
                WitchThiefBehaviour.guiManager.gameUI.DisplaySpellOutcome(true);
            }
            else
            {
                if (debugThis)
                {
                    Debug.Log("Spell card failed! noooo!");
                }
                WitchThiefBehaviour.guiManager.gameUI.DisplaySpellOutcome(false);
            }
        }

        IEnumerator SpellCardTimer(float startTime)
        {
            // t counts down in game-scaled time while the card is active.
            float t = startTime;
            string outputTime;
            outputTime = t.ToString();
            while (t > 0f && spellCardActive)
            {

                t -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
            // Clamping to zero makes a timed-out card report exactly 0 remaining.
            if (t <= 0f)
                {
                    t = 0f;
                }
                // Formats minutes and seconds; t = 75.4 shows "1:15".
                outputTime = string.Format("{0}:{1:00}", (int)t / 60, (int)t % 60);

                WitchThiefBehaviour.guiManager.gameUI.stageTimerText.text = outputTime;

                // During the last 11 seconds the timer flashes once each time t crosses a whole
                // second, using t + Time.deltaTime as an approximation of last frame's value; e.g.
                // 10.02 falling to 9.987 flashes.
                if (t <= 11f && t % 1f > (t + Time.deltaTime) % 1f)
                {
                    WitchThiefBehaviour.guiManager.gameUI.FlashStageTimer();
                }
                yield return null;
            }
            
            // Time left means spellCardActive was cleared early, by StageComplete or Die, which
            // counts as a pass.
            if (t > 0f)
            {
                SpellCardFinished(true, t);
            }
            else
            {
                SpellCardFinished(false, t);
            }
            spellCardActive = false;
            WitchThiefBehaviour.guiManager.gameUI.FadeStageTimer(0f);
            yield return null;
        }
    }
}
