/*
 * Runs a three-stage boss encounter. Enabling the object starts a pre-fight routine that places
 * the boss and, after a short wait, activates a trap. When BeginBossFight is called, one battle
 * coroutine runs for the whole fight. For each stage it shows a title, plays a shout sound, calls
 * SpellCard, and keeps restarting that stage's pattern coroutine until currentBossStage changes.
 * Between stages it gives the boss three seconds of invincibility. Each pattern sends a chain of
 * orders to bom, and most of them wait for each order to finish. The runningAPattern flag, shared
 * by the battle loop and the patterns, is how the loop learns that a pattern has ended and must
 * start again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace WitchThief
{
	public class Boss_Stage2MidBoss : Boss
	{
		// pre fight game object
		[Space(5)]
		[Header("BOSS STAGE 2 MID")]

		[Tooltip("The trap that will activate after the prefight movement (Should start a conversation)")]
		public Trap PreFightTrap;

		/// <summary>
		/// Emitter prefabs spawned by the patterns. The prefix matches the pattern that uses the
		/// prefab: s1 fields in Pattern01, s2 fields in Pattern02 and s3 fields in Pattern03.
		/// </summary>
		[Header("Boss Attacks")]
		public GameObject s1CircleShot;
		public GameObject s1DirectMachinegun;
		public GameObject s1StrafeMachinegun;
		public GameObject s1LaserBeamSlash;
		public GameObject s2TriShot;
		public GameObject s2LongSwordWalls;
		public GameObject s2RandomSwords;
		public GameObject s2DirectBurst;
		public GameObject s2CircleTargeted;
		public GameObject s3LargeOrbDirect;
		public GameObject s3SwordWalls;
		public GameObject s3CircleTargeted;
		public GameObject s3LaserTargeted;
		public GameObject s3RandomSwords;
		public GameObject s3TrailSlash;
		public GameObject s3LargeOrbTri;


		/// <summary>
		/// Waypoints indexed directly by the patterns, so the arrays must be long enough.
		/// preFightPositions needs at least 1 entry, stage1Positions at least 5 (indices 0–4),
		/// stage2Positions at least 28 (up to 27) and stage3Positions at least 9 (up to 8). A
		/// shorter array throws IndexOutOfRangeException in the middle of a pattern.
		/// </summary>
		[Header("Boss Positions")]
		public Transform[] preFightPositions;
		public Transform[] stage1Positions;
		public Transform[] stage2Positions;
		public Transform[] stage3Positions;

		//ROTATION STUFF


		// Rotation stuff used to detect the camera and set the rotation target
		public FaceFlatObject positionRotationObject;


		//variables that affect how the monster moves

		[Tooltip("The base move speed of the boss.")]
		public float generalMoveSpeed = 25.0f;

		/// <summary>
		/// Not read anywhere in this class; any use of it happens in the base class.
		/// </summary>
		[Tooltip("The turn speed of the boss when tracking")]
		public float trackingTurnSpeed = 0.1f;

		// no pattern is being run before the battle occurs, duh
		bool runningAPattern = false;

		// Used to determine phases and stuff
		float hpPercentage = 0;
		/// <summary>
		/// Not read anywhere in this class.
		/// </summary>
		float spellCardStartTime = 0.0f;

		/// <summary>
		/// The enumerator instances are kept because StopCoroutine(IEnumerator) stops only the
		/// instance that was passed to StartCoroutine. EndBossFight and StopPatterns rely on these
		/// fields to stop the running copies.
		/// </summary>
		IEnumerator mainBossLoop;
		IEnumerator pattern01;
		IEnumerator pattern02;
		IEnumerator pattern03;

		/// <summary>
		/// Runs after OnEnable has already started PreFight, so the position set here repeats the
		/// one PreFight set. Setting maxHP equal to HP makes hpPercentage start at 1.0; for
		/// example, HP 500 gives maxHP 500 and a ratio of 1.0. If HP were 0, the float division 0/0
		/// would give NaN.
		/// </summary>
		protected override void Start()
		{
			base.Start();

			// a special case, the boss will start at maxHP given how he HP works (so he doesn't show on hp bar)
			// this is to alliviate some issues
			maxHP = HP;

			hpPercentage = (float)HP / (float)maxHP;
			transform.position = preFightPositions[0].position;

			// make him face player upon starting
			facePlayer = true;
		}


		/// <summary>
		/// hpPercentage is refreshed after base.Update, so it reflects any HP change made there
		/// during the same frame. For example, HP 250 with maxHP 500 gives 0.5.
		/// </summary>
		protected override void Update()
		{
			base.Update();
			hpPercentage = (float)HP / (float)maxHP;
		}

		/// <summary>
		/// Unity calls OnEnable each time the component is enabled, so every re-enable starts
		/// another PreFight and activates the trap again.
		/// </summary>
		void OnEnable()
		{
			if (debugThis)
			{
				Debug.Log("On enabled, this boss will enter the stage and trigger a trap");
			}

			// Start the pre fight, which activates the trap
			StartCoroutine(PreFight());
		}

		/// <summary>
		/// Smooths the blend-tree inputs toward currentVel instead of snapping to it. Each frame
		/// the lerp factor is Time.deltaTime * 1.5. At 60 fps that is about 0.025, so animVel
		/// covers about 2.5% of the remaining gap per frame. The z component drives ForwardVel and
		/// the x component drives SideVel.
		/// </summary>
		protected override void AnimUpdate()
		{
			base.AnimUpdate();




			animVelTarget = currentVel;

			animVel = Vector3.Lerp(animVel, animVelTarget, Time.deltaTime * 1.5f);

			bossAnim.SetFloat("ForwardVel", animVel.z);
			bossAnim.SetFloat("SideVel", animVel.x);
		}

		/// <summary>
		/// Fresh enumerators are created here so that EndBossFight and StopPatterns have non-null
		/// instances to stop even before a stage has started its pattern. Only mainBossLoop is
		/// started; the battle loop starts the patterns itself.
		/// </summary>
		public override void BeginBossFight()
		{
			base.BeginBossFight();

			mainBossLoop = BossBattle();

			pattern01 = Pattern01();
			pattern02 = Pattern02();
			pattern03 = Pattern03();

			StartCoroutine(mainBossLoop);
		}

		/// <summary>
		/// Stops the battle loop first, so it cannot restart a pattern in the same frame. It then
		/// stops all three pattern coroutines and clears bom's pending orders before the base
		/// teardown runs.
		/// </summary>
		public override void EndBossFight()
		{

			StopCoroutine(mainBossLoop);
			StopCoroutine(pattern01);
			StopCoroutine(pattern02);
			StopCoroutine(pattern03);


			bom.ClearOrders();

			base.EndBossFight();
		}

		/// <summary>
		/// Orders are cleared on every death, so the current attack chain stops whatever stage it
		/// is in. The fight ends only on the last stage. For example, with bossStages = 3 the last
		/// index is 2, so death while currentBossStage is 2 calls EndBossFight, and death on stage
		/// 0 or 1 does not.
		/// </summary>
		protected override void Die()
		{

			bom.ClearOrders();

			// when we run out of stages, end the boss battle
			if (currentBossStage >= bossStages - 1)
			{
				EndBossFight();
			}

			base.Die();
		}

		/// <summary>
		/// Stops the three pattern coroutines and clears bom's queue, but leaves mainBossLoop
		/// running. The battle loop can therefore keep polling currentBossStage.
		/// </summary>
		protected override void StopPatterns()
		{
			base.StopPatterns();

			StopCoroutine(pattern01);
			StopCoroutine(pattern02);
			StopCoroutine(pattern03);


			bom.ClearOrders();
		}


		///
		/// PATTERN ROUTINES


		IEnumerator PreFight()
		{
			// Code before the first yield runs synchronously inside OnEnable's StartCoroutine
			// call, so invincibility and placement take effect immediately. invincible is not
			// cleared here; BossBattle clears it after its opening three-second wait.
			if (debugThis)
			{
				Debug.Log("BOSS: Prefight setup");
			}

			invincible = true;
			transform.position = preFightPositions[0].position;

			// make him face player upon starting
			facePlayer = true;

			//wait for everything to initialize
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			// Activated after a 0.5 second wait run through bom. The trap's own behaviour is
			// defined in the Trap class.
			PreFightTrap.Activate();

			if (debugThis)
			{
				Debug.Log("BOSS: Prefight Complete");
			}
			yield return null;
		}

		IEnumerator BossBattle()
		{
			if (debugThis)
			{
				Debug.Log("Boss: Beginning fight");
			}


			// runningAPattern starts false so the first stage loop launches Pattern01 on its first
			// pass. The three seconds of invincibility before it give an opening grace period.
			runningAPattern = false;
			invincible = true;
			yield return new WaitForSeconds(3.0f);
			invincible = false;

			// While debugPattern stays true, this loop keeps running DebugPattern01 and never
			// reaches the stages. Turning debugPattern off lets the fight continue from stage 0.
			while (debugPattern)
			{

				yield return StartCoroutine(DebugPattern01());
				yield return null;
			}

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_SM1_p1", I2SaP + "PATTERN_SUBTITLE_SM1_p1", I2SaP + "PATTERN_TYPE_SM1_p1", 2, 0.50f);
			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssSwordA01, 1.0f));
			SpellCard(35f);
			// Polls once per frame. currentBossStage is advanced outside this method, and the loop
			// exits when it does. While the stage is unchanged, a finished pattern sets
			// runningAPattern to false, and the next frame builds a new enumerator and starts the
			// pattern again. A fresh enumerator is needed because a C# iterator that has already
			// run to completion cannot be restarted.
			while (currentBossStage == 0)
			{
				if (!runningAPattern)
				{
					StopCoroutine(pattern01);
					pattern01 = Pattern01();
					// StartCoroutine runs Pattern01 up to its first yield before returning, so the
					// pattern has already set runningAPattern itself. The assignment on the next
					// line simply keeps the flag true.
					StartCoroutine(pattern01);
					runningAPattern = true;
				}


				yield return null;
			}

			if (debugThis)
			{
				Debug.Log("Stage 1 complete");
			}

			// Between stages the boss is invincible for three seconds while the old pattern may
			// still be running. Only after that window are the orders cleared, the old pattern
			// stopped and the flag reset, so the next stage's restart check sees false.
			invincible = true;
			yield return new WaitForSeconds(3.0f);
			invincible = false;

			bom.ClearOrders();
			StopCoroutine(pattern01);
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_SM2_p1", I2SaP + "PATTERN_SUBTITLE_SM1_p2", I2SaP + "PATTERN_TYPE_SM1_p2", 2);
			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssSwordA02, 1.0f));
			SpellCard(35f);

			// Works the same way as the stage 0 loop, but restarts Pattern02 while
			// currentBossStage is 1.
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
				Debug.Log("Stage 2 complete");
			}

			invincible = true;
			yield return new WaitForSeconds(3.0f);
			invincible = false;

			bom.ClearOrders();
			StopCoroutine(pattern02);
			runningAPattern = false;

			WitchThiefBehaviour.guiManager.gameUI.DisplayTitle(I2SaP + "PATTERN_TITLE_SM1_p3", I2SaP + "PATTERN_SUBTITLE_SM1_p3", I2SaP + "PATTERN_TYPE_SM1_p3", 2);
			StartCoroutine(WitchThiefBehaviour.audioController.PlaySFXDelay(WitchThiefBehaviour.audioController.sfx_BossSpellShout, 0.05f, WitchThiefBehaviour.audioController.ssSwordA03, 1.0f));
			SpellCard(35f);

			// Works the same way as the stage 0 loop, but restarts Pattern03 while
			// currentBossStage is 2.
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
				Debug.Log("Stage 3 complete");
			}


			// After the last stage, nothing restarts a pattern and the coroutine ends. Death on
			// the last stage normally ends the fight through Die before this point is reached.
			invincible = true;
			yield return new WaitForSeconds(3.0f);
			invincible = false;

			bom.ClearOrders();
			StopCoroutine(pattern03);
			runningAPattern = false;

			Debug.Log("Boss has completed its battle loop and thus has nothing to do.");

			yield return null;
		}

		/// <summary>
		/// Stage 1 attack chain with four sections: circular bursts along positions 0–3 (two
		/// rounds), a strafe from position 3 to 0 (three rounds), a machine-gun sweep from two
		/// corners, and laser slashes from position 4 (two rounds). Yielding on bom.StartCoroutine
		/// makes the pattern wait for that order to finish. A face order started without a yield
		/// runs alongside the following move or wait.
		/// </summary>
		IEnumerator Pattern01()
		{
			runningAPattern = true;

			if (debugThis)
			{
				Debug.Log("Boss: Starting Pattern01 ");
			}

			// The count set here is replaced before it is read; each section sets its own repeat
			// count.
			int repeatCount = 1;
			facePlayer = false;
			repeatCount = 2;
			while (repeatCount > 0)
			{
				if (debugThis)
				{
					Debug.Log("Boss: 01 Circular Bursts");
				}

				// Each section turns canTurn off on positionRotationObject for its duration and
				// turns it back on at the end, so the explicit face and rotate orders are what
				// control the boss's heading.
				positionRotationObject.canTurn = false;



				yield return null;

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
				bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[0], 10));
				yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
				// The emitter is parented to the boss's transform, so it travels with the boss
				// through the next three moves until ClearEmitters at the end of the round.
				bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1CircleShot, transform, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[1].position, 15f));
				bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[1], 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[2].position, 15f));
				bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[2], 30f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15f));
				bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[3], 30f));
				yield return bom.StartCoroutine(bom.Order_Wait(1f));


				ClearEmitters();
				repeatCount--;
				positionRotationObject.canTurn = true;
				yield return null;
			}

			repeatCount = 3;
			while (repeatCount > 0)
			{

				if (debugThis)
				{
					Debug.Log("Boss: 02 Targeted Strafe");
				}

				positionRotationObject.canTurn = false;
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15f));
				bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[3], 30f));
				yield return bom.StartCoroutine(bom.Order_Wait(1f));

				// Spawned after the boss has reached position 3, so the strafe emitter fires
				// during the move back to position 0.
				bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1StrafeMachinegun, transform, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
				bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[0], 30f));
				yield return bom.StartCoroutine(bom.Order_Wait(1f));


				ClearEmitters();
				repeatCount--;
				positionRotationObject.canTurn = true;
				yield return null;
			}


			if (debugThis)
			{
				Debug.Log("Boss: 03 Corner Machine Gun");
			}

			positionRotationObject.canTurn = false;

			yield return null;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[0].position, 15f));
			yield return bom.StartCoroutine(bom.Order_Wait(1f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[0], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
			// Spawned after the face order has finished, so the sweep begins from the facing
			// toward position 0. The rotation order then takes -90 as its angle argument, and the
			// emitter keeps firing for another 0.4 s before it is cleared.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1DirectMachinegun, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_RotateOverTime(-90, 10));
			yield return bom.StartCoroutine(bom.Order_Wait(0.4f));
			ClearEmitters();

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[3].position, 15f));
			yield return bom.StartCoroutine(bom.Order_Wait(1f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[3], 30f));
			// The second corner uses the same steps mirrored: it starts from position 3 and the
			// rotation order takes +90.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s1DirectMachinegun, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_RotateOverTime(90, 10));
			yield return bom.StartCoroutine(bom.Order_Wait(0.4f));

			ClearEmitters();
			positionRotationObject.canTurn = true;

			yield return null;

			repeatCount = 2;
			while (repeatCount > 0)
			{

				if (debugThis)
				{
					Debug.Log("Boss: 04 Sword Lasers");
				}

				positionRotationObject.canTurn = false;
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage1Positions[4].position, 15f));
				yield return bom.StartCoroutine(bom.Order_Wait(1f));
				yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage1Positions[4], 30f));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				// turn and fire laser
				yield return bom.StartCoroutine(bom.Order_RotateOverTime(15, 10));
				bom.StartCoroutine(bom.Order_SpawnEmitter(s1LaserBeamSlash, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				// turn and fire laser
				yield return bom.StartCoroutine(bom.Order_RotateOverTime(-15, 10));
				bom.StartCoroutine(bom.Order_SpawnEmitter(s1LaserBeamSlash, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));
				// turn and fire laser
				yield return bom.StartCoroutine(bom.Order_RotateOverTime(-15, 10));
				bom.StartCoroutine(bom.Order_SpawnEmitter(s1LaserBeamSlash, Vector3.up));
				yield return bom.StartCoroutine(bom.Order_Wait(0.5f));


				repeatCount--;
				positionRotationObject.canTurn = true;
				yield return null;
			}



			// Clearing orders here stops any face orders still running that were started without a
			// yield. Only after that does the flag drop, and the battle loop restarts the pattern
			// on the next frame.
			bom.ClearOrders();

			if (debugThis)
			{
				Debug.Log("Boss: Completed Pattern01 ");
			}

			runningAPattern = false;
			yield return null;
		}

		/// <summary>
		/// Stage 2 attack chain. The boss tracks the player while circling a 24-point loop twice
		/// with a tri-shot emitter. It then fires two sword walls, three circle-targeted bursts and
		/// a random-sword emitter anchored at stage2Positions[27].
		/// </summary>
		IEnumerator Pattern02()
		{
			runningAPattern = true;

			if (debugThis)
			{
				Debug.Log("Boss: Starting Pattern02 ");
			}

			int repeatCount = 1;

			facePlayer = true;

			positionRotationObject.canTurn = false;

			yield return null;

			// The move to the loop's start uses speed 30. The laps themselves use 25.
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[0].position, 30f));

			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			// Parented to the boss, so the tri-shot keeps firing through both laps until the
			// ClearEmitters after the loop.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2TriShot, transform, Vector3.up));

			repeatCount = 2;
			// Each lap visits positions 1 through 23 in order and returns to 0. Two laps means 48
			// awaited move orders.
			while (repeatCount > 0)
			{
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[1].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[2].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[3].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[4].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[5].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[6].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[7].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[8].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[9].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[10].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[11].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[12].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[13].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[14].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[15].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[16].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[17].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[18].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[19].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[20].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[21].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[22].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[23].position, 25f));
				yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[0].position, 25f));


				repeatCount--;
				yield return null;
			}

			ClearEmitters();
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));


			// facePlayer is switched off before the aimed sections so the face and rotate orders
			// set the heading. canTurn is true for exactly one frame between the two yields before
			// it is disabled again.
			facePlayer = false;
			positionRotationObject.canTurn = true;

			yield return null;
			positionRotationObject.canTurn = false;

			yield return null;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[24].position, 15f));
			yield return bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage2Positions[24], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			// The rotation orders take -15 and then +30, with one sword wall spawned after each,
			// so the two walls are spawned from different headings.
			yield return bom.StartCoroutine(bom.Order_RotateOverTime(-15, 10));
			bom.StartCoroutine(bom.Order_SpawnEmitter(s2LongSwordWalls, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));

			yield return bom.StartCoroutine(bom.Order_RotateOverTime(30, 10));
			bom.StartCoroutine(bom.Order_SpawnEmitter(s2LongSwordWalls, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(0.5f));


			positionRotationObject.canTurn = true;


			yield return null;
			positionRotationObject.canTurn = false;

			yield return null;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[25].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage2Positions[25], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			// Spawned once at position 25. The face orders that follow run alongside one-second
			// waits.
			bom.StartCoroutine(bom.Order_SpawnEmitter(s2CircleTargeted, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[25].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage2Positions[26], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[25].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage2Positions[25], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));



			ClearEmitters();
			positionRotationObject.canTurn = true;

			yield return null;
			positionRotationObject.canTurn = false;

			yield return null;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage2Positions[24].position, 15f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));
			// Unlike the other parented emitters, this one is parented to stage2Positions[27]
			// rather than to the boss, so it does not follow the boss's movement.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s2RandomSwords, stage2Positions[27], Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));


			ClearEmitters();
			positionRotationObject.canTurn = true;

			yield return null;


			// Clears any orders still running before runningAPattern drops, in the same way as the
			// end of Pattern01.
			bom.ClearOrders();

			if (debugThis)
			{
				Debug.Log("Boss: Completed Pattern02 ");
			}

			runningAPattern = false;
			yield return null;
		}

		/// <summary>
		/// Stage 3 attack chain. It fires three direct large orbs while tracking the player, then
		/// sword walls, circle-targeted bursts at positions 0, 1 and 2, and three volleys of
		/// targeted lasers. After that come a triple large orb, random swords plus more circle
		/// bursts, and finally a fast trail-slash run through positions 3 to 8 and back to 0.
		/// </summary>
		IEnumerator Pattern03()
		{
			runningAPattern = true;

			if (debugThis)
			{
				Debug.Log("Boss: Starting Pattern03 ");
			}


			int repeatCount = 0;

			facePlayer = true;

			positionRotationObject.canTurn = false;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 15f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			// Three orbs are spawned 1.5 s apart while facePlayer is true.
			bom.StartCoroutine(bom.Order_SpawnEmitter(s3LargeOrbDirect, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(s3LargeOrbDirect, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(1.5f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(s3LargeOrbDirect, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_Wait(1.5f));


			facePlayer = false;
			positionRotationObject.canTurn = true;
			positionRotationObject.canTurn = false;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[1], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			// Parented to the boss, so the sword walls move with it from position 1 to position 2
			// until ClearEmitters.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3SwordWalls, transform, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[2], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			ClearEmitters();
			positionRotationObject.canTurn = true;




			positionRotationObject.canTurn = false;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[0], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(s3CircleTargeted, Vector3.up));



			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[1], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(s3CircleTargeted, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[2], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(s3CircleTargeted, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			ClearEmitters();
			positionRotationObject.canTurn = true;



			positionRotationObject.canTurn = false;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[2], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));


			// Each volley spawns three lasers. Each laser is followed by a 0.25 s wait plus one
			// frame, so a volley lasts a little over 0.75 s. Volleys fire from positions 2, 1 and
			// 0 in that order.
			repeatCount = 3;
			while (repeatCount > 0)
			{
				bom.StartCoroutine(bom.Order_SpawnEmitter(s3LaserTargeted, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
				repeatCount--;
				yield return null;
			}

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[1], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			repeatCount = 3;
			while (repeatCount > 0)
			{
				bom.StartCoroutine(bom.Order_SpawnEmitter(s3LaserTargeted, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
				repeatCount--;
				yield return null;
			}

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[0], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			repeatCount = 3;
			while (repeatCount > 0)
			{
				bom.StartCoroutine(bom.Order_SpawnEmitter(s3LaserTargeted, Vector3.up));

				yield return bom.StartCoroutine(bom.Order_Wait(0.25f));
				repeatCount--;
				yield return null;
			}

			positionRotationObject.canTurn = true;


			positionRotationObject.canTurn = false;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[0], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			// Not followed by a wait, so the boss begins moving to position 2 as soon as the orb
			// is spawned.
			bom.StartCoroutine(bom.Order_SpawnEmitter(s3LargeOrbTri, Vector3.up));

			positionRotationObject.canTurn = true;
			positionRotationObject.canTurn = false;


			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[2].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[2], 30f));

			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));


			// The random swords are parented to stage3Positions[0], so they stay there while the
			// boss moves on. The first of three circle bursts is spawned at the same moment.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3RandomSwords, stage3Positions[0], Vector3.up));
			bom.StartCoroutine(bom.Order_SpawnEmitter(s3CircleTargeted, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[1].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[1], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			bom.StartCoroutine(bom.Order_SpawnEmitter(s3CircleTargeted, Vector3.up));

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[0], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));


			bom.StartCoroutine(bom.Order_SpawnEmitter(s3CircleTargeted, Vector3.up));

			positionRotationObject.canTurn = true;
			positionRotationObject.canTurn = false;

			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[3].position, 15f));
			bom.StartCoroutine(bom.Order_FaceDirectionRoutine(stage3Positions[0], 30f));
			yield return bom.StartCoroutine(bom.Order_Wait(0.25f));


			// The trail slash is parented to the boss, so it follows the run through positions 3–8
			// and back to 0 at speed 40, the fastest movement in these patterns. The first move
			// targets position 3, where the boss already stands.
			bom.StartCoroutine(bom.Order_SpawnParentedEmitter(s3TrailSlash, transform, Vector3.up));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[3].position, 40f));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[4].position, 40f));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[5].position, 40f));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[6].position, 40f));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[7].position, 40f));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[8].position, 40f));
			yield return bom.StartCoroutine(bom.Order_MoveToPositionFlat(stage3Positions[0].position, 40f));
			yield return bom.StartCoroutine(bom.Order_Wait(1.0f));

			positionRotationObject.canTurn = true;


			// Clears the trail slash and any other emitters after the one-second pause at position
			// 0. The orders are then cleared and runningAPattern drops, so the battle loop
			// restarts the pattern.
			ClearEmitters();




			bom.ClearOrders();

			if (debugThis)
			{
				Debug.Log("Boss: Completed Pattern03 ");
			}

			runningAPattern = false;
			yield return null;
		}

		/// <summary>
		/// Only logs when debugThis is set and then finishes after one frame. The debugPattern loop
		/// in BossBattle therefore calls it about once per frame.
		/// </summary>
		IEnumerator DebugPattern01()
		{
			if (debugThis)
			{
				Debug.Log("Boss: Starting DEBUG PATTERN");
			}




			if (debugThis)
			{
				Debug.Log("Boss: Completed DEBUG Pattern");
			}
			yield return null;
		}

	}
}
