using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// A basic boss example with one boss stage, and one body part.
    /// </summary>
    public class Boss_Basic : Boss
    {
        public GameObject circularAttack01;

        [Tooltip("The radius of the arena to fight inside of.")]
        public float ArenaRadius = 100;

        [Tooltip("The base move speed of the boss.")]
        public float generalMoveSpeed = 25;

        protected override void Start()
        {
            base.Start();
            // Runs after base.Start, so the stage HP is already set when the loop first checks it.
            StartCoroutine(BossBattle());
        }

        IEnumerator BossBattle()
        {
            //Initial delay for animating things and stuff
            yield return new WaitForSeconds(2f);


            // HP is only re-checked between whole patterns. Die's StopAllCoroutines ends this
            // loop.
            while (HP > 0)
            {

                //Run through a pattern. The boss stage will be incremented inside the patterns in the appropriate place.
                yield return StartCoroutine(Pattern01());

            }

            yield return null;
        }

        IEnumerator Pattern01()
        {
            facePlayer = true;
            yield return StartCoroutine(bom.Order_Wait(1f));

            // Not awaited, so the 3 s wait below overlaps the emitter's firing.
            StartCoroutine(bom.Order_SpawnEmitter(circularAttack01, Vector3.up));
            facePlayer = false;
            yield return StartCoroutine(bom.Order_Wait(3f));

            facePlayer = false;
            yield return StartCoroutine(bom.Order_MoveToPosition(RandomFightingSpacePosition(), generalMoveSpeed));
            yield return null;

        }


        /// <summary>
        /// Positions are relative to the world origin, not startingPosition. They lie at most
        /// ArenaRadius from it.
        /// </summary>
        Vector3 RandomFightingSpacePosition()
        {
            // Generate a random position within a unit sphere;
            // then scale from a unit sphere to  a sphere of ArenaRadius meters;
            // then flatten the result onto the X-Z plane;
            Vector3 newposition = Random.insideUnitSphere * ArenaRadius;
            newposition = Flatten(newposition);
            return newposition;
        }

    
    }
}
