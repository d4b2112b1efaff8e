/*
 * Turns the target entity about the Y axis by rotateAmount degrees from its facing when the order
 * begins, animating over frames and then snapping to the exact angle. BeginOrder starts the
 * coroutine, which sets orderComplete at the end. EndOrder stops it and stores a fresh, unstarted
 * enumerator.
 */
using System.Collections;
using UnityEngine;

namespace WitchThief
{
    public class Order_RotateOverTime : Order
    {
        [SerializeField] [Tooltip("The amount that we wish to rotate")] float rotateAmount;
        [SerializeField] [Tooltip("How quickly we will rotate")] float rotateSpeed;
        //Coroutines
        IEnumerator orderRoutine;

        protected override void BeginOrder()
        {
      
            base.BeginOrder();
            orderRoutine = Order_RotateOverTimeRoutine();
            StartCoroutine(orderRoutine);
           
        }

        protected override void EndOrder()
        {
           
            StopCoroutine(orderRoutine);
            orderRoutine = Order_RotateOverTimeRoutine();
            base.EndOrder();
        }

        protected IEnumerator Order_RotateOverTimeRoutine()
        {
            if (debugThis)
                Debug.Log("ORDER: Rotate Over Time");

            Vector3 currentRot = targetEntity.transform.rotation.eulerAngles;
            Vector3 targetRot = targetEntity.transform.rotation.eulerAngles;
            targetRot.y += rotateAmount;
            Quaternion tempQuat = Quaternion.Euler(currentRot);

            //First Work out what angle we need to rotate
            float angleDiff = targetRot.y - currentRot.y;
            float step = 0;
            float startTime = Time.time;
           
            // The loop test sees angleDiff from before the last step, so it runs one more frame
            // after the remaining angle drops within 0.6 degrees.
            while (angleDiff > 0.6f || angleDiff < -0.6f)
            {
                //First Work out what angle we need to rotate
            angleDiff = targetRot.y - currentRot.y;
                // step times 10 equals the smaller of rotateSpeed*10 per scaled second and the
                // remaining angle, so a frame never turns past the target. Example: rotateSpeed 9
                // and scaled delta 0.02 give step 0.18, a 1.8 degree turn.
                step = Mathf.Min(Time.deltaTime * gameTimeScalar * (rotateSpeed), Mathf.Abs(angleDiff) / 10f);

                if (angleDiff > 0.6f)
                    currentRot.y += step * 10f;


                if (angleDiff < 0.6f)
                    currentRot.y -= step * 10f;

                tempQuat = Quaternion.Euler(currentRot);
                targetEntity.transform.rotation = tempQuat;

                yield return null;
            }

            // Snaps to the exact target, removing any difference left under 0.6 degrees.
            tempQuat = Quaternion.Euler(targetRot);
            targetEntity.transform.rotation = tempQuat;

            


            if (debugThis)
            {
                Debug.Log("ORDER COMPLETED: Rotate Over Time");
                // Measured with Time.time, which gameTimeScalar does not scale.
                Debug.Log("Rotate Time was: " + (Time.time - startTime));
            }
                

            orderComplete = true;
            yield return null;
        }
    }
}
