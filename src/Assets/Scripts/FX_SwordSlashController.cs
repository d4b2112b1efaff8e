/*
 * Animates a sword slash by scrolling two texture offsets on a set of renderers every frame. The
 * slash texture moves along x at slashSpeed from slashStartPoint, and the noise mask moves at
 * noiseSpeed from zero, both in game time. The Start coroutine loops forever, so it runs until the
 * object is destroyed or deactivated.
 */
using UnityEngine;
using System.Collections;

namespace WitchThief
{
    public class FX_SwordSlashController : WitchThiefBehaviour
    {
        public float slashSpeed, noiseSpeed;
        public float slashStartPoint;
        public bool loop;
        public Renderer[] slashRens;
        public string slashTexName = "_MainTex";
        public string noiseTexName = "_NoiseMaskTex";
        private Vector2 offsetPointSlash, offsetPointNoise;

        IEnumerator Start()
        {
            offsetPointSlash = Vector2.zero;
            offsetPointSlash.x = slashStartPoint;
            offsetPointNoise = Vector2.zero;
            ApplyOffsets();

            while (true)
            {
                offsetPointSlash.x += Time.deltaTime * gameTimeScalar * slashSpeed;
                offsetPointNoise.x += Time.deltaTime * gameTimeScalar * noiseSpeed;
                

                ApplyOffsets();
                yield return null;
            }
        }

        /// <summary>
        /// Reading .material gives each renderer its own material instance, so the offsets change
        /// only these renderers and not others sharing the material.
        /// </summary>
        void ApplyOffsets()
        {
            foreach (Renderer slashRen in slashRens)
            {
                slashRen.material.SetTextureOffset(slashTexName, offsetPointSlash);
                slashRen.material.SetTextureOffset(noiseTexName, offsetPointNoise);
            }
        }
    }
}
