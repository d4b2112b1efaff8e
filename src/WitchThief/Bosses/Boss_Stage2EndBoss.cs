/*
 * Runs a four-stage boss fight as Unity coroutines. When the object is enabled, the boss is placed
 * at its first pre-fight marker and a trap fires half a second later. Once BeginBossFight is
 * called, a main loop steps through boss stages 0 to 3. For each stage it shows a title, plays a
 * shout, calls SpellCard with a duration, and restarts that stage's pattern each time
 * runningAPattern drops to false, until currentBossStage moves on. Each pattern is a script of
 * orders run on bom: yielded orders (moves, turns, waits) run one after another, while emitter
 * spawns are started without waiting so they fire during the next move. EndBossFight, StopPatterns
 * and Die stop the stored coroutines and clear bom's orders, so the iterator fields must always
 * hold the instances that were actually started.
 */
using System.Collections;
using UnityEngine;

namespace WitchThief
{
	/// <summary>
	/// The main loop and the patterns share three pieces of state: runningAPattern, facePlayer and
	/// positionRotationObject.canTurn. A pattern sets them at its start and restores them at its
	/// end, so a pattern stopped partway leaves them as they were at the moment it was stopped.
	/// </summary>
	public class Boss_Stage2EndBoss : Boss
	{
		//Attacks
		[Space(5)]
		[Header("BOSS STAGE 2 END")]
		[Tooltip("The trap that will activate after the sight movement (Should start a conversation)")]
		public Trap PreFightTrap;

		[Header("Boss Attacks")]
		public GameObject s1SlashTrail;
		/// <summary>
		/// Spawned parented to stage1Positions[5] instead of the boss, so it stays at that marker
		/// while the boss runs back and forth.
		/// </summary>
		public GameObject s1BuzzSwarm;
		public GameObject s1LaserBeam;
		/// <summary>
		/// Also anchored to stage1Positions[5] rather than to the boss.
		/// </summary>
		public GameObject s1RandomSwords;
		public GameObject s1BurstMachineGun;
		public GameObject s1CircleShot;
		public GameObject s2LargeOrbDirect;
		public GameObject s2DumbFire;
		public GameObject s2SummonKamikaze;
		public GameObject s2SpinningOrbs;
		public GameObject s2CircleTargeted;
		public GameObject s2OneBurstMachinegun;
		/// <summary>
		/// Parented to deathPosition instead of transform, both in Pattern03 and in DebugPattern01.
		/// </summary>
		public GameObject s3WaveyBarrage;
		public GameObject s3CircleSpin;
		public GameObject s3SummonSingleKamikaze;
		public GameObject s4CircleOneShot;
		public GameObject s4LaserTargetedSingleBurst;
		/// <summary>
		/// Spawned once, parented to the boss, in the last section of Pattern04.
		/// </summary>
		public GameObject s4LaserBeams;

		//Boss positioning
		[Header("Boss Positions")]
		public Transform[] preFightPositions;
		/// <summary>
		/// The patterns index 0 to 5, so this array needs at least six markers. Index 0 is where
		/// most stage-one sections start and end, 3 and 4 are the ends of the back-and-forth runs,
		/// and 5 anchors the buzz swarm and random swords.
		/// </summary>
		public Transform[] stage1Positions;
		/// <summary>
		/// Pattern02 indexes 0 to 6, so at least seven markers are needed. The kamikaze tour uses
		/// 1, 4, 6 and 5, and the orb and targeted-circle runs use 0 to 4.
		/// </summary>
		public Transform[] stage2Positions;
		/// <summary>
		/// Pattern03 and DebugPattern01 index 0 to 4, so at least five markers are needed.
		/// </summary>
		public Transform[] stage3Positions;
		/// <summary>
		/// Pattern04 indexes 0 to 5, so at least six markers are needed. Markers 0 to 3 are the
		/// corners of the curved dive circuit, and 4 and 5 are the ends of the later runs.
		/// </summary>
		public Transform[] stage4Positions;
		/// <summary>
		/// Every circle lap visits indices 1 through 23 in order and closes on 0, so at least 24
		/// markers are needed. Entries past index 23 are never visited.
		/// </summary>
		public Transform[] stageCirclePositions;

		/// <summary>
		/// Each pattern sets canTurn false for the length of a scripted attack and true in the gaps
		/// between attacks.
		/// </summary>
		public FaceFlatObject positionRotationObject;

		[Tooltip("The base move speed of the boss.")]
		public float generalMoveSpeed = 25f;

		[Tooltip("The turn speed of the boss when tracking")]
		public float trackingTurnSpeed = 0.1f;

		//store a bool that tells the main loop that the current pattern is finished
		private bool runningAPattern;

		/// <summary>
		/// Recomputed every Update as HP divided by maxHP. With HP 250 and maxHP 1000 it holds
		/// 0.25. Start makes it exactly 1 by copying HP into maxHP first.
		/// </summary>
		private float hpPercentage;

		private float spellCardStartTime;

		/// <summary>
		/// Kept so EndBossFight can stop the loop. StopCoroutine(IEnumerator) only stops the
		/// coroutine that was started with that same instance.
		/// </summary>
		private IEnumerator mainBossLoop;
		/// <summary>
		/// Each pattern field is replaced with a fresh iterator every time its stage loop restarts
		/// the pattern, because a finished iterator cannot run again. The field then always holds
		/// the instance that was last started, which is the one StopCoroutine needs.
		/// </summary>
		private IEnumerator pattern01;
		private IEnumerator pattern02;
		private IEnumerator pattern03;
		private IEnumerator pattern04;

