/*
 * When activated, runs the base trap activation and then raises or lowers a single MagicBarrier,
 * depending on barrierUp.
 */
using UnityEngine;


    public class BarrierUpTrap : Trap
    {
        public bool barrierUp;
        public WitchThief.MagicBarrier targetBarrier;

        public override void Activate()
        {
            base.Activate();
            if (barrierUp)
            {
                targetBarrier.BarrierUp();
            }
            else
            {
                targetBarrier.BarrierDown();
            }
        }
    }
