/*
 * Drops one bullet each time the emitter has moved more than emitRate, divided by the difficulty
 * emit factor, from where it last fired.
 */
using UnityEngine;
using UnityEngine.Events;

namespace WitchThief
{
    /// <summary>
    /// Will create a bullet every ? units traveled.
    /// </summary>
	public class Emitter_EmitOverDistance : Emitter
    {
        [Header("Distance Emitter Variables")]
        [Tooltip("How frequntly to spawn a bullet.")]
        [SerializeField]
        private float emitRate = 0.5f;

        private Vector3 lastPos;

        public override void Start()
        {
            base.Start();
            lastPos = pos;
        }

        void Update()
        {
            // Example: emitRate 0.5 with a factor of 2 fires every 0.25 units of straight-line
            // distance.
            if (Vector3.Distance(pos, lastPos) > (emitRate/WitchThiefBehaviour.currentDiffBulletEmit))
            {
                lastPos = pos;
                Emit(pos, rot);
            }
        }

    }
}
