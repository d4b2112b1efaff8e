/*
 * Damages entities that enter this trigger by calling DealDamage with damageDealt once per entry,
 * filtered by the chosen TargetTags mode. Everything hits any collider carrying an Entity
 * component; the other modes also require the Player, Enemy or Props tag. A Rigidbody is required,
 * and Reset makes it kinematic without gravity and adds a trigger BoxCollider when no collider
 * exists. This lets overlaps raise trigger events without the zone being pushed around.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WitchThief
{
    [RequireComponent(typeof(Rigidbody))]
    public class HurtZone : WitchThiefBehaviour
    {
        public enum TargetTags { Everything, OnlyPlayer, PlayerAndProps, OnlyEnemy, EnemyAndProps };
        [Tooltip("Which tags are we able to hit")]
        public TargetTags selectedTags;

        [Tooltip("How much damage should we do? Keep in mind the player has 1 hitpoint")]
        public int damageDealt;

        void Reset()
        {
            if (!transform.GetComponent<Collider>())
            {
                transform.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            }

            rb.isKinematic = true;
            rb.useGravity = false;
        }

        // Use this for initialization
        void Start()
        {
            // Trigger callbacks need a collider, so a missing one is reported as an error at
            // start.
            if (!transform.GetComponent<Collider>())
            {
                Debug.LogError("No collider attached to this hurtzone. All hurtzones need a collider.");
            }
        }

        /// <summary>
        /// Damage is dealt only on entry, so a target standing inside is hit once until it leaves
        /// and enters again.
        /// </summary>
        void OnTriggerEnter(Collider col)
        {
            if (selectedTags == TargetTags.Everything)
            {
                if (col.GetComponent<Entity>())
                {
                    col.GetComponent<Entity>().DealDamage(damageDealt);
                }
            }
            else if (selectedTags == TargetTags.OnlyPlayer)
            {
                if (col.CompareTag("Player") && col.GetComponent<Entity>())
                {
                    col.GetComponent<Entity>().DealDamage(damageDealt);
                }
            }
            else if (selectedTags == TargetTags.PlayerAndProps)
            {
                // In the mixed modes, props are hit only if they also carry an Entity component.
                if (col.CompareTag("Player") || col.CompareTag("Props"))
                {
                    if (col.GetComponent<Entity>())
                    {
                        col.GetComponent<Entity>().DealDamage(damageDealt);
                    }
                }
            }
            else if (selectedTags == TargetTags.OnlyEnemy)
            {
                if (col.CompareTag("Enemy") && col.GetComponent<Entity>())
                {
                    col.GetComponent<Entity>().DealDamage(damageDealt);
                }
            }
            else if (selectedTags == TargetTags.EnemyAndProps)
            {
                if (col.CompareTag("Enemy") || col.CompareTag("Props"))
                {
                    if (col.GetComponent<Entity>())
                    {
                        col.GetComponent<Entity>().DealDamage(damageDealt);
                    }
                }
            }
        }
    }
}