		protected override void Start ()
		{
			base.Start ();
			// Treats the starting HP as full health. For example, HP 800 gives maxHP 800 and a
			// percentage of 1. If HP starts at 0, the float division gives NaN rather than
			// throwing.
			maxHP = HP;
			hpPercentage = (float)HP / (float)maxHP;
			// Uses the same marker that PreFight uses, so preFightPositions needs at least one
			// entry.
			transform.position = preFightPositions[0].position;
			facePlayer = true;
		}

		protected override void Update()
		{
			base.Update ();
			// Refreshed after base.Update so the ratio reflects any HP change made there in the
			// same frame.
			hpPercentage = (float)HP / (float)maxHP;
		}

		/// <summary>
		/// Runs on every enable, so each enable starts another PreFight. On first activation Unity
		/// calls OnEnable before Start, and PreFight runs up to its first yield inside this call.
		/// </summary>
		private void OnEnable()
		{
			if (debugThis)
				Debug.Log ("On enabled, this boss will enter the stage and trigger a trap");
			StartCoroutine (PreFight());
		}

		protected override void AnimUpdate()
		{
			base.AnimUpdate ();
			animVelTarget = currentVel;
			// Smooths the animation velocity toward the movement velocity. At 60 fps, t is about
			// 0.0167 × 1.5 ≈ 0.025, so roughly 2.5% of the remaining gap closes each frame.
			// Vector3.Lerp clamps t, so a frame longer than about 0.67 s snaps straight to the
			// target.
			animVel = Vector3.Lerp (animVel, animVelTarget, Time.deltaTime * 1.5f);
			// Only the z and x components feed the animator, as forward and sideways speed. The y
			// component is ignored.
			bossAnim.SetFloat ("ForwardVel", animVel.z);
			bossAnim.SetFloat ("SideVel",animVel.x);
		}

		public override void BeginBossFight()
		{
			base.BeginBossFight ();
			//initialize the main loop
			mainBossLoop = BossBattle ();
			// All four iterators are created up front so EndBossFight and StopPatterns have
			// instances to pass to StopCoroutine even before a stage has begun.
			pattern01 = Pattern01 ();
			pattern02 = Pattern02 ();
			pattern03 = Pattern03 ();
			pattern04 = Pattern04 ();
			// Started from the stored reference rather than a new BossBattle() call, so the
			// StopCoroutine in EndBossFight matches it.
			StartCoroutine(mainBossLoop );
		}

		public override void EndBossFight ()
		{
			// The coroutines are stopped before the orders are cleared, so no pattern can queue a
			// new order after ClearOrders. Pattern iterators that never started or have already
			// finished have nothing to stop.
			StopCoroutine(mainBossLoop );
			StopCoroutine(pattern01);
			StopCoroutine(pattern02);
			StopCoroutine(pattern03);
			StopCoroutine(pattern04);
			bom.ClearOrders ();
			base.EndBossFight ();
		}

		protected override void Die()
		{
			// Orders are cleared on every death, whatever the stage.
			bom.ClearOrders ();
			// The fight ends only on the last stage. With bossStages at 4, only a currentBossStage
			// of 3 or higher reaches EndBossFight. Earlier deaths just clear orders and go on to
			// base.Die, while BossBattle keeps running.
			if (currentBossStage >= bossStages - 1)
				EndBossFight ();
			
			base.Die ();
		}

		/// <summary>
		/// Stops the four pattern coroutines but leaves mainBossLoop running. Patterns only clear
		/// runningAPattern at their end, so one stopped here leaves the flag true. The current
		/// stage loop then starts nothing new until the stage changes and the transition resets the
		/// flag.
		/// </summary>
		protected override void StopPatterns()
		{
			base.StopPatterns ();
			StopCoroutine(pattern01);
			StopCoroutine(pattern02);
			StopCoroutine(pattern03);
			StopCoroutine(pattern04);
			bom.ClearOrders ();
		}

		private IEnumerator PreFight()
		{
			if (debugThis)
				Debug.Log ("BOSS: Prefight setup");
			// Invincibility is never lifted here. BossBattle clears it after its first 3-second
			// wait.
			invincible = true;
			//find the boss pre-position
			transform.position = preFightPositions[0].position;
			facePlayer = true;

			//wait a sec
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			// Fires half a second after the bom wait. PreFightTrap must be assigned, because
			// nothing checks it for null.
			PreFightTrap.Activate();

			if (debugThis)
				Debug.Log ("BOSS: Prefight Complete");

			yield return null;
		}

