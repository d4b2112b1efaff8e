/*
 * Pauses an order chain: BeginOrder starts a coroutine that waits waitTime seconds and then sets
 * orderComplete; EndOrder stops it early and stores a fresh enumerator.
 */
using System.Collections;
using UnityEngine;

namespace WitchThief
{
    public class Order_WaitForXTime : Order
    {/// <summary>
     /// Waits for X time in seconds to continue the chain
     /// </summary>

        [SerializeField][Tooltip("How long to wait before moving on.")] private float waitTime;
        IEnumerator WaitRoutine;

        protected override void BeginOrder()
        {
      
            base.BeginOrder();
            WaitRoutine = Order_WaitForX();
            StartCoroutine(WaitRoutine);
        }

        protected override void EndOrder()
        {

            StopCoroutine(WaitRoutine);
            WaitRoutine = Order_WaitForX();
            base.EndOrder();
        }

        private IEnumerator Order_WaitForX()
        {
            if (debugThis)
                Debug.Log("ORDER STARTED: Wait for " + waitTime + " seconds");

            // WaitForSeconds follows Time.timeScale, not gameTimeScalar, so changing that scalar
            // does not stretch this wait.
            yield return new WaitForSeconds(waitTime);

            orderComplete = true;

            if (debugThis)
                Debug.Log("ORDER Completed: Wait for " + waitTime + " seconds");



            yield return null;
        }

    }
}
