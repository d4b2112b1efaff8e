/*
 * Drives a boss fight as a chain of coroutines. Enabling the object runs PreFight. PreFight places
 * the boss at the first pre-fight position, makes it invincible, and has the order manager bom
 * move it to the second position. It then turns the boss toward the player and activates
 * PreFightTrap. BeginBossFight creates the pattern enumerators and starts BossBattle, which
 * restarts Pattern01 each time it ends while currentBossStage is 0. The runningAPattern flag is
 * shared between BossBattle and the patterns and decides when a new pattern may start.
 * EndBossFight stops the stored enumerators, and Die calls it only on the last stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief {

public class Boss_Template : Boss {

	/*	Boss Template
	*/
	[Space (5)]
	[Header("BOSS STAGE 1 MID")]
	[Tooltip ("The trap that will activate after the prefight movement (Should start a conversation)")]
	public Trap PreFightTrap;

	[Header ("Boss Attacks")]
	public GameObject attack1;

	[Header ("Boss Positions")]
	public Transform[] preFightPositions;
	public Transform[] stage1Positions;
	public Transform[] stage2Positions;
	public Transform[] stage3Positions;

	/// <summary>
	/// Each pattern sets this true when it starts and false when it finishes. BossBattle starts a
	/// fresh pattern only while it is false.
	/// </summary>
	bool runningAPattern = false;
	bool spellCardComplete = false;
	[Tooltip ("The base move speed of the boss.")]
	public float generalMoveSpeed = 25;

	float hpPercentage;
	float spellCardStartTime;

	/// <summary>
	/// These are kept in fields so that EndBossFight and BossBattle can stop the exact instances
	/// that were started. BeginBossFight assigns them.
	/// </summary>
	IEnumerator mainBossLoop;
	IEnumerator pattern01;
	IEnumerator pattern02SpellCard;
	IEnumerator pattern03;


	protected override void Start () {
		base.Start ();
		// maxHP is taken from the starting HP, so hpPercentage starts at 1. For example, with HP
		// 500 the ratio is 500/500 = 1.0, and after a drop to 250 Update computes 0.5.
		maxHP = HP;
		hpPercentage = (float)HP / (float)maxHP;
		// This needs at least one pre-fight position, and PreFight also reads index 1, so the
		// array needs two.
		this.transform.position = preFightPositions [0].position;
	}

	protected override void Update () {
		base.Update ();
		hpPercentage = (float)HP / (float)maxHP;
		
	}

	void OnEnable () {
		if (debugThis) {
			Debug.Log ("On enabled, this boss will enter the stage and trigger a trap");
		}
		// The entrance replays every time the component is enabled, not only on the first load.
		StartCoroutine (PreFight ());
	}

	protected override void AnimUpdate () {
		base.AnimUpdate ();
		animVelTarget = currentVel;
		// This eases the animation velocity toward the real velocity instead of snapping to it. At
		// 60 fps the lerp factor is about 1/60 × 1.5 = 0.025 per frame.
		animVel = Vector3.Lerp (animVel, animVelTarget, Time.deltaTime * 1.5f);
		bossAnim.SetFloat ("ForwardVel", animVel.z);
		bossAnim.SetFloat ("SideVel", animVel.x);
	}

	public override void BeginBossFight () {
		base.BeginBossFight ();
		mainBossLoop = BossBattle ();
		pattern01 = Pattern01 ();
		pattern02SpellCard = Pattern02SpellCard ();
		pattern03 = Pattern03 ();
		StartCoroutine (mainBossLoop);
	}

	public override void EndBossFight () {
		// The coroutines are stopped before the base teardown runs, so no pattern keeps acting
		// after the fight ends.
		StopCoroutine (mainBossLoop);
		StopCoroutine (pattern01);
		StopCoroutine (pattern02SpellCard);
		StopCoroutine (pattern03);
		base.EndBossFight ();
	}

	protected override void Die () {
		// Only a death on the final stage (index bossStages - 1) ends the fight before the base
		// death logic runs.
		if (currentBossStage >= bossStages - 1) {
			EndBossFight ();
		}
		base.Die ();
	}

	IEnumerator PreFight () {
		if (debugThis) {
			Debug.Log ("BOSS: Prefight setup");
		}
		this.transform.position = preFightPositions [0].position;
		invincible = true;
		facePlayer = false;
		// The yield waits until the move order completes, and only then does the boss face the
		// player and spring the trap.
		yield return StartCoroutine (bom.Order_MoveToPosition (preFightPositions [1].position, generalMoveSpeed));
		facePlayer = true;
		PreFightTrap.Activate ();
		if (debugThis) {
			Debug.Log ("BOSS: Prefight Complete");
		}
		yield return null;
	}

	IEnumerator BossBattle () {
		if (debugThis) {
			Debug.Log ("Boss: Beginning fight");
		}
		runningAPattern = false;
		invincible = true;
		yield return new WaitForSeconds (3f);
		invincible = false;

		// While debugPattern is set, this loop repeats the debug pattern forever and the stage
		// logic below is never reached.
		while (debugPattern) {
			yield return StartCoroutine (DebugPattern01 ());
			yield return null;
		}

		guiManager.gameUI.DisplayTitle ("Flame Spire", "Spiral of bullets", "Spell", 2f);
		// This polls every frame. When the running pattern clears runningAPattern, the old
		// enumerator is stopped and a new Pattern01 is built, because a finished enumerator cannot
		// be started again.
		while (currentBossStage ==0) {
			if (runningAPattern == false) {
				StopCoroutine (pattern01);
				pattern01 = Pattern01 ();
				runningAPattern = true;
				StartCoroutine (pattern01);
			}
			yield return null;
		}
		if (debugThis) {
			Debug.Log ("Stage 1 complete");
		}
		// The boss is invincible for 3 seconds between stages. The pattern is stopped afterwards
		// and the flag is reset.
		invincible = true;
		yield return new WaitForSeconds (3f);
		invincible = false;
		StopCoroutine (pattern01);
		runningAPattern = false;

		Debug.Log ("Boss has completed its battle loop and thus has nothing to do.");
		yield return null;
	}

	IEnumerator PatternEntrance () {
		runningAPattern = true;
		if (debugThis) { Debug.Log ("Boss: Starting PatternEntrance "); }





		if (debugThis) { Debug.Log ("Boss: Completed PatternEntrance "); }
		runningAPattern = false;
		yield return null;
	}

	IEnumerator Pattern01 () {
		runningAPattern = true;
		if (debugThis) { Debug.Log ("Boss: Starting Pattern01 "); }





		if (debugThis) { Debug.Log ("Boss: Completed Pattern01 "); }
		runningAPattern = false;
		yield return null;
	}

	IEnumerator Pattern02SpellCard () {
		runningAPattern = true;
		if (debugThis) { Debug.Log ("Boss: Starting Pattern02SpellCard "); }





		if (debugThis) { Debug.Log ("Boss: Completed Pattern02SpellCard "); }
		runningAPattern = false;
		// This marks that the spell card ran to its end, in addition to clearing the running flag.
		spellCardComplete = true;
		yield return null;
	}

	IEnumerator Pattern03 () {
		runningAPattern = true;
		if (debugThis) { Debug.Log ("Boss: Starting Pattern03 "); }





		if (debugThis) { Debug.Log ("Boss: Completed Pattern03 "); }
		runningAPattern = false;
		yield return null;
	}

	IEnumerator DebugPattern01 () {
		if (debugThis) { Debug.Log ("Boss: Starting DEBUG PATTERN"); }





		if (debugThis) { Debug.Log ("Boss: Completed DEBUG Pattern"); }
		yield return null;
	}


}
}
