/*
 * Fires single bullets from the emitter's position and rotation at a fixed interval of game time.
 * After emitDelay, a countdown of emitRate divided by the difficulty emit factor runs down each
 * frame. Whenever it reaches zero, one bullet is emitted, the countdown restarts and an animator
 * trigger may be sent. The loop runs while the inherited emitting flag stays set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace WitchThief
{
    /// <summary>
    /// Will emit bullets at a constant rate, firing to the direction of the emitters forwards.
    /// </summary>
	public class Emitter_Direct : Emitter
    {
        [Header("Direct Emitter Variables")]
        [Tooltip("How frequntly to spawn a bullet.")]
        public float emitRate;

        [Tooltip("A delay before the emitter as a whole starts emitting")]
        public float emitDelay;

        //Using on enable and on disable to help with testing.

        public override void Start()
        {
            base.Start();
            // OnEnable has already started the loop by the time Start runs, and stopping it first
            // keeps a single copy running.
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
            yield return StartCoroutine(WaitForGameTime(emitDelay));

            float tt = emitRate / WitchThiefBehaviour.currentDiffBulletEmit;
            while (emitting)
            {
                if (tt > 0)
                {
                    tt -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                }
                else
                {
                    Emit(pos, rot);
                    tt = emitRate / WitchThiefBehaviour.currentDiffBulletEmit;
                    if (sendAnimTriggers)
                    {
                        targetAnim.SetTrigger(triggerName);
                    }
                }
                yield return null;
            }
            yield return null;
        }

    }
}
