using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Sits beside a humanoid animator and turns its head towards the look at position while head IK is used.
    /// </summary>
    public class AnimatorIKController : WitchThiefBehaviour
    {
        [HideInInspector]
        public Animator targetAnimator;
        [HideInInspector]
        public bool useHeadIK;
        [HideInInspector]
        public Vector3 lookAtPosition;

        // Called by the animator on its IK pass.
        void OnAnimatorIK(int layerIndex)
        {
            if (useHeadIK)
            {
                targetAnimator.SetLookAtWeight(1f);
                targetAnimator.SetLookAtPosition(lookAtPosition);
            }
            else
            {
                targetAnimator.SetLookAtWeight(0f);
            }
        }
    }
}
