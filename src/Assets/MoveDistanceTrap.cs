/*
 * Moves one transform toward another's position over several frames once activated, scaling each
 * step by frame time, the game's time scalar and moveSpeed. Both positions are captured when the
 * coroutine starts, so later movement of the target position is ignored.
 */
using UnityEngine;
using System.Collections;
using WitchThief;

public class MoveDistanceTrap : Trap
{
    [Tooltip("The object we will be moving.")]
    public Transform targetObject;
    [Tooltip("The object we will be moving.")]
    public Transform targetPosition;
    [Tooltip("How quickly we will move.")]
    public float moveSpeed;
    private Vector3 currentPos;
    private Vector3 endingPos;

    void Start ()
    {
    }

    public override void Activate ()
    {
        StartCoroutine(MoveObject());
    }

    IEnumerator MoveObject ()
    {
		currentPos = targetObject.position;
	    endingPos = targetPosition.position;

		float t = 0;
		// The loop continues until the object is within 0.1 units and at least one scaled second
		// has passed, so it keeps running for that second even if it arrives at once.
		while ( Vector3.Distance(currentPos, endingPos) > 0.1f || t < 1f)
		{
            // Lerp closes a fraction of the gap, then MoveTowards adds a fixed step, so motion
            // slows near the end yet still arrives. E.g. a step of 0.1 from 10 units away leaves
            // 9, then 8.9.
            currentPos = Vector3.Lerp(currentPos, endingPos, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * moveSpeed);
            currentPos = Vector3.MoveTowards(currentPos, endingPos, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * moveSpeed);
			targetObject.position = currentPos;
			t += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
			yield return null;
		}
		yield return null;
    }
}
