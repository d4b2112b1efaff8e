/*
 * Moves a bullet straight, pauses while turning it toward the player, then moves it again at the
 * targeted speed. The Start coroutine advances timer and sets goingStraight and speedMod, and
 * Update reads those fields each frame to choose a speed and translate along the enabled axes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief {
public class BM_MoveOverTimeStraightThenTargeted : BulletModifier {
	[Tooltip("On which axis will this move")]
	public bool x;
	[Tooltip("On which axis will this move")]
  	public bool y;
	[Tooltip("On which axis will this move")]
	public bool z;
	[Tooltip("How quickly will it move when going straight")]
	public float speedStraight;
	[Tooltip("How quickly will it move when targeting")]
  	public float speedTargeted;
	[Tooltip("How long will it last until it turns towards the player")]
	public float straightTime;
	[Tooltip("How long will it last until it turns towards the player")]
  	public float pauseTime;
	[Tooltip("In which space will it translate")]
  	public Space space;
	private float speedMod = 1f;
	private float speedResult;
	private float timer;
	private bool goingStraight = true;

	private IEnumerator Start ()
	{
		speedMod = 1f;

		while(goingStraight) {
			timer += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;

			if(timer >= straightTime) goingStraight = false;

			yield return null;
		}

		// Zeroing speedMod stops all movement during the pause, even though Update has already
		// switched to speedTargeted because goingStraight is false.
		speedMod = 0f;
		timer = 0f;

		// The aim is read only once, so the player's later movement is not followed.
		Vector3 targetRot = Flatten(WitchThiefBehaviour.thePlayer.pos - pos);

		while(timer <= pauseTime) {
			timer += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;

			fwd = Vector3.Lerp(fwd, targetRot, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * 2f);

			yield return null;
		}

		fwd = targetRot;

		speedMod = 1f;

		yield return null;
	}

	private void Update () {
		if(goingStraight) {
			speedResult = speedStraight * (Time.deltaTime * WitchThiefBehaviour.gameTimeScalar) * WitchThiefBehaviour.currentDiffBulletSpeed;
		}
		else {
			speedResult = speedTargeted * (Time.deltaTime * WitchThiefBehaviour.gameTimeScalar) * WitchThiefBehaviour.currentDiffBulletSpeed;
		}

		// speedMod of 0 or 1 gates the step; e.g. speedTargeted 5, frame time 0.02, scalar 1 and
		// difficulty 1 give 0.1 units this frame.
		speedResult = speedResult * speedMod;

		transform.Translate(x ? speedResult : 0f, y ? speedResult : 0f, z ? speedResult : 0f, space);
	}
}
}
