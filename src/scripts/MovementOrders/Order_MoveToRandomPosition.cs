using System.Collections;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Picks a random flat point near the entity and slides it there in a straight line.
    /// </summary>
    public class Order_MoveToRandomPosition : Order
    {/// <summary>
     /// Moves the target object to a random position around it (a non combat order)
     /// </summary>

        [SerializeField][Tooltip("How far from our current position will we try and move too?")] private float newPositionRadius;
        /// <summary>
        /// If this is at least newPositionRadius, every attempt is rejected, and the entity goes
        /// back to startPos.
        /// </summary>
        [SerializeField][Tooltip("The minimum acceptable distance.")] private float minimumDistance;
        [SerializeField][Tooltip("How quickly to move the distance")] private float moveSpeed;

        private Vector3 targetPos;
        private Vector3 startPos;
        private RaycastHit rayHit;
        [SerializeField][Tooltip("Should we face the direction of where we are going.")] private bool faceDirection = true;
        [SerializeField] [Tooltip("Must we maintain a line to the spawn pos. Useful for preventing accidentl slip throughs of thin walls.")] private bool mustSeeSpawnPos = true;

        //Coroutines
        private IEnumerator orderRoutine;

        protected override void BeginOrder()
        {
            base.BeginOrder();
            targetPos = targetEntity.pos;
            // The point the entity stood on when the order began. It is the fallback target and
            // the line-of-sight anchor.
            startPos = targetEntity.pos;
            rayHit = new RaycastHit();
            // Stops an earlier run so a restarted order never drives two moves at once.
            if (orderRoutine != null)
                StopCoroutine(orderRoutine);

            orderRoutine = MoveToRandomPosition();
            StartCoroutine(orderRoutine);
        }

        protected override void EndOrder()
        {
            // Assumes BeginOrder has run and set orderRoutine.
            StopCoroutine(orderRoutine);
            orderRoutine = MoveToRandomPosition();
            base.EndOrder();
        }

        protected IEnumerator MoveToRandomPosition()
        {
            if (debugThis)
                Debug.Log("ORDER: Move to Random Position");

            targetPos = FindValidPosition();

            float currentDistanceFromNewPos = Vector3.Distance(targetEntity.pos, targetPos);
            // The direction is fixed once. The loop ends only after the entity comes within 0.1
            // units of the target, so one frame's step has to be small enough to land in that
            // window.
            Vector3 moveDirection = targetPos - targetEntity.pos;

            while (currentDistanceFromNewPos > 0.1f)
            {
                currentDistanceFromNewPos = Vector3.Distance(targetEntity.pos, targetPos);
                targetEntity.transform.Translate(moveDirection.normalized * moveSpeed * (Time.deltaTime * gameTimeScalar), Space.World);

                //Check if we hit the ground, if not, we fall to our demise!
                if (!Physics.Raycast(targetEntity.pos + Vector3.up, Vector3.down, 5f))
                {
                    if(debugThis)
                        Debug.Log("ORDER: Move to Random Position - Can't stand here, suffering damage");

                    targetEntity.DealDamage(100);
                }


                yield return null;
            }

            orderComplete = true;

            if (debugThis)
                Debug.Log("ORDER COMPLETED: Move to Random Position");


            yield return null;
        }


       private Vector3 FindValidPosition()
        {
            Vector3 targetPos = targetEntity.pos;
            bool foundPosition = false;
            // Every rejected candidate uses one attempt. After 100 the entity heads back to
            // startPos.
            int maxAttempts = 100; /*max number of attempts*/

            /*Loop for set number of attempts to find an appropriate random loction to move to*/
            while (!foundPosition)
            {
                if (maxAttempts <= 0)
                {
                    /*No appropriate random targetPosition was found after set number of attempts, so
                     stop loop and move back to origin spawn position*/
                    if (debugThis)
                        Debug.Log("ORDER: Move to Random Position - No Valid Position Found, Returning to spawn Pos");

                    foundPosition = true;//stop search for new position
                    targetPos = startPos;//back to spawning position
                    break;
                }
                else
                {
                    //Location to move to
                    targetPos = Random.insideUnitSphere * newPositionRadius + targetEntity.pos;
                    // Flattening keeps the move horizontal. The flat distance is never more than
                    // newPositionRadius.
                    targetPos.y = targetEntity.pos.y;

                    //Make sure we have our minimum distance to move.
                    if (Vector3.Distance(targetPos, targetEntity.pos) <= minimumDistance)
                    {
                        if (debugThis)
                            Debug.Log("ORDER: Move to Random Position - Invalid Position Found - Too close");
                        maxAttempts--;
                        continue;
                    }

                    //Make sure we dont wander too far off
                    if (Vector3.Distance(targetPos, targetEntity.pos) >= newPositionRadius + 2)
                    {
                        if (debugThis)
                            Debug.Log("ORDER: Move to Random Position - Invalid Position Found - Too far a distance");
                        maxAttempts--;
                        continue;
                    }

                    //Check if there is ground at that position, if not, it is a pit fall.
                    if (!Physics.Raycast(targetPos + Vector3.up, Vector3.down, 5f))
                    {
                        if (debugThis)
                            Debug.Log("ORDER: Move to Random Position - Invalid Position Found - No Ground");
                        maxAttempts--;
                        continue;
                    }


                    //Make sure the entity still has LOS of its spawned location
                    if (mustSeeSpawnPos)
                    {
                        // Linecast reports only the first collider hit. Only Props, Player or
                        // LevelGeo tags reject the point, so a nearer collider with another tag
                        // lets the point through.
                        if (Physics.Linecast(targetPos + Vector3.up, startPos + Vector3.up, out rayHit))
                        {
                            if (rayHit.transform.CompareTag("Props") || rayHit.transform.CompareTag("Player") || rayHit.transform.CompareTag("LevelGeo"))
                            {
                                if (debugThis)
                                    Debug.Log("ORDER: Move to Random Position - Invalid Position Found, something between position and entity.");

                                maxAttempts--;
                                continue;
                            }
                        }
                    }

                    //Make sure the chosen location is not inside a blockade, as this would look janky
                    if (Physics.Linecast(targetEntity.pos + Vector3.up, targetPos + Vector3.up, out rayHit))
                    {
                        if (rayHit.transform.CompareTag("Props") || rayHit.transform.CompareTag("Player") || rayHit.transform.CompareTag("LevelGeo"))
                        {
                            if (debugThis)
                                Debug.Log("ORDER: Move to Random Position - Invalid Position Found, something between position and entity.");
                        }
                        else
                        {
                            if (debugThis)
                                Debug.Log("ORDER: Move to Random Position - Valid Position Found");

                            foundPosition = true;
                        }
                    }
                    else
                    {
                        if (debugThis)
                            Debug.Log("ORDER: Move to Random Position - Valid Position Found");

                        foundPosition = true;
                    }

                    maxAttempts--;
                }
            }

            return targetPos;
        }
    }
}