		/// <summary>
		/// Each stage follows the same steps: a 3-second invincible pause, clearing the previous
		/// stage, a title and shout, SpellCard, and then a per-frame poll. This class never writes
		/// currentBossStage, so every stage loop runs until something outside it changes that
		/// value.
		/// </summary>
		private IEnumerator BossBattle()
		{
			if (debugThis)
				Debug.Log("Boss: Beginning fight");

			//Stage 1
			runningAPattern = false;
			// The boss is invincible during the 3-second opening pause and during each pause
			// between stages.
			invincible = true;

			//wait a moment
			yield return new WaitForSeconds (3f);
			invincible = false;

			// While debugPattern stays true, the loop reruns DebugPattern01 and waits for it to
			// finish each time, so stage 1 is never reached.
			while (debugPattern)
			{
				yield return StartCoroutine (DebugPattern01 ());
				yield return null;
			}

			// Title keys are built by prefixing I2SaP. This first title passes an extra 0.5f that
			// the later stage titles omit.
			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle (I2SaP+"PATTERN_TITLE_SM2_p1", I2SaP+"PATTERN_SUBTITLE_SM2_p1", I2SaP+"PATTERN_TYPE_SM2_p1", 2f,0.5f);
			// The shout is started as its own coroutine and is not awaited, so the stage loop
			// begins on this frame.
			StartCoroutine (WitchThiefBehaviour.audioController.PlaySFXDelay (WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f,WitchThiefBehaviour.audioController.ssSwordB01,1f));
			//set the spell card time
			SpellCard (40f);
			// Polls once per frame. Whenever the running pattern has set runningAPattern false,
			// the old instance is stopped and a new Pattern01 is started, so stage 1 repeats its
			// pattern until the stage changes.
			while (currentBossStage == 0)
			{
				if (!runningAPattern)
				{
					StopCoroutine (pattern01);
					pattern01 = Pattern01 ();
					StartCoroutine (pattern01);
					// Set here as well as at the start of Pattern01, so the flag is already true
					// on the frame the pattern is launched.
					runningAPattern = true;
				}
				yield return null;
			}

			if (debugThis)
				Debug.Log ("Stage 1 complete");
			//Stage 2
			invincible = true;

			//wait a moment
			yield return new WaitForSeconds (3f);
			invincible = false;

			// pattern01 is only stopped after the 3-second pause, so it can keep moving and firing
			// while the boss is invincible. ClearOrders runs before the stop, so bom's queued
			// orders are gone before the coroutine that issued them ends.
			bom.ClearOrders ();
			StopCoroutine (pattern01);
			// Reset so the stage 2 loop starts pattern02 on its very first poll.
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle (I2SaP+"PATTERN_TITLE_SM2_p2", I2SaP+"PATTERN_SUBTITLE_SM2_p2", I2SaP+"PATTERN_TYPE_SM2_p2", 2f);
			StartCoroutine (WitchThiefBehaviour.audioController.PlaySFXDelay (WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssSwordB02,1f));
			//set the spell card time
			SpellCard (45f);
			// Same polling scheme as stage 1, with pattern02 and a 45-second spell card.
			while (currentBossStage == 1)
			{
				if (!runningAPattern)
				{
					StopCoroutine (pattern02);
					pattern02 = Pattern02 ();
					StartCoroutine (pattern02);
					runningAPattern = true;
				}
				yield return null;
			}
			if (debugThis)
				Debug.Log ("Stage 2 complete");
			//Stage 3
			invincible = true;

			//wait a moment
			yield return new WaitForSeconds (3f);
			invincible = false;

			bom.ClearOrders ();
			StopCoroutine (pattern02);
			runningAPattern = false;

			// Stage 3 calls SpellCard with the integer 50, which C# converts to 50f.
			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle (I2SaP+"PATTERN_TITLE_SM2_p3", I2SaP+"PATTERN_SUBTITLE_SM2_p3", I2SaP+"PATTERN_TYPE_SM2_p3", 2f);
			StartCoroutine (WitchThiefBehaviour.audioController.PlaySFXDelay (WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssSwordB03,1f));
			//set the spell card time
			SpellCard (50);
			// Restarts pattern03 for as long as the boss stays on stage index 2.
			while (currentBossStage == 2)
			{
				if (!runningAPattern)
				{
					StopCoroutine (pattern03);
					pattern03 = Pattern03 ();
					StartCoroutine (pattern03);
					runningAPattern = true;
				}
				yield return null;
			}
			if (debugThis)
				Debug.Log ("Stage 3 complete");
			//Stage 4
			invincible = true;

			//wait a moment
			yield return new WaitForSeconds (3f);
			invincible = false;

			bom.ClearOrders ();
			StopCoroutine (pattern03);
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle (I2SaP+"PATTERN_TITLE_SM2_p4", I2SaP+"PATTERN_SUBTITLE_SM2_p4", I2SaP+"PATTERN_TYPE_SM2_p4", 2f);
			StartCoroutine (WitchThiefBehaviour.audioController.PlaySFXDelay (WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssSwordB04,1f));
			//set the spell card time
			SpellCard (45f);
			// Restarts pattern04 for as long as the boss stays on stage index 3.
			while (currentBossStage == 3)
			{
				if (!runningAPattern)
				{
					StopCoroutine (pattern04);
					pattern04 = Pattern04 ();
					StartCoroutine (pattern04);
					runningAPattern = true;
				}
				yield return null;
			}

			if (debugThis)
				Debug.Log ("Stage 4 complete");
			// There is no fifth stage. After this pause the loop tidies up and returns, and ending
			// the fight is left to Die calling EndBossFight.
			invincible = true;

			//wait a moment
			yield return new WaitForSeconds (3f);
			invincible = false;

			bom.ClearOrders ();
			StopCoroutine (pattern04);
			runningAPattern = false;

			// Logged whether or not debugThis is set, unlike the other messages in this class.
			Debug.Log ("Boss has completed its battle loop and thus has nothing to do.");
			yield return null;
		}

