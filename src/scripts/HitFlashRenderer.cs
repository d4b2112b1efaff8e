/*
 * FlashWhite restarts the Flash coroutine, which ramps the flash property from 1 down to 0 over
 * flashDuration. It writes through a MaterialPropertyBlock on ren, so the shared material asset is
 * left unchanged.
 */
using System.Collections;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Flashes its renderer white when the entity above it takes damage.
    /// </summary>
    public class HitFlashRenderer : WitchThiefBehaviour
    {
        [Tooltip("The float property of the material that blends it to white, 0 to 1.")]
        public string flashProperty = "_FlashAmount";
        [Tooltip("How long the flash takes to fade out, in seconds.")]
        public float flashDuration = 0.15f;

        MaterialPropertyBlock mpb;
        IEnumerator flashRoutine;

        public void FlashWhite()
        {
            if (flashRoutine != null)
            {
                // Stopping the running flash keeps two loops from writing the property, and a new
                // hit restarts at full white.
                StopCoroutine(flashRoutine);
            }
            flashRoutine = Flash();
            StartCoroutine(flashRoutine);
        }

        IEnumerator Flash()
        {
            if (mpb == null)
            {
                mpb = new MaterialPropertyBlock();
            }

            float t = flashDuration;
            while (t > 0)
            {
                // Example: with flashDuration 0.15, after 0.05 s the value is about 0.67.
                // Time.deltaTime follows Time.timeScale.
                mpb.SetFloat(flashProperty, t / flashDuration);
                ren.SetPropertyBlock(mpb);
                t -= Time.deltaTime;
                yield return null;
            }

            // The loop ends while the value is still above 0, so zero is written here.
            mpb.SetFloat(flashProperty, 0f);
            ren.SetPropertyBlock(mpb);
        }
    }
}
