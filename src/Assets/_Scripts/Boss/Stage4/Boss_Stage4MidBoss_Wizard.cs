/*
 * Runs a four-stage mid-boss fight as a chain of coroutines. Enabling the object runs PreFight,
 * which places the boss, waits half a second through the bom order runner and then activates
 * PreFightTrap. BeginBossFight builds fresh iterators and starts BossBattle, which watches
 * currentBossStage and, for stage n, restarts the matching PatternNN whenever the shared
 * runningAPattern flag drops to false. Each pattern moves the boss between stagePositions and
 * spawns emitter prefabs through bom: it waits on moves and waits with yield return, while the
 * spawns run alongside. EndBossFight, StopPatterns and Die stop the stored iterators and clear
 * bom's orders, so those fields must hold the instances that are running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
	/// <summary>
	/// Wizard Boss
	/// </summary>
	public class Boss_Stage4MidBoss_Wizard : Boss {

		// -------------------------------------------------------
		// Public

		// Movement Settings
		[Tooltip("The base move speed of the boss.")]
		public float generalMoveSpeed = 25f;

		// Boss Traps
		[Space(5)][Header("BOSS STAGE 4 MID - WIZARD")]

		[Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
		public Trap PreFightTrap;

		// Emitters
		[Header("Boss Attacks")]

		public GameObject attack1;

		/// <summary>
		/// Emitter prefabs handed to bom's spawn orders. A pattern either parents an emitter to a
		/// stage point or to the boss's own transform, so it follows the boss, or spawns it with no
		/// parent argument.
		/// </summary>
		public GameObject aBulletWheel;
		public GameObject aTrackingLaser;
		public GameObject aCircleTargetedSingle;
		public GameObject aDumbfireMachineGun;
		public GameObject aGappedCircle;
		public GameObject aSpiralShot;
		public GameObject aTargetBurst;
		public GameObject aSpinCircles;
		public GameObject aVerticalStagger;
		public GameObject aLaserTargetedSingle;
		public GameObject aSimpleCircleSingle;
		public GameObject aBulletStagger;

		// Points
		[Header("Boss Positions")]

		public Transform [] preFightPositions;
		/// <summary>
		/// The patterns index this array from 0 up to 11, so it needs at least twelve entries.
		/// Pattern01 and Pattern04 use 0 to 9, and Pattern03 also uses 10 and 11.
		/// </summary>
		public Transform [] stagePositions;

		// Private 
		bool runningAPattern = false;

		/// <summary>
		/// Remaining HP as a fraction of maxHP. It is 1.0 at Start and, for example, 0.5 once HP
		/// falls to half of maxHP. Update refreshes it every frame.
		/// </summary>
		float hpPercentage = 0f;
		float spellCardStartTime = 0f;

		/// <summary>
		/// Loop counter shared by every pattern. Each pattern sets it right before a loop, so a new
		/// loop never inherits a count left over by an earlier one.
		/// </summary>
		int repeatCount;

		// Coroutines
		IEnumerator mainBossLoop;
		/// <summary>
		/// These hold the current instances so that StopCoroutine can stop them. StopCoroutine with
		/// an IEnumerator only stops that exact object, which is why BossBattle writes each new
		/// instance back into its field before starting it.
		/// </summary>
		IEnumerator pattern01;
		IEnumerator pattern02;
		IEnumerator pattern03;
		IEnumerator pattern04;

		// -------------------------------------------------------
		// Init

		protected override void Start () {

			// The base Start must run first. maxHP is copied from HP only after it, so the
			// starting HP counts as full health and hpPercentage begins at exactly 1.
			base.Start();

			// Make sure the base HP is the max
			maxHP = HP;
			
			// Set the hp percentage
			hpPercentage = (float)HP / (float)maxHP;

			// Only the first pre-fight point is used, here and in PreFight. Unity runs OnEnable
			// before the first Start, so PreFight has usually already placed the boss here.
			transform.position = preFightPositions[0].position;
		}
		protected override void Update () {
			
			// Update from base class
			base.Update();

			// Update the hp percentage
			hpPercentage = (float)HP / (float)maxHP;
		}
		// -------------------------------------------------------
		// Active

		void OnEnable(){

			// Fires on every enable, not only the first, so re-enabling the boss replays the
			// entrance and activates the trap again.
			if(debugThis){ Debug.Log("On enabled, this boss will enter the stage and trigger a trap"); }
			StartCoroutine(PreFight());
		}
		protected override void AnimUpdate () {

			base.AnimUpdate();

			// Smooths the animator velocity toward the current velocity. The blend factor is
			// deltaTime * 1.5; at 60 fps that is about 0.025, so each frame closes roughly 2.5% of
			// the remaining gap.
			animVelTarget = currentVel;
			animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime*1.5f);

			// The animator reads forward motion from z and sideways motion from x of the smoothed
			// velocity.
			bossAnim.SetFloat("ForwardVel", animVel.z);
			bossAnim.SetFloat("SideVel", animVel.x);
		}
		// -------------------------------------------------------
		// Overrides

		public override void BeginBossFight(){
			// Fresh iterators are created on each fight start. An IEnumerator that has already run
			// to the end cannot be restarted, so old instances are not reused.
			base.BeginBossFight();

			// Setup the iterators
			mainBossLoop = BossBattle();
			pattern01 = Pattern01();
			pattern02 = Pattern02();
			pattern03 = Pattern03();
			pattern04 = Pattern04();

			StartCoroutine(mainBossLoop);

		}
		public override void EndBossFight(){

			// Stop all patterns
			StopCoroutine(mainBossLoop);
			// These stops act on the fields last assigned by BeginBossFight or BossBattle. This
			// method therefore relies on BeginBossFight having run first.
			StopCoroutine(pattern01);
			StopCoroutine(pattern02);
			StopCoroutine(pattern03);
			StopCoroutine(pattern04);

			// Clears bom's queued orders as well, because moves and waits started on bom keep
			// running after the coroutines that waited on them are stopped.
			bom.ClearOrders();

			// Call the base function
			base.EndBossFight();
		}
		protected override void Die(){

			// Orders are cleared before any end-of-fight handling. For example, with bossStages of
			// 4, only a death during stage 3 (Pattern04) calls EndBossFight before base.Die.
			bom.ClearOrders();

			// If this is the last boss stage, end the boss fight once the boss is dead.
			if(currentBossStage >= bossStages - 1){
				EndBossFight();
			}
			
			// Call base function
			base.Die();
		}
		/// <summary>
		/// runningAPattern is not reset here. After a stage change, BossBattle resets it itself
		/// once its 3-second pause is over.
		/// </summary>
		protected override void StopPatterns(){

			// Call base function
			base.StopPatterns();

			// Stop any active patterns
			StopCoroutine(pattern01);
			// The remaining patterns are stopped too, even though BossBattle only ever starts the
			// one for the current stage.
			StopCoroutine(pattern02);
			StopCoroutine(pattern03);
			StopCoroutine(pattern04);
			bom.ClearOrders();
		}
		// -------------------------------------------------------
		// Routines

		IEnumerator PreFight(){

			if(debugThis){ Debug.Log("BOSS: Prefight setup"); }

			// Prepare to fight.  Go to the central position and wait half a second 
			invincible = true;

			// Placed again here so the entrance starts from the pre-fight point even when the
			// object is re-enabled somewhere else.
			transform.position = preFightPositions[0].position;

			facePlayer = true;
			// The wait runs on bom, so this routine resumes only after bom's wait finishes. The
			// trap is then activated half a second after the boss appears.
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			PreFightTrap.Activate();

			if(debugThis){ Debug.Log("BOSS: Prefight Complete"); }

			yield return null;
		}
		IEnumerator BossBattle(){

			if(debugThis){ Debug.Log("Boss: Beginning fight"); }
			// runningAPattern is the handshake with the patterns. Each pattern sets it true on
			// entry and false on its last step, and the stage loops below start a new instance
			// only while it is false.
			runningAPattern = false;

			// Turn off invincibility
			invincible = true;
			// The boss is invincible for the first three seconds of the fight.
			yield return new WaitForSeconds(3);
			invincible = false;

			// Debug Loop - Allow the boss to do only the debug pattern for how ever long needed
			while(debugPattern){
				// While debugPattern stays true, the boss only repeats DebugPattern01 and never
				// reaches the staged patterns.
				yield return StartCoroutine(DebugPattern01());
				yield return null;
			}

			// Title, subtitle and type are localisation keys built by prefixing I2SaP. The two
			// floats are passed on to DisplayTitle unchanged.
			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WitchSage1_p1", I2SaP + "PATTERN_SUBTITLE_WitchSage1_p1", I2SaP + "PATTERN_TYPE_WitchSage1_p1", 2f, 0.5f);
			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerA01, 1f));

			SpellCard(45f);

			// Pattern 01
			while(currentBossStage == 0){
				// Checked once per frame. When Pattern01 finishes and clears the flag, a new
				// instance starts on the next frame, so the pattern repeats until the stage
				// changes.
				if(!runningAPattern){

					// Stop Conditions
					StopCoroutine(pattern01);
					
					// Start Conditions
					pattern01 = Pattern01();
					// The new instance is stored in pattern01 before it starts, so StopPatterns
					// and EndBossFight reach the copy that is actually running.
					StartCoroutine(pattern01);
					runningAPattern = true;
				}
				yield return null;
			}

			// Next Stage - Stop the pattern and wait to go into the next one
			if(debugThis){ Debug.Log("Stage 1 complete"); }
			// The old pattern is only stopped after this 3-second invincible pause. Until then it
			// keeps moving the boss and spawning emitters.
			invincible = true;
			yield return new WaitForSeconds(3);
			invincible = false;
			// Orders are cleared before the flag is reset, so the next stage's loop starts from an
			// empty bom order list.
			bom.ClearOrders();
			StopCoroutine(pattern01);
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WitchSage1_p2", I2SaP + "PATTERN_SUBTITLE_WitchSage1_p2", I2SaP + "PATTERN_TYPE_WitchSage1_p2", 2f, 0.5f);
			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerA02, 1f));
			SpellCard(45f);

			// Pattern 02
			while(currentBossStage == 1){
				if(!runningAPattern){

					// Stop Conditions
					StopCoroutine(pattern02);
					
					// Start Conditions
					pattern02 = Pattern02();
					StartCoroutine(pattern02);
					runningAPattern = true;
				}
				yield return null;
			}

			// Next Stage - Stop the pattern and wait to go into the next one
			if(debugThis){ Debug.Log("Stage 2 complete"); }
			invincible = true;
			yield return new WaitForSeconds(3);
			invincible = false;
			bom.ClearOrders();
			// Stops the stage 1 instance only after the 3-second invincible pause, as in the
			// previous stage.
			StopCoroutine(pattern02);
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WitchSage1_p3", I2SaP + "PATTERN_SUBTITLE_WitchSage1_p3", I2SaP + "PATTERN_TYPE_WitchSage1_p3", 2f, 0.5f);
			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerA03, 1f));
			SpellCard(45f);

			// Pattern 03
			while(currentBossStage == 2){
				if(!runningAPattern){

					// Stop Conditions
					StopCoroutine(pattern03);
					
					// Start Conditions
					pattern03 = Pattern03();
					StartCoroutine(pattern03);
					runningAPattern = true;
				}
				yield return null;
			}

			// Next Stage - Stop the pattern and wait to go into the next one
			if(debugThis){ Debug.Log("Stage 3 complete"); }
			invincible = true;
			yield return new WaitForSeconds(3);
			invincible = false;
			bom.ClearOrders();
			StopCoroutine(pattern03);
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_WitchSage1_p4", I2SaP + "PATTERN_SUBTITLE_WitchSage1_p4", I2SaP + "PATTERN_TYPE_WitchSage1_p4", 2f, 0.5f);
			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerA04, 1f));
			SpellCard(45f);

			// Pattern 04
			while(currentBossStage == 3){
				if(!runningAPattern){

					// Stop Conditions
					StopCoroutine(pattern04);
					
					// Start Conditions
					pattern04 = Pattern04();
					StartCoroutine(pattern04);
					runningAPattern = true;
				}
				yield return null;
			}

			// Next Stage - Stop the pattern and wait to go into the next one
			if(debugThis){ Debug.Log("Stage 4 complete"); }
			invincible = true;
			yield return new WaitForSeconds(3);
			invincible = false;
			// After the last stage BossBattle does nothing more, and no pattern is restarted.
			bom.ClearOrders();
			StopCoroutine(pattern04);
			runningAPattern = false;

			Debug.Log("Boss has completed its battle loop and thus has nothing to do.");

			yield return null;
		}
		// Battle entrance pattern
		IEnumerator PatternEntrance(){

			// Sets and clears the flag within the same frame and spawns nothing, so it only yields
			// one frame.
			runningAPattern = true;
			if(debugThis){ Debug.Log("Boss: Starting PatternEntrance "); }

			// Finish the pattern
			if(debugThis){ Debug.Log("Boss: Completed PatternEntrance "); }
			runningAPattern = false;
			yield return null;
		}
		IEnumerator Pattern01(){

			runningAPattern = true;
			if(debugThis){ Debug.Log("Boss: Starting Pattern01 "); }

			// Facing
			repeatCount = 1;
			facePlayer = false;

			// Turns toward stagePositions[1] before moving. facePlayer was switched off first so
			// that the facing set by this order is kept.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[1], 20f));

			// Move to start position
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
			// Spawn orders are started without yield, so both emitters run alongside the
			// 12.5-second wait. Both are parented to the centre point rather than to the boss.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletWheel, stagePositions[0], Vector3.up));
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrackingLaser, stagePositions[0], Vector3.up));
				
			// Wait for second 
			yield return bom.StartCoroutine(bom.Order_Wait(12.5f));

			// Stop the emision
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			// Two laps of points 2, 3, 4 and 5, with a targeted circle at each stop. The machine
			// gun is parented to the boss and follows it, and it is cleared at the end of each
			// lap, so each lap starts a new one.
			repeatCount = 2;
			while(repeatCount > 0){
				
				// Go To A Circle
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aDumbfireMachineGun, transform, Vector3.up));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Right
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Down
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Left
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Stop
				ClearEmitters();

				// Iterate
				repeatCount--;
				yield return null;
			}

			// Stop the emision 
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
			// The gapped circle stays at the centre point while the next loop moves the boss.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aGappedCircle, stagePositions[0], Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Six laps over points 6, 7, 8 and 9 that spawn nothing. The gapped circle keeps
				// firing throughout until it is cleared after the laps.
				repeatCount = 6;
			while(repeatCount > 0){
				
				// Go To A Circle
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 20f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 20f));

				// Iterate
				repeatCount--;
				yield return null;
			}

			// Stop the emision 
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			// Done
			bom.ClearOrders();
			ClearEmitters();
			if(debugThis){ Debug.Log("Boss: Completed Pattern01 "); }
			runningAPattern = false;
			yield return null;
		}
		IEnumerator Pattern02(){

			runningAPattern = true;
			if(debugThis){ Debug.Log("Boss: Starting Pattern02Spell "); }
			repeatCount = 0;

			// A slower move of 15 to the centre, then two emitters spawned with no parent that run
			// alongside the 6.5-second wait.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSpiralShot, Vector3.up));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aTargetBurst, Vector3.up));
		
			// Wait for second 
			yield return bom.StartCoroutine(bom.Order_Wait(6.5f));

			// Stop the emision
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));


				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
				// This target burst is parented to the boss, so it keeps firing and follows the
				// boss through the whole spin-circle loop until the next clear.
				bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetBurst, transform, Vector3.up));

			// Two laps over points 3, 4, 5 and back to 2, with a spin-circle emitter at each stop,
			// giving eight in all.
			repeatCount = 2;
			while(repeatCount > 0){
				
				// Go To A Circle
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSpinCircles, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Right
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSpinCircles, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Down
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSpinCircles, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Left
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSpinCircles, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Iterate
				repeatCount--;
				yield return null;
			}

			// Stop the emision 
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
			// The vertical stagger is fixed to the centre point, while the tracking laser follows
			// the boss.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aVerticalStagger, stagePositions[0], Vector3.up));
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrackingLaser, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.4f));

			// Three slow sweeps (speed 6) between points 3 and 4. The first move of the first
			// sweep starts at point 3 already, so it begins with a pause.
			repeatCount = 3;
			while(repeatCount > 0){
				
				// Go To A Circle
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 6f));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 6f));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Iterate
				repeatCount--;
				yield return null;
			}

			// Stop the emision 
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			// Done
			bom.ClearOrders();
			if(debugThis){ Debug.Log("Boss: Completed Pattern02SpellCard "); }
			runningAPattern = false;
			yield return null;
		}
		IEnumerator Pattern03(){

			runningAPattern = true;
			if(debugThis){ Debug.Log("Boss: Starting Pattern03 "); }
			repeatCount = 0;

			// Only the value 3 is used in the loop; the 0 set just before is overwritten.
			repeatCount = 3;
			// Each lap visits points 11, 1, 10, 2, 0 and 5 and spawns a circle and a targeted
			// laser at each. Over three laps that is 18 of each.
			while(repeatCount > 0){
				
				// Go To A Circle
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[11].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleCircleSingle, Vector3.up));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Right
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleCircleSingle, Vector3.up));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Down
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[10].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleCircleSingle, Vector3.up));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Left
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleCircleSingle, Vector3.up));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Left
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleCircleSingle, Vector3.up));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Left
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aSimpleCircleSingle, Vector3.up));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.6f));

				// Iterate
				repeatCount--;
				yield return null;
			}

			// Stop the emision 
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));


			// Six laps over points 6, 9, 8 and 7, the reverse of Pattern01's route, with
			// 0.2-second pauses. This gives 24 targeted circles in all.
			repeatCount = 6;
			while(repeatCount > 0){
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[9].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[8].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				// Iterate
				repeatCount--;
				yield return null;
			}

			// Stop the emision 
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 30f));
			// The bullet stagger is fixed to the centre point, and the tracking laser rides on the
			// boss for the loop below.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletStagger, stagePositions[0], Vector3.up));
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrackingLaser, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			// Each of the two laps waits 2.2 seconds, moves to point 3, waits again and moves to
			// point 4. That adds at least 8.8 seconds of waiting while both emitters keep firing.
			repeatCount = 2;
			while(repeatCount > 0){
				yield return bom.StartCoroutine(bom.Order_Wait(2.2f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
				yield return bom.StartCoroutine(bom.Order_Wait(2.2f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20f));

				// Iterate
				repeatCount--;
				yield return null;
			}

			// Stop the emision 
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			// Done
			bom.ClearOrders();
			if(debugThis){ Debug.Log("Boss: Completed Pattern03 "); }
			runningAPattern = false;
			yield return null;
		}
		// Stage 4 spell card - speed
		IEnumerator Pattern04(){

			runningAPattern = true;
			if(debugThis){ Debug.Log("Boss: Starting Pattern04 "); }


			// Pattern01's first route over points 2 to 5, run three times with 0.2-second pauses
			// instead of 0.6. Each lap spawns a new machine gun and clears it at the end of the
			// lap.
			repeatCount = 3;
			while(repeatCount > 0){
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aDumbfireMachineGun, transform, Vector3.up));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargetedSingle, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				// Stop
				ClearEmitters();

				// Iterate
				repeatCount--;
				yield return null;
			}

			// Stop the emision 
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 30f));
			// Both emitters fire for 4.5 seconds. The wheel stays at the centre point, and the
			// target burst is parented to the boss.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletWheel, stagePositions[0], Vector3.up));
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTargetBurst, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(4.5f));

			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aVerticalStagger, stagePositions[0], Vector3.up));
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aTrackingLaser, transform, Vector3.up));

			// Eight fast sweeps between points 3 and 4 at speed 20 with 0.2-second pauses, while
			// the vertical stagger and the laser spawned above keep running.
			repeatCount = 8;
			while(repeatCount > 0){
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20f));
				yield return bom.StartCoroutine(bom.Order_Wait(0.2f));

				// Iterate
				repeatCount--;
				yield return null;
			}

			// Stop the emision 
			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			// Done
			bom.ClearOrders();
			ClearEmitters();
			// Leaves facePlayer off, matching Pattern01's start, before the flag lets BossBattle
			// restart this pattern.
			facePlayer = false;
			if(debugThis){ Debug.Log("Boss: Completed Pattern04 "); }
			runningAPattern = false;
			yield return null;
		}

		// Any ol' pattern
		IEnumerator DebugPattern01(){

			if(debugThis){ Debug.Log("Boss: Starting DEBUG PATTERN"); }

			// FaceDirection
			facePlayer = false;

			// Turns slowly (rate 5) toward the centre point. BossBattle repeats this for as long
			// as debugPattern is set.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 5f));

			// Done
			if(debugThis){ Debug.Log("Boss: Completed DEBUG Pattern"); }
			yield return null;
		}
	}
}
