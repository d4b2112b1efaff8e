/*
 * Instantiates spawnedObject once at the target entity's position plus spawnOffset, using rot. It
 * marks the order complete in the same frame BeginOrder starts the coroutine; EndOrder stops it
 * and stores a fresh enumerator.
 */
using System.Collections;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Spawns a bullet or object emitter usually.
    /// </summary>
    public class Order_SpawnEmitter : Order
    {
        [SerializeField] [Tooltip("The object to spawn")] GameObject spawnedObject;
        [SerializeField][Tooltip("Any offset that should be applied to the object when spawned.")] Vector3 spawnOffset;
        [SerializeField] [Tooltip("Spawn this object parented to the target entity, so it moves with them.")] bool spawnParented;
        //Coroutines
        IEnumerator orderRoutine;

        protected override void BeginOrder()
        {
      
            base.BeginOrder();
            orderRoutine = Order_SpawnEmitterRoutine();
            StartCoroutine(orderRoutine);
           
        }

        protected override void EndOrder()
        {
           
            StopCoroutine(orderRoutine);
            orderRoutine = Order_SpawnEmitterRoutine();
            base.EndOrder();
        }

        protected IEnumerator Order_SpawnEmitterRoutine()
        {

            if (debugThis)
                Debug.Log("ORDER: Spawn Emitter " + spawnedObject.name);

            // spawnOffset is added in world space and is not turned with the entity's facing. With
            // spawnParented, the object becomes a child of the target's transform at that world
            // position and then moves with the entity.
            if (!spawnParented)
                Instantiate(spawnedObject, targetEntity.pos + spawnOffset, rot);
            else if (spawnParented)
                Instantiate(spawnedObject, targetEntity.pos + spawnOffset, rot,targetEntity.transform);

            if (debugThis)
                Debug.Log("ORDER COMPLETED: Spawn Emitter " + spawnedObject.name);

            orderComplete = true;
            yield return null;
        }
    }
}
