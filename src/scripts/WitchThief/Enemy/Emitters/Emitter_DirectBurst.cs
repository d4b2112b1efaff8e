/*
 * Fires single bullets from the emitter's position and rotation, grouped into bursts. During each
 * emitTime window a countdown of emitRate divided by the difficulty emit factor emits one bullet
 * whenever it reaches zero, and each window is followed by a pauseTime gap. This repeats while
 * emitting stays set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace WitchThief
{
    /// <summary>
    /// Will emit bullets at a constant rate, firing to the direction of the emitters forwards. Includes emit and pause times to control pacing
    /// </summary>
    public class Emitter_DirectBurst : Emitter
    {
        [Header("Direct Emitter Variables")]
        [Tooltip("How frequntly to spawn a bullet.")]
        public float emitRate;

        [Tooltip("How long to emit before pausing")]
        public float emitTime;

        [Tooltip("How long to pause before emitting again")]
        public float pauseTime;

        private float burstTimer;

        public override void Start()
        {
            base.Start();
            StopAllCoroutines();
            StartCoroutine(EmitEveryXTicks());
        }

        void OnEnable()
        {
            StopAllCoroutines();
            StartCoroutine(EmitEveryXTicks());
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        IEnumerator EmitEveryXTicks()
        {
            // The countdown isn't reset between bursts, so time left over from one window carries
            // into the next.
            float tt = emitRate / WitchThiefBehaviour.currentDiffBulletEmit;
            while (emitting)
            {
                burstTimer = 0;
                // Example: emitTime 1, emitRate 0.2 and factor 1 give about five bullets per
                // burst.
                while (burstTimer < emitTime)
                {
                    burstTimer += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                    if (tt > 0)
                    {

                        tt -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                    }
                    else
                    {
                        Emit(pos, rot);
                        tt = emitRate / WitchThiefBehaviour.currentDiffBulletEmit;
                    }

                    yield return null;
                }

                // Nothing is fired while the pause runs.
                burstTimer = 0;
                while (burstTimer < pauseTime)
                {
                    burstTimer += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                    yield return null;
                }
                yield return null;
            }
            yield return null;
        }

    }
}
