/*
 * Fires rings or arcs of bullets on the XZ plane around the emitter. Each enable starts
 * CircleEmit, which waits startDelay in game time and fires one ring. If repeatFrequency is
 * positive, it then fires further rings at that interval, scaled by the difficulty emit factor,
 * during emitTime windows separated by pauseTime pauses. Each ring takes one from repeatCount and
 * places bulletCount bullets through CirclePosition, each one rotated to face outward from the
 * center. Disabling the object stops the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Will emit in a circular pattern, with options for the radius and center of the circle.
    /// </summary>
	public class Emitter_Circle : Emitter 
	{
        [Header("Circle Emitter Variables")]
        [Tooltip("The radius of the circle emitter.")]
        public float radius = 1;

        /// <summary>
        /// Fraction of 2π spread across the bullets; with 5 bullets at 0.5 the step is 36°, so
        /// bullets sit at 0° to 144°, because the last bullet lands one step short of the arc's
        /// end.
        /// </summary>
        [Tooltip("1 = full circle, 0 = no circle. Controls how much of the circle to use.")]
        [Range(0, 1)]
        public float maxLength = 1;

        [Tooltip("How many bullets to emit, evenly spaced along the circle.")]
        public int bulletCount = 5;

        /// <summary>
        /// Reduced by each ring, the first included, and never restored, so an emitter that is
        /// enabled again carries on from the remaining count.
        /// </summary>
        [Tooltip("How many times should it repeat?")]
        public int repeatCount = 5;

        /// <summary>
        /// Divided by the difficulty factor; zero or less leaves only the single opening ring.
        /// </summary>
        [Tooltip("How frequently to emit. 0 will only emit once.")]
        public float repeatFrequency;

        [Tooltip("How long to emit before pausing")]
        public float emitTime = 1;

        [Tooltip("How long to pause before emitting again")]
        public float pauseTime;

        [Tooltip("How long to delay at the start before emitting")]
        public float startDelay;

        /// <summary>
        /// Measures both the emit window and the pause window, and is reset before each of them.
        /// </summary>
        private float burstTimer;

        /// <summary>
        /// Refreshed before every ring, so a moving emitter fires around where it currently is.
        /// </summary>
        private Vector3 centerPoint;


        //Temporary variables used in the Update.
        private Vector3 tempPos;
        private Quaternion tempRot;

        public override void Start()
        {
            base.Start();
            centerPoint = transform.position;
        }

        void OnEnable()
        {
            StartCoroutine(CircleEmit());
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        IEnumerator CircleEmit()
        {
            yield return StartCoroutine(WaitForGameTime(startDelay));

            // Example: repeatFrequency 0.5 with a factor of 2 gives a ring every 0.25 s of game
            // time.
            var tt = repeatFrequency / WitchThiefBehaviour.currentDiffBulletEmit;

            yield return null;

            EmitAlongCircle();

            if (tt > 0f)
            {
            // repeatCount is checked only after a full emit-and-pause cycle, so a cycle runs its
            // whole emitTime window even after the count reaches zero.
            while (repeatCount > 0)
            {
                burstTimer = 0;
                while (burstTimer < emitTime)
                {
                    burstTimer += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                    if (tt > 0)
                    {

                        tt -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                    }
                    else
                    {
                        EmitAlongCircle();
                        tt = repeatFrequency / WitchThiefBehaviour.currentDiffBulletEmit;
                    }

                    yield return null;
                }

                burstTimer = 0;
                while (burstTimer < pauseTime)
                {
                    burstTimer += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                    yield return null;
                }
                yield return null;
            }
            }
            yield return new WaitForSeconds(2);
        }

        void EmitAlongCircle()
        {
            repeatCount -= 1;
            centerPoint = transform.position;
            for (int i = 0; i < bulletCount; i++)
            {
                tempPos = CirclePosition(i);
                //Sets the rotation to face away from the center of the circle.
                tempRot = Quaternion.FromToRotation(Vector3.forward, tempPos - centerPoint);
                Emit(tempPos, tempRot);
            }
            if (debugThis)
            {
                // Pauses the editor after every ring while debugThis is set.
                Debug.Break();
            }
        }

        //Returns the position of a bullet at a point on the circle based on the bullets ID.
        Vector3 CirclePosition(int iBullet)
        {
            // The angle runs from +X toward +Z, minus rot's yaw in radians, so the ring turns with
            // the emitter; with 4 bullets, bullet 1 sits at π/2 before the yaw is taken off.
            Vector3 newPointPos = centerPoint;
            float t = 0;

            // The two branches differ only in the maxLength factor on the step angle.
            if (maxLength >= 1)
            {
                    if (debugThis)
                    {
                        Debug.Log("Circle emitter emitting a perfect circle");
                    }
                //FROM UNITY FORUMS https://forum.unity.com/threads/drawing-a-circle-arc-with-the-inspector-gizmos.809513/
                //This section draws a full circle
                t = (2 * Mathf.PI) / bulletCount * iBullet;
                t -= (rot.eulerAngles.y * Mathf.Deg2Rad);
                newPointPos.x += radius * Mathf.Cos(t);
                newPointPos.z += radius * Mathf.Sin(t);
                return newPointPos;
            }
            else
            {
                if (debugThis)
                {

                    Debug.Log("Circle emitter emitting an arc");
                }
                //FROM UNITY FORUMS https://forum.unity.com/threads/drawing-a-circle-arc-with-the-inspector-gizmos.809513/
                //This section draws an arc, or a segment of a circle
                t = (2 * Mathf.PI) / bulletCount * maxLength * iBullet;
                t -= (rot.eulerAngles.y * Mathf.Deg2Rad);
                newPointPos.x += radius * Mathf.Cos(t);
                newPointPos.z += radius * Mathf.Sin(t);
                return newPointPos;
            }
  

        }

    }
}
