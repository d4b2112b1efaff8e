/*
 * Turns bullets that enter this trigger against their shooter. With influenceEnemyBullets set, it
 * retargets bullets aimed at the player toward enemies; otherwise it does the reverse. A converted
 * bullet is recoloured, turned according to refType and given a new speed. Bullets sent at enemies
 * go twice as fast and do five times the damage, while bullets sent at the player go half as fast.
 * influencedBullet holds the bullet being handled and is read by every helper, so it must be set
 * before they run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WitchThief
{
    public class ReflectionZone : WitchThiefBehaviour
    {
        public enum ReflectionType { FlipDirection, AngleBounce, PassThrough };
        [SerializeField]
        [Tooltip("Does it effect enemy bullets(True) or player bullets(False)")]
        bool influenceEnemyBullets;
        public ReflectionType refType;

        Bullet influencedBullet;

        /// <summary>
        /// Bullets turned toward the player get this colour, and playerBulletColour goes to bullets
        /// turned toward enemies.
        /// </summary>
        Color enemyBulletColour = new Color(0.97f, 0.13f, 0.03f, 1f);
        Color playerBulletColour = new Color(0.05f, 0.14f, 0.27f, 0.29f);

        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Bullet"))
            {
                if (debugThis) Debug.Log("Reflection zone has hit a bullet");
                influencedBullet = other.GetComponent<Bullet>();

                if (influenceEnemyBullets)
                {
                    // A tag changed by the first inner if never matches the second, so each
                    // bullet's target is converted once.
                    if (influencedBullet.selectedTags == Bullet.TargetTags.OnlyPlayer || influencedBullet.selectedTags == Bullet.TargetTags.PlayerAndProps)
                    {
                        if (influencedBullet.selectedTags == Bullet.TargetTags.OnlyPlayer)
                        {
                            influencedBullet.selectedTags = Bullet.TargetTags.OnlyEnemy;
                        }
                        if (influencedBullet.selectedTags == Bullet.TargetTags.PlayerAndProps)
                        {
                            influencedBullet.selectedTags = Bullet.TargetTags.EnemyAndProps;
                        }
                        ChangeBulletColour(playerBulletColour);
                        ReflectBullet();
                        AdjustBulletSpeed(2);
                        // Damage is multiplied as an int; for example, damageDealt 2 becomes 10.
                        AdjustBulletDamage(5);
                    }
                }
                else if (!influenceEnemyBullets)
                {
                    // Bullets already aimed at the player side fall outside this test and pass
                    // through unchanged.
                    if (influencedBullet.selectedTags == Bullet.TargetTags.OnlyEnemy || influencedBullet.selectedTags == Bullet.TargetTags.EnemyAndProps)
                    {
                        if (influencedBullet.selectedTags == Bullet.TargetTags.OnlyEnemy)
                        {
                            influencedBullet.selectedTags = Bullet.TargetTags.OnlyPlayer;
                        }
                        if (influencedBullet.selectedTags == Bullet.TargetTags.EnemyAndProps)
                        {
                            influencedBullet.selectedTags = Bullet.TargetTags.PlayerAndProps;
                        }

                        ChangeBulletColour(enemyBulletColour);
                        ReflectBullet();
                        AdjustBulletSpeed(0.5f);
                    }
                }
            }
        }

        /// <summary>
        /// FlipDirection turns the bullet 180 degrees about its own up axis, and PassThrough leaves
        /// its heading as it was.
        /// </summary>
        void ReflectBullet()
        {
            if (refType == ReflectionType.AngleBounce)
            {
                Debug.Log("Angular bullet reflection not implemented yet");
            }
            else if (refType == ReflectionType.FlipDirection)
            {
                influencedBullet.transform.Rotate(Vector3.up, 180);
            }
            else if (refType == ReflectionType.PassThrough)
            {
                return;
            }
        }

        void ChangeBulletColour(Color newCol)
        {
            // Each child particle system is stopped before its start colour changes and played
            // again afterwards, so newly emitted particles use the new colour; the bullet then
            // updates its indicators.
            foreach (ParticleSystem ps in influencedBullet.GetComponentsInChildren<ParticleSystem>())
            {
                ParticleSystem.MainModule ma = ps.main;
                ps.Stop();
                ma.startColor = newCol;
                ps.Play();
            }
            influencedBullet.SetIndicatorColours();
        }

        void AdjustBulletSpeed(float speedMultiplier)
        {
            // Only bullets moved by BM_MoveOverTime change speed; any other bullet keeps its own.
            if (influencedBullet.GetComponent<BM_MoveOverTime>())
            {
                influencedBullet.GetComponent<BM_MoveOverTime>().speed *= speedMultiplier;
            }
        }

        void AdjustBulletDamage(int damageMultipler)
        {
            influencedBullet.damageDealt *= damageMultipler;
        }
    }
}
