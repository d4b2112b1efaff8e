/*
 * Runs a four-stage mid-boss fight as a chain of coroutines. Enabling the object starts PreFight,
 * which places the boss, makes it invincible and fires PreFightTrap after a short wait.
 * BeginBossFight then starts BossBattle, which polls currentBossStage every frame and restarts
 * that stage's pattern whenever the shared runningAPattern flag reads false. Each pattern sets the
 * flag at its start and clears it at its end, and drives movement and bullet emitters through
 * orders on bom. EndBossFight, Die and StopPatterns stop these coroutines and clear bom's pending
 * orders so that no attack continues after they run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
	/// <summary>
	/// Boss subclass whose fight stages follow the base class's currentBossStage counter, with one
	/// pattern coroutine per stage.
	/// </summary>
	public class Boss_Stage4MidBoss : Boss
	{
		[Header("BOSS STAGE 4 MID")]
		[Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
		[Space(5f)]
		public Trap PreFightTrap;

		[Header("Boss Attacks")]
		public GameObject attack1;
		/// <summary>
		/// Emitter prefabs handed to bom's spawn orders. Most spawn at the boss, but aBulletTrail
		/// and aSpawnShield are parented to the boss transform, and the laser slashes are parented
		/// to stage positions.
		/// </summary>
		public GameObject aSummonBooks;
		public GameObject aSummonDolls;
		public GameObject aCircleShot;
		public GameObject aCircleTargeted;
		public GameObject aLaserSlashClockwise;
		public GameObject aLaserSlashAntiClock;
		public GameObject aBulletTrail;
		public GameObject aLaserTargeted;
		public GameObject aSpawnShield;

		[Tooltip("The base move speed of the boss.")]
		public float generalMoveSpeed = 25f;

		[Header("Boss Positions")]
		public Transform[] preFightPositions;
		/// <summary>
		/// Patterns read indices 0 through 7, so this array must hold at least eight transforms or
		/// a pattern throws partway through.
		/// </summary>
		public Transform[] stagePositions;

		/// <summary>
		/// Shared handshake between BossBattle and the pattern coroutines. BossBattle starts a new
		/// pattern only while this is false, and each pattern sets it back to false on its last
		/// step so that it runs again.
		/// </summary>
		private bool runningAPattern;
		/// <summary>
		/// Fraction of health left, recomputed every frame; for example, HP 750 with maxHP 1000
		/// gives 0.75.
		/// </summary>
		private float hpPercentage;
		private float spellCardStartTime;

		/// <summary>
		/// Iterator instances are kept so that StopCoroutine can stop exactly the coroutine that
		/// was started from them.
		/// </summary>
		private IEnumerator mainBossLoop;
		private IEnumerator pattern01;
		private IEnumerator pattern02;
		private IEnumerator pattern03;
		private IEnumerator pattern04;


		//--------------------------------------------------------------------
		// BUILT IN FUNCTIONS
		//--------------------------------------------------------------------
		protected override void Start()
		{
			base.Start();

			// maxHP is taken from the HP value at Start, so the health fraction begins at 1.
			maxHP = HP;
			hpPercentage = (float)HP / (float)maxHP;

			// Placed here as well as in PreFight, so the boss starts at the opening point even
			// before OnEnable's coroutine has moved it.
			transform.position = preFightPositions[0].position;
		}

		protected override void Update()
		{
			base.Update();

			// Casting both operands to float avoids integer division, which would give 0 for any
			// HP below maxHP.
			hpPercentage = (float)HP / (float)maxHP;
		}

		private void OnEnable()
		{
			if (debugThis)
				Debug.Log("On enabled, this boss will enter the stage and trigger a trap");

			// Runs each time the object is enabled, so re-enabling the boss repeats the placement
			// and the trap activation.
			StartCoroutine(PreFight());
		}

		//--------------------------------------------------------------------
		// BASE BOSS FUNCTIONS
		//--------------------------------------------------------------------
		protected override void AnimUpdate()
		{
			base.AnimUpdate();

			// Eases the animation velocity toward the current velocity. At 60 fps the factor is
			// about 1/60 × 1.5 = 0.025, so each frame closes roughly 2.5% of the gap, which keeps
			// blend-tree changes smooth.
			animVelTarget = currentVel;
			animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);
			bossAnim.SetFloat("ForwardVel", animVel.z);
			bossAnim.SetFloat("SideVel", animVel.x);
		}

		public override void BeginBossFight()
		{
			base.BeginBossFight();

			// Fresh iterators are created for every pattern, not only the main loop, so the
			// StopCoroutine calls in EndBossFight and StopPatterns always refer to real instances,
			// even for stages that have not started yet.
			mainBossLoop = BossBattle();
			pattern01 = Pattern01();
			pattern02 = Pattern02();
			pattern03 = Pattern03();
			pattern04 = Pattern04();

			StartCoroutine(mainBossLoop);
		}

		public override void EndBossFight()
		{
			// The main loop is stopped first so that it cannot restart a pattern after that
			// pattern has been stopped below.
			StopCoroutine(mainBossLoop);

			StopCoroutine(pattern01);
			StopCoroutine(pattern02);
			StopCoroutine(pattern03);
			StopCoroutine(pattern04);
			bom.ClearOrders();

			base.EndBossFight();
		}

		protected override void Die()
		{
			//Stop Attacking
			bom.ClearOrders();

			// The fight ends only when the final stage dies; for example, with bossStages 4 that
			// happens at currentBossStage 3. On earlier stages, only the orders are cleared before
			// base.Die runs.
			if (currentBossStage >= bossStages - 1)
				EndBossFight();

			base.Die();
		}

		protected override void StopPatterns()
		{
			base.StopPatterns();

			// Stops all four patterns, because only the main loop knows which stage is active, and
			// stopping an idle iterator has no visible effect.
			StopCoroutine(pattern01);
			StopCoroutine(pattern02);
			StopCoroutine(pattern03);
			StopCoroutine(pattern04);
			bom.ClearOrders();
		}

		//--------------------------------------------------------------------
		// UNIQUE FIGHT FUNCTIONS
		//--------------------------------------------------------------------
		private IEnumerator PreFight()
		{
			if (debugThis)
				Debug.Log("BOSS: Prefight setup");

			// Stays invincible through the approach. BossBattle lifts this after its own
			// three-second opening delay.
			invincible = true;

			//Clean Up
			transform.position = preFightPositions[0].position;

			facePlayer = true;

			// Yielding on bom's coroutine makes this step wait until bom's wait order has
			// finished.
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			PreFightTrap.Activate();

			if (debugThis)
				Debug.Log("BOSS: Prefight Complete");

			yield return null;
		}


		IEnumerator BossBattle()
		{
			if (debugThis)
				Debug.Log("Boss: Beginning fight");

			// Cleared so that the first stage loop starts Pattern01 immediately instead of waiting
			// on a flag left over from earlier.
			runningAPattern = false;

			invincible = true;

			// Scaled-time delay during which the boss cannot be hurt, giving the player time
			// before damage counts.
			yield return new WaitForSeconds(3f);
			invincible = false;

			// While debugPattern is set, this loop repeats the debug routine forever, and the
			// staged fight below never begins.
			while (debugPattern)
			{
				yield return StartCoroutine(DebugPattern01());

				yield return null;
			}

			//Stage 1
			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_DollMaker1_p1", I2SaP + "PATTERN_SUBTITLE_DollMaker1_p1",
					I2SaP + "PATTERN_TYPE_DollMaker1_p1", 2f, 0.5f); //Message, Sub Message, Type Message, how long to display, and how long to fade.

			// The spell shout is played with a 0.05-second delay, just after the title card
			// appears.
			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerA01));

			SpellCard(45f);
			
			//Set Bullet Emitters
			bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));

			// One game-time second passes after the sweeper is spawned, before the first pattern
			// may start.
			yield return StartCoroutine(WaitForGameTime(1f));

			// Polled once per frame. The stage counter is assumed to be advanced elsewhere,
			// because nothing in this loop changes it.
			while (currentBossStage == 0) //We should be on stage 1.
			{
				if (!runningAPattern)
				{
					// Stopping the old instance before replacing it prevents two copies of the
					// same pattern from running if the flag was cleared early.
					StopCoroutine(pattern01);
					pattern01 = Pattern01();

					StartCoroutine(pattern01);
					runningAPattern = true;
				}

				yield return null;
			}

			if (debugThis)
				Debug.Log("Stage 1 complete");

			//Stage 2
			invincible = true;

			yield return new WaitForSeconds(3f);
			invincible = false;

			// Pending orders are cleared and the finished stage's pattern is stopped before the
			// flag is reset, so the next stage's loop starts its own pattern cleanly.
			bom.ClearOrders();
			StopCoroutine(pattern01);
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_DollMaker1_p2", I2SaP + "PATTERN_SUBTITLE_DollMaker1_p2",
					I2SaP + "PATTERN_TYPE_DollMaker1_p2", 2f, 0.5f); //Message, Sub Message, Type Message, how long to display, and how long to fade.

			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerA02));

			SpellCard(45f);

			//Set Bullet Emitters
			bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));

			yield return StartCoroutine(WaitForGameTime(1f));

			// Same polling scheme as stage 1, but it restarts Pattern02 while the counter stays at
			// 1.
			while (currentBossStage == 1) //We should be on stage 2.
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
				Debug.Log("Stage 2 complete");

			//Stage 3
			invincible = true;

			yield return new WaitForSeconds(3f);
			invincible = false;

			// This repeats the stage-2 handover for stage 3: orders are cleared, Pattern02 is
			// stopped and the flag is reset.
			bom.ClearOrders();
			StopCoroutine(pattern02);
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_DollMaker1_p3", I2SaP + "PATTERN_SUBTITLE_DollMaker1_p3",
					I2SaP + "PATTERN_TYPE_DollMaker1_p3", 2f, 0.5f); //Message, Sub Message, Type Message, how long to display, and how long to fade.

			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerA03));

			SpellCard(45f);

			//Set Bullet Emitters
			bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));

			yield return StartCoroutine(WaitForGameTime(1f));

			// Restarts Pattern03 for as long as the counter stays at 2.
			while (currentBossStage == 2) //We should be on stage 3.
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
				Debug.Log("Stage 3 complete");

			//STAGE 4
			invincible = true;

			yield return new WaitForSeconds(3f);
			invincible = false;

			// This is the handover into the last stage, which runs Pattern04.
			bom.ClearOrders();
			StopCoroutine(pattern03);
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_DollMaker1_p4", I2SaP + "PATTERN_SUBTITLE_DollMaker1_p4",
					I2SaP + "PATTERN_TYPE_DollMaker1_p4", 2f, 0.5f); //Message, Sub Message, Type Message, how long to display, and how long to fade.

			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssDollMakerA04));

			SpellCard(45f);

			//Set Bullet Emitters
			bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));

			yield return StartCoroutine(WaitForGameTime(1f));

			// Restarts Pattern04 for as long as the counter stays at 3.
			while (currentBossStage == 3) //We should be on stage 4.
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
				Debug.Log("Stage 4 complete");

			invincible = true;

			yield return new WaitForSeconds(3f);
			invincible = false;

			//END STAGED FIGHT//
			bom.ClearOrders();
			StopCoroutine(pattern04);
			runningAPattern = false;

			Debug.Log("Boss has completed its battle loop and thus has nothing to do.");

			yield return null;
		}

		private IEnumerator PatternEntrance()
		{
			runningAPattern = true;

			if (debugThis)
				Debug.Log("Boss: Starting PatternEntrance ");

			if (debugThis)
				Debug.Log("Boss: Completed PatternEntrance ");

			runningAPattern = false;

			yield return null;
		}

		private IEnumerator Pattern01()
		{
			runningAPattern = true;

			if (debugThis)
				Debug.Log("Boss: Starting Pattern01 ");

			// Turning off facePlayer leaves the boss's facing to the movement orders.
			facePlayer = false;

			yield return bom.StartCoroutine(bom.Order_Wait(1f));

			// Moves are yielded, so each one finishes before the next step. Spawn orders are
			// started without yielding, so the emitter keeps running while the boss moves on.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonBooks, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.25f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonDolls, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.25f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonBooks, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.25f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

			// Each circle shot is spawned just as the following move begins, so the shots fire
			// from the departure points 1, 0, 6 and finally 7.
			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 15f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));

			// Clearing orders and emitters at the end means each restart of this pattern begins
			// with no leftover bullets or queued moves.
			bom.ClearOrders();
			ClearEmitters();

			if (debugThis)
				Debug.Log("Boss: Completed Pattern01 ");

			runningAPattern = false;

			yield return null;
		}

		private IEnumerator Pattern02()
		{
			runningAPattern = true;

			if (debugThis)
				Debug.Log("Boss: Starting Pattern02Spell ");

			// Counts the remaining passes of the targeted-circle loop below.
			int repeatCount = 0;

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 15f));

			// After the sweeper, the boss waits 1.1 seconds before setting off on its trail run.
			bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.1f));

			// The trail is parented to the boss, so it follows the faster speed-20 path through
			// positions 3, 6, 7, 2 and 5 until ClearEmitters removes it.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletTrail, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 20f));
			ClearEmitters();

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 15f));
			// Each slash is parented to a fixed stage point rather than to the boss, so it stays
			// in place while the boss moves away.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserSlashClockwise, stagePositions[5], Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(2.5f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aLaserSlashAntiClock, stagePositions[4], Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(2.5f));

			// Two passes at two spawns each give four targeted circle shots, alternating between
			// positions 2 and 3. The count goes 2, 1, 0, and the loop exits at 0.
			repeatCount = 2; //2
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 15f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 15f));
				bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

				repeatCount -= 1;
				// Emitters are cleared after each pass, so circle shots from one pass do not carry
				// over into the next.
				ClearEmitters();
				yield return null;
			}

			bom.ClearOrders();

			if (debugThis)
				Debug.Log("Boss: Completed Pattern02SpellCard ");

			runningAPattern = false;

			yield return null;
		}

		private IEnumerator Pattern03()
		{
			runningAPattern = true;

			if (debugThis)
				Debug.Log("Boss: Starting Pattern03 ");

			// Books and dolls are summoned together at position 1, 1.25 seconds apart, before more
			// books are summoned at positions 4 and 5.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[1].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonBooks, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.25f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonDolls, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.25f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonBooks, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.25f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonBooks, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.25f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));
			// Three circle shots are fired 0.3 seconds apart from position 0, followed by the
			// sweeper, and the 1.1-second wait gives the burst time to play out.
			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.3f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.3f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleShot, Vector3.up));
			bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.1f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
			// Two trail runs follow, 5 to 6 and then 4 to 7, each cleared when it ends so that the
			// second trail starts alone.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletTrail, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 15f));

			ClearEmitters();

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletTrail, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 15f));

			ClearEmitters();

			bom.ClearOrders();

			if (debugThis)
				Debug.Log("Boss: Completed Pattern03 ");

			runningAPattern = false;

			yield return null;
		}

		private IEnumerator Pattern04()
		{
			runningAPattern = true;

			if (debugThis)
				Debug.Log("Boss: Starting Pattern04 ");

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 15f));
			// The shield is parented to the boss so that it moves with the boss along the path
			// that follows.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aSpawnShield, transform, Vector3.up));

			// Facing the player during the three targeted circle shots, spaced 0.5 seconds apart.
			facePlayer = true;
			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aCircleTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonBooks, Vector3.up));
			// At each of positions 2 and 3, books are summoned together with three targeted lasers
			// fired 0.1 seconds apart.
			bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.1f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aSummonBooks, Vector3.up));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(aLaserTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.1f));
			ClearEmitters();

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[5].position, 15f));
			bom.StartCoroutine(bom.Order_SpawnEmitter(bulletSweeper, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.1f));

			// The trail follows the boss across six points at speed 20, passing 7, 3, 0, 2, 6 and
			// 4.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(aBulletTrail, transform, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[7].position, 20f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[3].position, 20f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[0].position, 20f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[2].position, 20f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[6].position, 20f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stagePositions[4].position, 20f));


			bom.ClearOrders();
			ClearEmitters();
			// facePlayer is restored to false, so the next run of a pattern does not inherit the
			// facing set at this pattern's start.
			facePlayer = false;

			if (debugThis)
				Debug.Log("Boss: Completed Pattern04 ");

			runningAPattern = false;

			yield return null;
		}

		IEnumerator DebugPattern01()
		{
			if (debugThis)
				Debug.Log("Boss: Starting DEBUG PATTERN");

			facePlayer = false;

			// Turns the boss toward stage position 0, with 5 passed as the turn parameter. Because
			// facePlayer was cleared above, the player-facing behaviour does not compete with the
			// turn.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stagePositions[0], 5f));


			if (debugThis)
				Debug.Log("Boss: Completed DEBUG Pattern");

			yield return null;
		}
	}
}
