/*
 * Passes each trigger contact on this collider to the player's bullet-hit handler.
 */
namespace WitchThief

{
    public class PlayerHitbox : WitchThiefBehaviour
    {
        private void OnTriggerEnter(UnityEngine.Collider hit)
        {
            thePlayer.OnBulletHitboxHit(hit);
        }
    }
}
