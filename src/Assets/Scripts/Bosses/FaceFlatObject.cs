using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Turns on its Y axis only to face the camera, so the positions parented to it follow the camera's view.
    /// </summary>
    public class FaceFlatObject : WitchThiefBehaviour
    {
        [Tooltip("While true, this object turns to face the camera. Bosses lock it during their patterns.")]
        public bool canTurn = true;

        void Update()
        {
            if (canTurn)
            {
                fwd = Flatten(camRig.theCamera.transform.position - pos);
            }
        }
    }
}