		/// <summary>
		/// Runs six assaults in a fixed order: the centre circle shot, slash dives, buzz swarm,
		/// circle laser, slash dives again, random swords, machine gun, and aimed circle shots.
		/// Every yield waits for its bom order to finish. At the end it clears runningAPattern, so
		/// BossBattle starts a fresh copy on its next poll if the stage has not changed.
		/// </summary>
		private IEnumerator Pattern01()
		{
			runningAPattern = true;
			if (debugThis)
				Debug.Log ("Boss: Starting Pattern01 ");

			//set our pattern variables
			int repeatCount = 1;
			Vector3 tempPlayerPos;

			//start by painting the center arena
			facePlayer = false;
			// Turning is locked for each attack and unlocked between attacks with ClearEmitters.
			positionRotationObject.canTurn = false;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
			// Not yielded, so the emitter rides on the boss during the 1-second wait that follows
			// and is removed by ClearEmitters afterwards.
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1CircleShot, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1f));
			positionRotationObject.canTurn = true;
			ClearEmitters ();

			//--SLASH ASSAULT 1--//
			//--Come and meet the player with a slash--//
			positionRotationObject.canTurn = false;

			//go to the center and face the player - this is their turn warning
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
			// Yielded, so the 0.25 s pause and the slash trail only begin once the turn order
			// completes.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[0], trackingSpeed: 30f));
			//wait a moment
			yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

