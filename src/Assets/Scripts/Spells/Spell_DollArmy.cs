/*
 * Shows a group of dolls that fade in and then fire two random projectiles every attackRate
 * seconds of game time, and fade out when the spell ends. One MaterialPropertyBlock holds the
 * current alpha. FadeGhostAlpha reads it, eases it toward a target and pushes it to every doll
 * renderer. EndSpell stops the fade-in and firing routines, triggers the close animation and
 * starts a slower fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace WitchThief
{
    public class Spell_DollArmy : Spell
    {
        [Header("Doll Army Variables")]
        public GameObject[] projectiles;
        public Transform leftProjectilePoint, rightProjectilePoint;
        public Animator dollAnim;
        public float attackRate;
        /// <summary>
        /// Reset only when firing, so any leftover value carries into the next cast.
        /// </summary>
        float attackTimer;
        public Renderer[] dollRens;
        IEnumerator dollArmyRoutineTemp;
        IEnumerator fadeInRoutineTemp;
        /// <summary>
        /// The alpha stored in this block is the only fade state; every fade both reads and writes
        /// it.
        /// </summary>
        MaterialPropertyBlock mbp;

        protected override void StartSpell()
        {
            base.StartSpell();
            mbp = new MaterialPropertyBlock();
            // The dolls start fully transparent before the fade-in begins.
            mbp.SetFloat("_AlphaMaster", 0f);
            ApplyMaterialBlockToDolls();
            fadeInRoutineTemp = FadeGhostAlpha(1f, 0.2f);
            StartCoroutine(fadeInRoutineTemp);
            dollArmyRoutineTemp = DollArmyRoutine();
            StartCoroutine(dollArmyRoutineTemp);
        }

        protected override void EndSpell()
        {
            base.EndSpell();
            dollAnim.SetTrigger("Close");
            // The fade-in is stopped first so that it cannot pull alpha back up while the fade-out
            // runs.
            StopCoroutine(fadeInRoutineTemp);
            // This fade-out is not stored, so it keeps running after EndSpell until alpha reaches
            // 0.
            StartCoroutine(FadeGhostAlpha(0f, 8f));
            StopCoroutine(dollArmyRoutineTemp);
        }

        IEnumerator DollArmyRoutine()
        {
            yield return StartCoroutine(WaitForGameTime(0.25f));
            while (spellActive)
            {
                // Each time the timer passes attackRate, two projectiles are fired in the same
                // frame.
                if (attackTimer >= attackRate)
                {
                    attackTimer = 0f;
                    FireProjectile();
                    FireProjectile();
                }
                else
                {
                    attackTimer += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
                }

                yield return null;
            }
            yield return null;
        }
        IEnumerator FadeGhostAlpha(float targetAlpha, float fadeSpeed)
        {
            float tempAlpha = mbp.GetFloat("_AlphaMaster");
            // Lerp alone only approaches the target, so the snap inside the loop is what makes
            // this exact comparison succeed and end the loop.
            while (mbp.GetFloat("_AlphaMaster") != targetAlpha)
            {
                tempAlpha = mbp.GetFloat("_AlphaMaster");
                // Each frame moves a fraction dt × gameTimeScalar × fadeSpeed of the remaining
                // gap. At 60 fps, a fade-in speed of 0.2 closes about 0.3% per frame. With
                // gameTimeScalar at 0, alpha stops changing.
                tempAlpha = Mathf.Lerp(tempAlpha, targetAlpha, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * fadeSpeed);
                mbp.SetFloat("_AlphaMaster", tempAlpha);
                // Once alpha is within 0.05 of the target, it is set exactly to the target.
                if (Mathf.Abs(mbp.GetFloat("_AlphaMaster") - targetAlpha) < 0.05f)
                {
                    mbp.SetFloat("_AlphaMaster", targetAlpha);
                }
                ApplyMaterialBlockToDolls();
                yield return null;
            }
            yield return null;

        }
        void ApplyMaterialBlockToDolls()
        {
            foreach (Renderer ren in dollRens)
            {
                ren.SetPropertyBlock(mbp);
            }
        }
        void FireProjectile()
        {
            Vector3 spawnpoint = leftProjectilePoint.position;
            // Vector3.Lerp clamps t to 0..1, so any roll above 1 (about 9% of them) spawns exactly
            // at the right point.
            float widthOffset = Random.Range(0f, 1.1f);
            spawnpoint = Vector3.Lerp(leftProjectilePoint.position, rightProjectilePoint.position, widthOffset);

            GameObject tempEmitter = projectiles[Random.Range(0, projectiles.Length)];

            // Projectiles take the spell object's rotation, not a direction toward an enemy.
            Instantiate(tempEmitter, spawnpoint, transform.rotation);
        }
    }
}
