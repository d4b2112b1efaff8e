/*
 * Handles breakable scenery. When a prop dies it swaps its whole model for a broken one, scatters
 * the debris with an explosion force, plays a smash effect and a camera shake, and records Steam
 * stats. It then breaks any unbroken props resting above it. Because each break damages the props
 * above, a stack can collapse in a chain from the bottom up. The broken model is detached and
 * removed ten seconds later on its own timer.
 */
using UnityEngine;
namespace WitchThief {

    public class PropDestructible : Entity
    {

        [Header("Prop Variables")]
        [Tooltip("The standard, undestroyed piece of art.")]
        public GameObject artWhole;
        [Tooltip("The broken remains of the art.")]
        public GameObject artBroken;

        [Tooltip("The effect to play at the moment of breakage.")]
        public GameObject smashEffect;
        private GameObject smashEffectTemp;

        [Tooltip("How much force should be applied when the prop pops?")]
        public float debrisExplosiveness = 1.0f;
        [Tooltip("Allows all bullets to hit this object. (May cause double hits)")]
        public bool allBulletsHit;

        [Tooltip("Used for Achievements, tag true if this is a jackolantern")]
        public bool jackoLantern;

        float colliderSize;

        Bullet hitBullet;

        [HideInInspector]
        public bool broken;

        RaycastHit[] rayHits;

        /// <summary>
        /// Sets editor-time defaults when the component is added or reset: the Props tag, plus a
        /// small sphere collider and a non-simulated body if the object has none.
        /// </summary>
        void Reset()
        {
            gameObject.tag = "Props";

            if (!transform.GetComponent<Collider>())
            {
                transform.gameObject.AddComponent<SphereCollider>();
                sphereCol.radius = 0.1f;
            }
            if (!transform.GetComponent<Rigidbody>())
            {
                transform.gameObject.AddComponent<Rigidbody>();
                rb.isKinematic = true;
                rb.useGravity = false;
            }
        }

        // Initialize the prop in its unbroken state
        protected override void Start()
        {
            artWhole.SetActive(true);
            artBroken.SetActive(false);
            broken = false;
            base.Start();
        }

        // When props go kaput
        protected override void Die()
        {
            broken = true;
            artWhole.SetActive(false);
            artBroken.SetActive(true);
            // The debris is unparented so it no longer follows this object's transform. It is
            // cleaned up by its own 10-second Destroy below.
            artBroken.transform.parent = null;
            camRig.CamShake(0.45f, 0.05f, 0.08f);
            foreach (Rigidbody r in artBroken.GetComponentsInChildren<Rigidbody>())
            {
                r.AddExplosionForce(debrisExplosiveness, pos, 2.0f);
            }
            if (smashEffect != null)
            {
                smashEffectTemp = Instantiate(smashEffect, pos, rot);
                smashEffectTemp.transform.localScale = transform.localScale;
            }

            // Add achievement and stat progress
            if (SteamManager.Initialized)
            {
                AchievementManager.IncrementStat(steamStats.stat_PropsBroken); // break any kind of prop
                if (jackoLantern)
                {
                    AchievementManager.UnlockAchievement(steamAchievements.a_JackoLanternBreak);// break the pumpkin prop.
                }
            }

            DestroyAboveProps();
            Destroy(artBroken, 10.0f);
            base.Die();
        }

        void DestroyAboveProps()
        {
            // The cast radius follows the collider type. A box uses its full x size, a sphere uses
            // half its radius (0.1 gives 0.05), and any other collider uses 1.25.
            if (transform.GetComponent<BoxCollider>() != null)
            {
                colliderSize = boxCol.size.x;
            }
            else if (transform.GetComponent<SphereCollider>() != null)
            {
                colliderSize = sphereCol.radius * 0.5f;
            }
            else
            {
                colliderSize = 1.25f;
            }

            // Sweeps straight up 50 units from the prop's position and collects everything the
            // sphere touches, which can include this prop itself.
            rayHits = Physics.SphereCastAll(pos, colliderSize, Vector3.up, 50);
            foreach (RaycastHit r in rayHits)
            {
                if (r.collider != null && r.collider.GetComponent<PropDestructible>() != null)
                {
                    // Only destroy props above this one.
                    if (r.transform.position.y < transform.position.y + 0.06f)
                    {
                        // Hits less than 0.06 above this prop's position are skipped, which drops
                        // this prop and its neighbours at the same height. A prop at y 1.0 skips
                        // one at 1.05 but damages one at 1.2.
                        continue;
                    }

                    PropDestructible prop = r.collider.GetComponent<PropDestructible>();

                    // Already broken props are skipped so a collapsing chain does not hit them
                    // again. Unbroken ones are dealt 999 damage in a single blow.
                    if (prop.broken == false)
                    {
                        prop.DealDamage(999);
                    }
                }
            }
        }
    }
}
