/*
 * Provides reusable coroutine "orders" for a boss: moving, curving, turning, rotating,
 * teleporting, spawning emitters, summoning, waiting and charging. Each order acts on myBoss or on
 * a given transform and scales its timing by gameTimeScalar. Callers chain orders with yield
 * return StartCoroutine. An order finishes when its distance, angle or timer condition is met, and
 * then yields one more frame. ClearOrders stops only the coroutines started on this component,
 * including the nested orders it starts itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief {
	public class BossOrderManager : WitchThiefBehaviour {
		public Boss myBoss;
	

	
		public void ClearOrders () {
			if (myBoss.debugThis) {
				Debug.Log ("BOM clearing orders");
			}
			StopAllCoroutines ();
		}

		public IEnumerator Order_MoveToPosition (Vector3 targetPosition, float moveSpeed) {
			if (debugThis) { Debug.Log ("ORDER: Move to Position"); }
			float currentDistanceToPosition = 0f;
			// The Lerp moves a fixed fraction of the remaining distance each frame, so the boss
			// slows as it nears the target. At speed 25 and 60 fps the fraction is about 0.42, so
			// 10 units shrinks to about 5.8 and then 3.4. Once the distance is within 0.1, the
			// position snaps exactly to the target.
			currentDistanceToPosition = Vector3.Distance (myBoss.pos, targetPosition);
			while (currentDistanceToPosition > .1f)
			{
				currentDistanceToPosition = Vector3.Distance (myBoss.pos, targetPosition);
				myBoss.transform.position = Vector3.Lerp (myBoss.pos, targetPosition, Time.deltaTime * gameTimeScalar * moveSpeed);
				yield return null;
			}
			myBoss.transform.position = targetPosition;

			if (debugThis) { Debug.Log ("ORDER COMPLETED: Move to Position"); }
			yield return null;
		}

		public IEnumerator Order_MoveToPositionFlat (Vector3 targetPosition, float moveSpeed = 25f) {
			if (debugThis) { Debug.Log ("ORDER: Move to Position FLAT"); }
			// The target takes the boss's current height, so the boss moves only horizontally.
			// MoveTowards gives a constant speed: at 25 units per second, 10 units takes about 0.4
			// seconds.
			targetPosition.y = myBoss.transform.position.y;
			float currentDistanceToPosition = 0f;
			float threshold = .1f;
			currentDistanceToPosition = Vector3.Distance (myBoss.pos, targetPosition);
			while (currentDistanceToPosition > threshold)
			{
				currentDistanceToPosition = Vector3.Distance (myBoss.pos, targetPosition);
				myBoss.transform.position = Vector3.MoveTowards (myBoss.transform.position, targetPosition, Time.deltaTime * gameTimeScalar * moveSpeed);
				yield return null;
			}

			if (debugThis) { Debug.Log ("ORDER COMPLETED: Move to Position FLAT"); }
			yield return null;
		}

		public IEnumerator Order_MoveOtherToPositionFlat (Transform entity, Vector3 targetPosition, float moveSpeed) {
			if (debugThis) { Debug.Log ("ORDER: Move " + entity.name + " to Position FLAT"); }
			// This is the same flat constant-speed move, applied to an arbitrary transform at its
			// own height.
			targetPosition.y = entity.position.y;
			float currentDistanceToPosition = 0f;
			float threshold = .1f;
			currentDistanceToPosition = Vector3.Distance (entity.position, targetPosition);
			while (currentDistanceToPosition > threshold)
			{
				currentDistanceToPosition = Vector3.Distance (entity.position, targetPosition);
				entity.position = Vector3.MoveTowards (entity.position, targetPosition, Time.deltaTime * gameTimeScalar * moveSpeed);
				yield return null;
			}

			if (debugThis) { Debug.Log ("ORDER COMPLETED:  Move " + entity.name + " to Position FLAT"); }
			yield return null;
		}

		/// <summary>
		/// This traces a quadratic Bezier in XZ. At t = 0.5 the point is 0.25·start +
		/// 0.5·curvePoint + 0.25·end. curveTime advances by moveSpeed per game second, so moveSpeed
		/// 0.5 takes 2 seconds. Y keeps the boss's starting height until the final snap to endPos.
		/// </summary>
		public IEnumerator Order_MoveAlongCurve (Vector3 startPos, Vector3 endPos, Vector3 curvePoint, float moveSpeed) {
			if (debugThis) { Debug.Log ("ORDER: Move along Curve"); }
			float currentDistanceToPosition = 0f;
			float curveTime = 0;
			Vector3 newPos = myBoss.pos;
			currentDistanceToPosition = Vector3.Distance (myBoss.pos, endPos);
			Vector3 targetPostionDirection = SuperBehaviour.Flatten (endPos - myBoss.pos).normalized;
			while (curveTime < 1)
			{
				//update out distance and direction
				currentDistanceToPosition = Vector3.Distance (myBoss.pos, endPos);
				targetPostionDirection = SuperBehaviour.Flatten (endPos - myBoss.pos);
				targetPostionDirection = targetPostionDirection.normalized;
				curveTime += Time.deltaTime * gameTimeScalar * moveSpeed;
				if (curveTime > 1)
				{
					curveTime = 1;
				}
				newPos.x = (1 - curveTime) * (1 - curveTime) * startPos.x + 2 * curveTime * (1 - curveTime) * curvePoint.x + curveTime * curveTime *endPos.x;
				newPos.z = (1 - curveTime) * (1 - curveTime) * startPos.z + 2 * curveTime * (1 - curveTime) * curvePoint.z + curveTime * curveTime *endPos.z;
				myBoss.pos = newPos;
				yield return null;
			}
			myBoss.pos = endPos;
			if (debugThis) { Debug.Log ("ORDER COMPLETED: Move along Curve"); }
			yield return null;
		}

		/// <summary>
		/// This makes two Bezier legs: start to curvePoint, then curvePoint to end. The first leg's
		/// control point is 10 units ahead of start's forward and the second leg's is 10 units
		/// ahead of end's forward. As a result, the path leaves and arrives along those facings.
		/// </summary>
		public IEnumerator Order_MoveAlongCurveTight (Transform startPos, Transform endPos, Vector3 curvePoint, float moveSpeed) {
			if (debugThis) { Debug.Log ("ORDER: Move along Curve Tight"); }
			Vector3 tempControlPoint = startPos.position + startPos.forward * 10f;
			yield return StartCoroutine (Order_MoveAlongCurve (startPos.position, curvePoint, tempControlPoint, moveSpeed));
			tempControlPoint = endPos.position + endPos.forward * 10f;
			yield return StartCoroutine (Order_MoveAlongCurve (curvePoint, endPos.position, tempControlPoint, moveSpeed));
			myBoss.pos = endPos.position;
			if (debugThis) { Debug.Log ("ORDER COMPLETED: Move along Curve"); }
			yield return null;
		}

		/// <summary>
		/// This is the same Bezier path as Order_MoveAlongCurve, but it moves the given transform.
		/// It snaps to endPos at the end.
		/// </summary>
		public IEnumerator Order_MoveOtherAlongCurve (Transform entity, Vector3 startPos, Vector3 endPos, Vector3 curvePoint, float moveSpeed) {
			if (debugThis) { Debug.Log ("ORDER: Move along Curve"); }
			float currentDistanceToPosition = 0f;
			float curveTime = 0;
			Vector3 newPos = entity.position;
			currentDistanceToPosition = Vector3.Distance (entity.position, endPos);
			Vector3 targetPostionDirection = SuperBehaviour.Flatten (endPos - entity.position).normalized;
			while (curveTime < 1)
			{
				//update out distance and direction
				currentDistanceToPosition = Vector3.Distance (entity.position, endPos);
				targetPostionDirection = SuperBehaviour.Flatten (endPos - entity.position);
				targetPostionDirection = targetPostionDirection.normalized;
				curveTime += Time.deltaTime * gameTimeScalar * moveSpeed;
				if (curveTime > 1)
				{
					curveTime = 1;
				}
				newPos.x = (1 - curveTime) * (1 - curveTime) * startPos.x + 2 * curveTime * (1 - curveTime) * curvePoint.x + curveTime * curveTime * endPos.x;
				newPos.z = (1 - curveTime) * (1 - curveTime) * startPos.z + 2 * curveTime * (1 - curveTime) * curvePoint.z + curveTime * curveTime * endPos.z;
				entity.position = newPos;
				yield return null;
			}
			entity.position = endPos;
			if (debugThis) { Debug.Log ("ORDER COMPLETED: Move along Curve"); }
			yield return null;
		}

		/// <summary>
		/// The sequence plays the start animation, waits 1 via WaitForGameTime, and parks the boss
		/// 50 units below the origin for teleportHoldDelay. It then places the boss at newLocation
		/// and plays the end animation with a 0.85 wait.
		/// </summary>
		public IEnumerator Order_TeleportBoss (Transform newLocation, float teleportHoldDelay) {
			if (debugThis) { Debug.Log ("ORDER: Teleport Boss"); }
			myBoss.bossAnim.Play ("TeleportStart");
			yield return StartCoroutine (WaitForGameTime (1));
			myBoss.transform.position = Vector3.zero + Vector3.down * 50f; 
			yield return StartCoroutine (WaitForGameTime (teleportHoldDelay)); 
			myBoss.transform.position = newLocation.position;
			myBoss.bossAnim.Play ("TeleportEnd");
			yield return StartCoroutine (WaitForGameTime (.85f));
			if (debugThis) { Debug.Log ("ORDER COMPLETED: Teleport Boss"); }
			yield return null;
		}

		public IEnumerator Order_FacePlayer () {
			if (debugThis) { Debug.Log ("ORDER: Face Player"); }
			// The target direction is sampled once, so player movement during the turn is not
			// followed. The loop eases fwd toward it until the angle is within 1 degree.
			Vector3 targetRot = SuperBehaviour.Flatten (thePlayer.pos - myBoss.pos);
			float playerAngle = Vector3.Angle (myBoss.fwd, targetRot);
			while (playerAngle > 1)
			{
				myBoss.fwd = Vector3.Lerp (myBoss.fwd, targetRot, Time.deltaTime * gameTimeScalar * myBoss.facingSpeed * 2f);
				playerAngle = Vector3.Angle (myBoss.fwd, targetRot);
				yield return null;
			}

			if (debugThis) { Debug.Log ("ORDER COMPLETED: Face Player"); }
			yield return null;
		}

		public IEnumerator Order_FaceDirectionRoutine (Transform transformDirection, float trackingSpeed) {
			if (debugThis) { Debug.Log ("ORDER: Face Direction"); }
			Vector3 direction = transformDirection.forward;
			while (Vector3.Angle (myBoss.fwd, direction) > 2.5f)
			{
				// The tracking speed is multiplied by 10, and the turn ends with a snap once the
				// boss is within 2.5 degrees. The direction is read from the transform only at the
				// start.
				myBoss.fwd = Vector3.Lerp (myBoss.fwd, direction, Time.deltaTime * gameTimeScalar * myBoss.facingSpeed * (trackingSpeed * 10f));
				yield return null;
			}
			myBoss.fwd = direction;

			if (debugThis) {
				Debug.Log ("ORDER COMPLETED: Face Direction");
			}
			yield return null;
		}

		public IEnumerator Order_RotateOverTime (float rotateAmount, float rotateSpeed) {
			if (debugThis) { Debug.Log ("ORDER: Rotate Over Time"); }
			Vector3 currentRot = myBoss.transform.rotation.eulerAngles;
			Vector3 targetRot = myBoss.transform.rotation.eulerAngles;
			targetRot.y += rotateAmount;

			Quaternion tempQuat = Quaternion.Euler (currentRot);

			float angleDiff = targetRot.y - currentRot.y;
			float step = 0f;

			float startTime = Time.time;
			while (angleDiff > 1 || angleDiff < -1)
			{
				angleDiff = targetRot.y - currentRot.y;
				// Each frame the y rotation changes by min(dt·scalar·speed, |diff|/10)·10, so it
				// never passes the target. For example, 90 degrees at speed 30 and 60 fps moves 5
				// degrees per frame, about 18 frames in total. The X and Z angles are kept.
				step = Mathf.Min (Time.deltaTime * gameTimeScalar * rotateSpeed, Mathf.Abs (angleDiff) / 10f);
				if (angleDiff > 1)
				{
					currentRot.y += step * 10f; ;
				}
				else if (angleDiff < -1)
				{
					currentRot.y -= step * 10f;
				}
				tempQuat = Quaternion.Euler (currentRot);
				myBoss.transform.rotation = tempQuat;

				yield return null;
			}

			if (debugThis) {
				Debug.Log ("ORDER COMPLETED: Rotate Over Time");
				Debug.Log ("Rotate Time was: " + (Time.time - startTime));
			}
			yield return null;
		}

		public IEnumerator Order_RotateAroundPoint (Vector3 rotatePivot, float rotateSpeed, float rotateDuration) {
			if (debugThis) { Debug.Log ("ORDER: Rotate Around Point"); }
			float rotateTimer = rotateDuration;
			// The countdown is in game time, and the test is >= 0, so even a zero duration runs
			// one frame. RotateAround orbits the boss around a vertical axis through the pivot at
			// rotateSpeed degrees per game second, which turns both its position and its facing.
			while (rotateTimer >= 0) {
				rotateTimer -= Time.deltaTime * gameTimeScalar;
				myBoss.transform.RotateAround (rotatePivot, Vector3.up, (rotateSpeed * (Time.deltaTime * gameTimeScalar)));
				yield return null;
			}

			if (debugThis) { Debug.Log ("ORDER COMPLETED: Rotate Around Point"); }
			yield return null;
		}

		public	IEnumerator Order_SpawnEmitter (GameObject go, Vector3 positionOffset) {
			if (debugThis) { Debug.Log ("ORDER: Spawn Emitter " + go.name); }
			// The emitter spawns at the boss position plus the offset and is recorded in the
			// boss's emitterList.
			GameObject newEmitter = Instantiate (go, myBoss.pos + positionOffset, rot);
			myBoss.emitterList.Add (newEmitter);
			if (debugThis) { Debug.Log ("ORDER COMPLETED: Spawn Emitter " + go.name); }
			yield return null;
		}

		public IEnumerator Order_SpawnParentedEmitter (GameObject go, Transform parent, Vector3 positionOffset) {
			if (debugThis) { Debug.Log ("ORDER: Spawn Parented Emitter " + go.name); }
			// Parenting makes the emitter follow the parent's movement. It starts at the parent's
			// rotation.
			GameObject newEmitter = Instantiate (go, parent.position + positionOffset, parent.rotation, parent) as GameObject;
			myBoss.emitterList.Add (newEmitter);
			if (debugThis) { Debug.Log ("ORDER COMPLETED: Spawn Parented Emitter " + go.name); }
			yield return null;
		}

		public IEnumerator Order_SummonEntity (GameObject go, Transform spawnLocation) {
			bool canSummon = true;
			if (debugThis) { Debug.Log ("ORDER: Summon Entity " + go.name); }
			// The summon is skipped if any collider within 2 units of the spawn point has an
			// Entity component on its own GameObject.
			foreach (Collider g in Physics.OverlapSphere (spawnLocation.position, 2f)) {
				if (g.GetComponent<Entity>()) {
					canSummon = false;
				}
			}
			if (canSummon) {
				Instantiate (go, spawnLocation.position, spawnLocation.rotation);
			}

			if (debugThis) { Debug.Log ("ORDER COMPLETED: Summon Entity " + go.name); }
			yield return null;
		}

		public IEnumerator Order_Wait (float waitTime) {
			float t = waitTime;
			if (debugThis) { Debug.Log ("ORDER: Wait"); }
			// The time counts down in game time. A non-positive waitTime skips the loop, leaving
			// only the final one-frame yield.
			while (t > 0)
			{
				t -= Time.deltaTime * gameTimeScalar;
				yield return null;
			}

			if (debugThis) { Debug.Log ("ORDER COMPLETED: Wait"); }
			yield return null;
		}

		public IEnumerator Order_ChargePlayerForXTime (float chargeSpeed, float pauseTime, int chargeCount = 1) {
			if (debugThis) { Debug.Log ("ORDER: Charge Player"); }
			int chargeCounter = chargeCount;
			while (chargeCounter > 0) {
				// Each charge heads to the player's position as it was when that charge began,
				// moving flat at chargeSpeed, and then pauses. If the player is dead, the counter
				// is set to 0, and the decrement then ends the loop. With chargeCount 3 the boss
				// charges three times unless the player dies first.
				yield return StartCoroutine (Order_MoveToPositionFlat (thePlayer.pos, chargeSpeed));
				yield return StartCoroutine (Order_Wait (pauseTime));
				if (thePlayer.currentPlayerState == Player.playerState.Dead) {
					chargeCounter = 0;
				}
				chargeCounter--;
				yield return null;
			}
			if (debugThis) { Debug.Log ("ORDER COMPLETED: Charge Player"); }
			yield return null;
		}
	}
}