			//start a slash trail
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1SlashTrail, transform, Vector3.up));

			//then to behind the player
			yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stage1Positions [1].position, 30f));

			//then to a far corner
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[2].position, 30f));

			//end at the center
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 30f));

			repeatCount = 2;
			// Runs two passes. tempPlayerPos is sampled once at the start of each pass, so both
			// curves in that pass bend through where the player stood then, even if the player
			// moves while the boss flies to marker 3.
			while (repeatCount > 0)
			{
				//find the player position
				tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				//move to the center
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 30f));
				//attack the last place we saw the player
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage1Positions[3],stage1Positions[4],tempPlayerPos, 1.1f));
				//then to the center
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage1Positions[4],stage1Positions[3],tempPlayerPos, 1.1f));

				repeatCount--;
				// The one-frame yield separates passes, so each pass samples the player position
				// on a new frame.
				yield return null;
			}

			//--BUZZ SWARM ASSAULT--//
			positionRotationObject.canTurn = true;
			ClearEmitters ();
			//--SWARM ASSAULT--//
			//--Spawn a buzz swarm the player has to escape--//
			positionRotationObject.canTurn = false;

			//go to the center of the ground - this is their turn warning
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15f));
			// Same warning turn as the slash assault, made at marker 3 before the swarm appears.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[3], trackingSpeed: 30f));
			//wait a moment
			yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

			//set up a bullet emitter at the spawn point
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1BuzzSwarm, stage1Positions[5], Vector3.up));

			//start a burst machine gun
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1BurstMachineGun, transform, Vector3.up));

			// Three passes between markers 3 and 4 at speed 14. Meanwhile the swarm fires from
			// marker 5 and the machine gun rides on the boss.
			repeatCount = 3;
			while (repeatCount > 0)
			{
				//go to the center
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 14f));
				//go to the upper portion of the stage
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[4].position, 14f));

				repeatCount--;
				yield return null;
			}

			//--RETURN TO CENTER FOR SLASH ASSAULT 2--//
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 10f));

			positionRotationObject.canTurn = true;
			// Ends both the swarm and the machine gun before the 8-second break that follows.
			ClearEmitters ();
			//--TOG UP FOR GENERAL ATTACKS--//
			yield return bom.StartCoroutine(bom.Order_Wait(8f));
			positionRotationObject.canTurn = false;

			//--CIRCLE CHASE + LASER ASSAULT--//
			//--Fly around the edge of the stage while casting a laser to the center--//
			facePlayer = true;
			// facePlayer is switched on before this move and stays on for both circle laps.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[0].position, 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.5f));
			//start a laser beam
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1LaserBeam, transform, Vector3.up));
			// Each lap makes 24 moves (markers 1 to 23, then back to 0), so two laps make 48 moves
			// with the parented laser running throughout.
			repeatCount = 2;
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[1].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[2].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[3].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[4].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[5].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[6].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[7].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[8].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[9].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[10].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[11].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[12].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[13].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[14].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[15].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[16].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[17].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[18].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[19].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[20].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[21].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[22].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[23].position, 30f));

				// Closing the lap on marker 0 puts the boss back where the lap began, ready for
				// the next pass.
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[0].position, 30f));

				repeatCount--;
				yield return null;
			}
			ClearEmitters ();

			//wait a moment
			yield return bom.StartCoroutine(bom.Order_Wait(1f));
			facePlayer = false;

			positionRotationObject.canTurn = true;
			// Gives one frame with turning unlocked before the second slash assault locks it
			// again.
			yield return null;

			//--SLASH ASSAULT 2--//
			//--Come and meet the player with a slash--//
			positionRotationObject.canTurn = false;

			//go to the center of the ground - this is their turn warning
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
			// Repeats the first slash assault's warning turn at the centre marker.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[0], trackingSpeed: 30f));
			//wait a moment
			yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

			//start a slash trail
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1SlashTrail, transform, Vector3.up));

			//then to behind the player
			yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stage1Positions [1].position, 30f));

			//then to a far corner
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[2].position, 30f));

			//end at the center
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 30f));

			// Two more dive passes, each aimed at the player position sampled at the start of that
			// pass.
			repeatCount = 2;
			while (repeatCount > 0)
			{
				//find the player position
				tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				//move to the center
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 30f));
				//attack the last place we saw the player
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage1Positions[3],stage1Positions[4],tempPlayerPos, 1.1f));
				//then to the center
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage1Positions[4],stage1Positions[3],tempPlayerPos, 1.1f));

				repeatCount--;
				yield return null;
			}

			//back to the middle
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[2].position, 30f));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[1].position, 30f));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 30f));
			positionRotationObject.canTurn = true;
			ClearEmitters ();

			//--WAIT FOR GENERAL ATTACKS--//
			yield return bom.StartCoroutine(bom.Order_Wait(2f));
			// Turning was free during the 2-second wait above and is locked again for the sword
			// run.
			positionRotationObject.canTurn = false;

			//--CIRCLE RUN + RANDOM SWORDS--//
			//--Run from one spot to the other, dropping swords in a random area around the player--//
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15f));
			// The turn is awaited before the sword emitter is placed, so the swords start only
			// after the warning turn.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[3], trackingSpeed: 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

			//setup the random swords emitter in the center for later
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1RandomSwords, stage1Positions[5], Vector3.up));

			//run back and forth to count
			repeatCount = 3;
			// Three back-and-forth passes between markers 3 and 4 at speed 15, while swords fall
			// from the emitter anchored at marker 5.
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[4].position, 15f));

				repeatCount--;
				yield return null;
			}

			positionRotationObject.canTurn = true;
			ClearEmitters ();

			//--TOG UP FOR GENERAL ATTACKS--//
			positionRotationObject.canTurn = false;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[0], trackingSpeed: 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
			//BURST MACHINE GUN
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1BurstMachineGun, transform, Vector3.up));
			// Both the burst machine gun and the circle shot are parented to the boss, so they
			// fire along the three-leg route 3 → 4 → 0 of every pass.
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1CircleShot, transform, Vector3.up));
			repeatCount = 3;
			while (repeatCount > 0)
			{
				//go to the center
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15f));
				//go to the upper portion of the stage
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[4].position, 15f));
				//return to the center
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
				repeatCount--;
				yield return null;
			}
			positionRotationObject.canTurn = true;
			// Stops both parented emitters before the aim-casting section.
			ClearEmitters ();

			//--RETURN FOR AIM CASTING--//
			//--Return to the center and cast circle shots from point to point--//
			positionRotationObject.canTurn = false;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[0], trackingSpeed: 30f));
			// The 0.25 s pause after the turn gives the same warning beat as the earlier sections.
			yield return bom.StartCoroutine(bom.Order_Wait(0.25f));

			//go from one side to the other 
			repeatCount = 3;
			// Each pass starts at marker 0 and spawns an unparented circle shot before each of its
			// three legs (0 → 1 → 2 → 0), so three passes spawn nine shots.
			while (repeatCount > 0)
			{
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1CircleShot, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[1].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1CircleShot, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[2].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1CircleShot, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
				repeatCount--;
				// Clears inside the loop, so each pass's three emitters are removed before the
				// next pass spawns its own.
				ClearEmitters ();
				yield return null;
			}

			//reset
			positionRotationObject.canTurn = true;
			ClearEmitters ();
			// Drops any orders still queued on bom, such as the spawn coroutines started without
			// yield.
			bom.ClearOrders ();

			if (debugThis)
				Debug.Log ("Boss: Completed Pattern01 ");
			// BossBattle reads this on its next poll and launches a new Pattern01 if the boss is
			// still on stage index 0.
			runningAPattern = false;
			facePlayer = false;
			yield return null;
		}

		/// <summary>
		/// Five sections run in order: orb shots at five markers, a kamikaze tour with dumb-fire,
		/// curved machine-gun legs, spinning orbs, and targeted circles with lasers. It ends by
		/// clearing runningAPattern, so the stage 2 loop restarts it.
		/// </summary>
		private IEnumerator Pattern02()
		{
			runningAPattern = true;
			if (debugThis)
				Debug.Log ("Boss: Starting Pattern02 ");

			//set our pattern variables
			int repeatCount = 1;
			facePlayer = false;
			positionRotationObject.canTurn = false;

			//--MEET THE PLAYER WITH 5 ORBS--//
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage2Positions [0], trackingSpeed: 30f)); 
			// The turn toward marker 0 was started without yield, so turning and this move happen
			// together.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[0].position, 15f));
			// One large orb is spawned at each of markers 0 to 4, five in all, followed by a 0.25
			// s pause before clearing.
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[2].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[3].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
			ClearEmitters ();
			positionRotationObject.canTurn = true;

			ClearEmitters ();
			positionRotationObject.canTurn = false;

			//--KAMIKAZE SPAWNS--//
			//face the first location
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage2Positions [1], trackingSpeed: 30f));
			// The tour visits markers 1, 4, 6, 5 and 1. At the first stop the boss turns before
			// moving, and at the others it moves and then turns. Each stop summons kamikazes, and
			// 0.5 s later a dumb-fire emitter is parented to the boss at each of the first four
			// stops. The last stop has no dumb-fire.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2SummonKamikaze, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s2DumbFire, transform, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage2Positions [4], trackingSpeed: 30f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2SummonKamikaze, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s2DumbFire, transform, Vector3.up));


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[6].position, 15f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage2Positions [6], trackingSpeed: 30f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2SummonKamikaze, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s2DumbFire, transform, Vector3.up));


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[5].position, 15f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage2Positions [5], trackingSpeed: 30f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2SummonKamikaze, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s2DumbFire, transform, Vector3.up));


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 15f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage2Positions [1], trackingSpeed: 30f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2SummonKamikaze, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			//wait a little bit
			positionRotationObject.canTurn = true;
			ClearEmitters ();
			yield return bom.StartCoroutine(bom.Order_Wait(2.5f));
			// Turning was free during the 2.5-second break above and is locked again for the
			// machine-gun circle.
			positionRotationObject.canTurn = false;

			//--MACHINE GUN CIRCLE--//
			//circle the arena with a machine gun setup
			facePlayer = true;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
			//also start a slash motion
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1SlashTrail, transform, Vector3.up));
			// Sampled before every leg, so each curve bends through where the player stood as that
			// leg began.
			Vector3 tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 30f));
			// The four legs run 1 → 4, 4 → 6, 6 → 5 and 5 → 1. Each is preceded by a move onto its
			// start marker, and five machine-gun bursts are spawned in all.
			yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage2Positions[1],stage2Positions[4],tempPlayerPos, 1.1f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
			tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 30f));
			yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage2Positions[4],stage2Positions[6],tempPlayerPos, 1.1f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
			tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[6].position, 30f));
			yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage2Positions[6],stage2Positions[5],tempPlayerPos, 1.1f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
			tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[5].position, 30f));
			yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage2Positions[5],stage2Positions[1],tempPlayerPos, 1.1f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));

			//wait a moment
			facePlayer = false;
			positionRotationObject.canTurn = true;
			ClearEmitters ();
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			positionRotationObject.canTurn = false;

			//--SPINNING ORB ATTACK--//
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2SpinningOrbs, Vector3.up));
			// One spinning-orb spawn before the loop plus two per pass over three passes makes
			// seven spawns.
			repeatCount = 3;
			while (repeatCount > 0)
			{
				// The turn is awaited on every pass before that pass's first orb spawn.
				yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage2Positions [1], trackingSpeed: 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2SpinningOrbs, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2SpinningOrbs, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15f));
				repeatCount--;
				yield return null;
			}
			// Clears the spinning orbs before the half-second break.
			ClearEmitters ();

			//wait a moment
			positionRotationObject.canTurn = true;
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			positionRotationObject.canTurn = false;


			//--CIRCLE SHOTGUN with TARGETING--//
			facePlayer = true;
			// Five stops at markers 0 to 4. Each spawns a targeted circle and a laser and then
			// waits 2 s, giving 10 s of waiting plus travel time.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[0].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2CircleTargeted, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(2f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2CircleTargeted, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(2f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[2].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2CircleTargeted, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(2f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[3].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2CircleTargeted, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(2f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s2CircleTargeted, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(2f));


			positionRotationObject.canTurn = true;
			facePlayer = false;


			//--RESET EVERYTHING AND END THE ROUTINE--//
			bom.ClearOrders ();

			if (debugThis)
				Debug.Log ("Boss: Completed Pattern02 ");
			// Setting this false lets BossBattle start a new Pattern02 on its next poll while the
			// stage index is still 1.
			runningAPattern = false;
			facePlayer = false;
			yield return null;
		}

		/// <summary>
		/// Runs in order: a wave barrage along the bottom, two circle laps that summon single
		/// kamikazes, a five-stop laser circle, spin-and-orb passes, and a last stand of orbs and
		/// lasers. It never turns facePlayer on.
		/// </summary>
		private IEnumerator Pattern03()
		{
			runningAPattern = true;
			if (debugThis)
				Debug.Log ("Boss: Starting Pattern03 ");
			
			//set our pattern variables
			int repeatCount = 0;
			facePlayer = false;
			positionRotationObject.canTurn = false;

			//goto the bottom of the stage
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
			// Turning is locked before this, so the barrage starts only after the boss faces
			// marker 1.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage3Positions [1],trackingSpeed : 20f));
			// Anchored to deathPosition, so it moves with whatever that transform does rather than
			// with the boss's own transform.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter (s3WaveyBarrage, deathPosition, Vector3.up));
			// Three passes between markers 1 and 2 while the barrage fires.
			repeatCount = 3;
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stage3Positions [1].position, 15f));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stage3Positions [2].position, 15f));
				repeatCount--;
				yield return null;
			}
			ClearEmitters ();
			positionRotationObject.canTurn = true;
			// Turning stays free for the 2.5-second break, and the next section locks it again.
			yield return bom.StartCoroutine (bom.Order_Wait (2.5f));

			//go up to the top and face the center - start a circle fast pattern
			positionRotationObject.canTurn = false;
			// The boss turns toward the first circle marker before flying there.
			yield return bom.StartCoroutine (bom.Order_FaceDirectionRoutine (stageCirclePositions [0], trackingSpeed: 20f));

			yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [0].position, 30f));
			// A single slash trail, parented to the boss, lasts for both laps.
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1SlashTrail, transform, Vector3.up));
			// A single kamikaze is summoned after each of the 23 moves from marker 1 to marker 23,
			// and the closing move to 0 summons none, so two laps summon 46 in all.
			repeatCount = 2;
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [1].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [2].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [3].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [4].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [5].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [6].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [7].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [8].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [9].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [10].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [11].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [12].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [13].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [14].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [15].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [16].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [17].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [18].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [19].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [20].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [21].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [22].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [23].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s3SummonSingleKamikaze, Vector3.up));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stageCirclePositions [0].position, 30f));
				repeatCount--;
				yield return null;
			}

			ClearEmitters ();
			positionRotationObject.canTurn = true;
			positionRotationObject.canTurn = false;

			//--STAGE 3 LASER CIRLE--//
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
			// Only this first turn is awaited. At later stops the turn runs alongside the 0.5 s
			// wait.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage3Positions [1], trackingSpeed : 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			// A laser and a circle shot are spawned at every stop, and a dumb-fire is parented to
			// the boss only at this first stop.
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1CircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s2DumbFire, transform, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage3Positions [2],trackingSpeed : 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1CircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			// The stops run in the order 1, 2, 4, 3, then 1 again.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[4].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage3Positions [4], trackingSpeed : 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1CircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[3].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage3Positions [3], trackingSpeed : 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1CircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			// The boss does not turn on this return to marker 1.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s1CircleShot, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			// The section ends at marker 0 without firing. The last stand later turns toward this
			// marker and starts its passes there.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 15f));

			ClearEmitters ();
			positionRotationObject.canTurn = true;
			positionRotationObject.canTurn = false;

			//--STAGE 3 CIRCLE SWORDS CIRLCE--//
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
			// A circle-spin emitter is spawned at marker 1 and another at marker 2. The three
			// passes that follow spawn six large orbs between those markers.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage3Positions [1], trackingSpeed : 20f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s3CircleSpin, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
			bom.StartCoroutine (bom.Order_SpawnEmitter (s3CircleSpin, Vector3.up));

			repeatCount = 3;
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
				repeatCount--;
				yield return null;
			}
			// Clears the spins and orbs before the last stand.
			ClearEmitters ();

			//--STAGE 3 LAST STAND - PATTERNS OR DIE--//
			positionRotationObject.canTurn = true;

			positionRotationObject.canTurn = false;
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage3Positions [0],trackingSpeed : 20f));

			//--RUN THREE PATTERNS TIMES THREE - HOPE THEY DIE IN THIS TIME--/
			repeatCount = 3;
			// Three passes over markers 0, 1 and 2, with a large orb and a laser at each stop:
			// nine of each in all.
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2LargeOrbDirect, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				repeatCount--;
				yield return null;
			}
				

			//--RESET EVERYTHING AND END THE ROUTINE--//
			bom.ClearOrders ();
		
			ClearEmitters ();
			// Turning is unlocked, and facePlayer is left false as it was set at the start.
			positionRotationObject.canTurn = true;

			if (debugThis)
				Debug.Log ("Boss: Completed Pattern03 ");
			// Clears the flag so the stage 3 loop starts Pattern03 again on its next poll.
			runningAPattern = false;
			yield return null;
		}

		/// <summary>
		/// Runs in order: two rounds of curved dives around the four stage 4 corners, an aimed
		/// laser run, a circle lap firing three emitters per stop, a targeted-circle run, and a
		/// final laser-beam run between markers 4 and 5. It ends by clearing runningAPattern, so
		/// the last stage repeats it.
		/// </summary>
		private IEnumerator Pattern04()
		{
			runningAPattern = true;
			if (debugThis)
				Debug.Log ("Boss: Starting Pattern04 ");

			//set our pattern variables
			int repeatCount = 0;
			// facePlayer is set false here and then true just below, before the first move.
			facePlayer = false;
			positionRotationObject.canTurn = false;

			//--STAGE 4 - SUPER KAMIKAZE CIRCLE ASSAULT ATTACK--//
			facePlayer = true;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[0].position, 15f));
			// Each of the two passes spawns a slash trail on the boss and then flies eight curved
			// legs.
			repeatCount = 2;
			while (repeatCount > 0)
			{
				//start a slash
				bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1SlashTrail, transform, Vector3.up));
				//find out where we are going
				Vector3 tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				// The player position is re-sampled before every leg, so each curve bends through
				// where the player stood after the previous 1-second wait.
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[0].position, 30f));
				// The legs run 0 → 1, 1 → 2, 2 → 3, 3 → 0, 0 → 2, 2 → 1, 1 → 3 and 3 → 0. Each
				// starts with a move onto its start marker.
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage4Positions[0],stage4Positions[1],tempPlayerPos, 1.1f));
				// A circle shot is spawned after every leg and followed by a 1-second wait: eight
				// per pass, sixteen in all.
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(1f));
				tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[1].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage4Positions[1],stage4Positions[2],tempPlayerPos, 1.1f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(1f));
				tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[2].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage4Positions[2],stage4Positions[3],tempPlayerPos, 1.1f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(1f));
				tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[3].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage4Positions[3],stage4Positions[0],tempPlayerPos, 1.1f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(1f));
				tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[0].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage4Positions[0],stage4Positions[2],tempPlayerPos, 1.1f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(1f));
				tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[2].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage4Positions[2],stage4Positions[1],tempPlayerPos, 1.1f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(1f));
				tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[1].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage4Positions[1],stage4Positions[3],tempPlayerPos, 1.1f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(1f));
				tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[3].position, 30f));
				yield return bom.StartCoroutine(bom.Order_MoveAlongCurveTight(stage4Positions[3],stage4Positions[0],tempPlayerPos, 1.1f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(1f));

				// Clears the pass's slash trail and shots, so the next pass starts with a fresh
				// trail.
				ClearEmitters ();
				repeatCount--;
				// Unity treats a yielded true like null and resumes on the next frame.
				yield return true;
			}
			ClearEmitters ();

			//--STAGE 4 - SUPER KAMIKAZE AIM ASSAULT ATTACK--//
			facePlayer = false;
			positionRotationObject.canTurn = true;

			positionRotationObject.canTurn = false;
			// The burst machine gun is attached to the boss before the turn, so it is already
			// firing while the boss turns.
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s1BurstMachineGun, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage4Positions [0], trackingSpeed : 20f));

			// Three passes over markers 0, 4 and 5, each stop spawning one targeted burst and
			// waiting 0.5 s: nine bursts in all.
			repeatCount = 3;
			while (repeatCount > 0)
			{
				//go to the center marker
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[0].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4LaserTargetedSingleBurst, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[4].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4LaserTargetedSingleBurst, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[5].position, 15f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4LaserTargetedSingleBurst, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				repeatCount--;
				yield return null;
			}
			ClearEmitters ();

			//--STAGE 4 - ELAB LASER CIRCLE AIM ASSAULT ATTACK--//
			positionRotationObject.canTurn = true;

			positionRotationObject.canTurn = false;
			facePlayer = true;
			// Two laps, each spawning a laser, a circle shot and a machine-gun burst after each of
			// its 23 moves: 69 spawns per lap and 138 in all. facePlayer stays on throughout.
			repeatCount = 2;
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[1].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[2].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[3].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[4].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[5].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[6].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[7].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[8].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[9].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[10].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[11].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[12].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[13].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[14].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[15].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[16].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[17].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[18].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[19].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[20].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[21].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[22].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[23].position, 30f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s1LaserBeam, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2OneBurstMachinegun, Vector3.up));
				// Closing on marker 0 makes the second lap start from the same place as the first.
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stageCirclePositions[0].position, 30f));
				repeatCount--;
				yield return null;
			}

			//--STAGE 4 - ELAB KAMIKAZE CIRCLE ASSAULT ATTACK--//
			facePlayer = false;
			positionRotationObject.canTurn = true;

			positionRotationObject.canTurn = false;
			// A dumb-fire emitter is parented to the boss before the move, so it fires throughout
			// the targeted-circle passes.
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s2DumbFire, transform, Vector3.up));
			//Go to the update middle marker
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[0].position, 20f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage4Positions [0], trackingSpeed : 20f));

			// Three passes over markers 0, 1, 0 and 2, each stop spawning a targeted circle and
			// waiting 0.5 s: twelve in all.
			repeatCount = 3;
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[0].position, 20f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2CircleTargeted, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[1].position, 20f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2CircleTargeted, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[0].position, 20f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2CircleTargeted, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[2].position, 20f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s2CircleTargeted, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				repeatCount--;
				yield return null;
			}
			positionRotationObject.canTurn = true;
			positionRotationObject.canTurn = false;
			//Go to the update middle marker
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[4].position, 20f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage4Positions [4], trackingSpeed : 20f));

			// The laser beams are attached to the boss once, after the awaited turn, and ride
			// along for the three passes below.
			bom.StartCoroutine (bom.Order_SpawnParentedEmitter (s4LaserBeams, transform, Vector3.up));

			// Three passes between markers 4 and 5, with a circle shot at each: six in all.
			repeatCount = 3;
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[4].position, 20f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage4Positions[5].position, 20f));
				bom.StartCoroutine (bom.Order_SpawnEmitter (s4CircleOneShot, Vector3.up));

				repeatCount--;
				yield return null;
			}

			positionRotationObject.canTurn = true;

			//--RESET EVERYTHING AND END THE ROUTINE--//
			bom.ClearOrders ();

			if (debugThis)
				Debug.Log ("Boss: Completed Pattern04 ");
			// Clearing the flag lets the final stage loop start Pattern04 again on its next poll.
			runningAPattern = false;
			yield return null;
		}

		//--DEBUG PATTERN 01--//
		private IEnumerator DebugPattern01()
		{
			//start with a debug response
			if (debugThis)
				Debug.Log ("Boss: Starting DEBUG PATTERN");

			//set our pattern variables
			int repeatCount = 0;
			Vector3 tempPlayerPos = WitchThiefBehaviour.thePlayer.pos;
			// runningAPattern is never touched here. BossBattle waits for this coroutine directly
			// and reruns it while debugPattern is set.
			positionRotationObject.canTurn = false;
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
			// Uses the same opening as Pattern03, but with a tracking speed of 50 and a 1-second
			// pause before the barrage.
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine (stage3Positions [1], trackingSpeed : 50f));
			yield return bom.StartCoroutine(bom.Order_Wait(1f));
			// Parented to deathPosition, as in Pattern03.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter (s3WaveyBarrage, deathPosition, Vector3.up));

			repeatCount = 3;
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stage3Positions [1].position, 15f));
				yield return bom.StartCoroutine (bom.Order_MoveToPositionFlat (stage3Positions [2].position, 15f));
				repeatCount--;
				yield return null;
			}

			//reset
			ClearEmitters ();
			// Leaves turning unlocked so the next debug run starts from the same state.
			positionRotationObject.canTurn = true;

			if (debugThis)
				Debug.Log ("Boss: Completed DEBUG Pattern");
			yield return null;
		}


	}
}
