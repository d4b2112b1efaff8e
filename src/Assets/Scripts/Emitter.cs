/*
 * Spawns bullets in response to Emit calls, after optional delays, and stops once a count limit is
 * reached. Emit checks the emitting flag, the once-only flag and the player's distance, then
 * starts EmitBullet. EmitBullet waits a random delay, shows the anticipation effect, counts down
 * anticipationDelay in game-scaled time, and instantiates the bullet with a yaw offset. It then
 * optionally recolours the bullet and updates the emission count. Start schedules the emitter's
 * removal after lifetime and turns a non-positive maxEmission into an unlimited count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    public class Emitter : WitchThiefBehaviour
    {
        [Header("Base Emitter Variables")]
        [Tooltip("How long the emitter exists for. NOT how long it emits for. that is handled elsewhere")]
        public float lifetime = 100f;
        /// <summary>
        /// The default of -1, like 0, becomes int.MaxValue in Start.
        /// </summary>
        [Tooltip("Control for the maximum bullet count this emitter can spawn. 0 = infinite")]
        public int maxEmission = -1;
        [Tooltip("How long to wait before spawning a bullet, this allows the anticipation FX to fire off accurately.")]
        public float anticipationDelay = 0.1f;

        [HideInInspector]
        public bool emitting = true;

        [Tooltip("The bullet this emitter spawns.")]
        public Bullet bullet;

        [Tooltip(
            "The rotation of the bullet as it spawns. 0 = straight ahead. For randomness use a bullet modifier instead. Rotates on Y Axis.")]
        public float bulletRotation;

        [Tooltip("Minimum Distance, will cancel emitting a bullet if within this distance.")]
        public float minDistance;

        [Tooltip("If true, will parent the bullet to the emitter.")]
        public bool parentToEmitter;

        [Tooltip("Only emit once EVER.")]
        public bool emitOnceOnly;
        /// <summary>
        /// Set at the start of EmitBullet, before any delay, so with emitOnceOnly a second Emit
        /// call is refused even while the first bullet is still pending.
        /// </summary>
        bool hasEmitted;

        [HideInInspector]
        public Quaternion emitRotation;
        /// <summary>
        /// Incremented only after a bullet is actually instantiated; emitting turns false once it
        /// reaches maxEmission.
        /// </summary>
        [HideInInspector]
        private int emitCount;
        Bullet emittedBullet;

        [Tooltip("The effect use to anticipate the bullet spawning.")]
        public GameObject anticipationEffect;
        GameObject anticipationInstance;

        public float randomSpawnDelayMax;

        [Tooltip("If true, will use the colour shifting bullets.")]
        public bool useColourShift;

        [Tooltip("Will tint the bullet with these colours, stepping through each colour for each emmision. Useful for rainbow patterns.")]
        public Color[] bulletColours;
        /// <summary>
        /// Index into bulletColours for the next bullet; it is shared by every bullet from this
        /// emitter.
        /// </summary>
        private int colourIndex;

        [Header("Animation Variables")]
        [Tooltip("If true, will send anim triggers to the target entity.")]
        public bool sendAnimTriggers;
        [Tooltip("The animator we will be sending triggers")]
        public Animator targetAnim;
        [Tooltip("The name of the trigger we will be influencing.")]
        public string triggerName;
        
        //the start of the emitter
        public virtual void Start()
        {
            StartCoroutine(DestroyAfterTime(lifetime));
            //Make 0 maximum emission result in infinite bullet spawning.
            if (maxEmission <= 0)
            {
                maxEmission = int.MaxValue;
            }

            Vector3 bRot = new Vector3(0, bulletRotation, 0);
            // A yaw-only rotation built from bulletRotation; for example, 15 gives a 15 degree
            // turn about Y.
            emitRotation = Quaternion.Euler(bRot);
        }
        //Emit a bullet with changes to position and rotation
        public virtual void Emit(Vector3 spawnPos, Quaternion spawnRot)
        {
            if (!emitting)
            {
                return;
            }

            if (emitOnceOnly)
            {
                if (hasEmitted)
                {
                    return;
                }
            }
            // A minDistance of 0 or below disables this check; the distance is measured from
            // thePlayer.pos to this emitter's pos.
            if (minDistance > 0)
            {
                if (Vector3.Distance(thePlayer.pos, pos) <= minDistance)
                {
                    return; //stop emitting bullets if the player gets too close.
                }
            }

            if (debugThis)
            {
                Debug.Log(name + " has emitted a bullet");
            }
            // Each accepted call starts its own coroutine, so several bullets can be pending at
            // once, and each is counted only when it spawns.
            StartCoroutine(EmitBullet(spawnPos, spawnRot));
        }

        IEnumerator EmitBullet(Vector3 spawnPos, Quaternion spawnRot)
        {
            var t = anticipationDelay;
            float spawnDelay = 0;
            hasEmitted = true;
            if(randomSpawnDelayMax > 0)
            {
                // Range with a float maximum returns a float between 0 and randomSpawnDelayMax.
                // WaitForSeconds runs on Unity's scaled time, not on gameTimeScalar.
                spawnDelay = Random.Range(0, randomSpawnDelayMax);
                yield return new WaitForSeconds(spawnDelay);
            }
            if (anticipationEffect != null)
            {
                // The effect is created at the spawn pose with the emitter as parent and then
                // detached. It therefore stays where it appeared and is not destroyed along with
                // the emitter.
                anticipationInstance =
                    Instantiate(anticipationEffect, spawnPos, spawnRot, transform);
                anticipationInstance.transform.parent = null;
            }
            // Game-scaled countdown: with anticipationDelay 0.1 and gameTimeScalar 0.5 it takes
            // about 0.2 seconds, and with gameTimeScalar 0 it waits until the scalar changes.
            while (t > 0)
            {
                t -= Time.deltaTime * gameTimeScalar;
                yield return null;
            }


            // Keeps only the yaw of spawnRot and adds bulletRotation, dropping pitch and roll; for
            // example, a yaw of 90 with bulletRotation 15 spawns the bullet facing 105.
            spawnRot = Quaternion.Euler(0, spawnRot.eulerAngles.y + bulletRotation, 0);
            emittedBullet = Instantiate(bullet, spawnPos, spawnRot);
            if (parentToEmitter)
            {
                // The bullet becomes a sibling of the emitter under the emitter's parent, not a
                // child of the emitter itself.
                emittedBullet.transform.parent = transform.parent;
            }

            if (useColourShift)
            {
                ColourShift(emittedBullet.gameObject);
            }

            emitCount++;
            // With maxEmission 3, the third spawned bullet sets emitting to false, and later Emit
            // calls return early.
            if (emitCount >= maxEmission)
            {
                emitting = false;
            }

            yield return null;
        }

        private void OnDestroy()
        {
            // Halts any EmitBullet still waiting, so no bullet is spawned after the emitter is
            // destroyed.
            StopAllCoroutines();
        }

        /// <summary>
        /// Applies the current colour to every ParticleSystem on the bullet and its children, then
        /// advances the index.
        /// </summary>
        void ColourShift(GameObject target)
        {
            if (bulletColours.Length <= 0)
            {
                return;
            }
            var parts = target.GetComponentsInChildren<ParticleSystem>();
            foreach (var T in parts)
            {
                var settings = T.main;
                // Each system is stopped, given the new start colour through its main module, and
                // played again.
                T.Stop();
                settings.startColor = bulletColours[colourIndex];
                T.Play();
            }

            colourIndex++;
            // The index wraps around; with three colours, successive bullets take colours 0, 1, 2,
            // 0, 1 and so on.
            if (colourIndex >= bulletColours.Length)
            {
                colourIndex = 0;
            }
        }
    }
}
