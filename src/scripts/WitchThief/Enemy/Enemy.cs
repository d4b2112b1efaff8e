using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    /// <summary>
    /// Base for a regular enemy, tagged "Enemy". Keeps a list of every living enemy for the spells and cheats.
    /// </summary>
    public class Enemy : Entity
    {
        public static List<Enemy> allEnemies = new List<Enemy>();

        [Header("Base Enemy Variables")]
        [Tooltip("If true, this enemy is destroyed when it touches the player.")]
        public bool DestructOnContact;

        //Where the enemy stood last frame, the player pushes it back there when they overlap.
        [HideInInspector]
        public Vector3 lastFramePos;

        void Reset()
        {
            gameObject.tag = "Enemy";
        }

        private void Awake()
        {
            allEnemies.Add(this);
            lastFramePos = pos;
        }

        private void LateUpdate()
        {
            lastFramePos = pos;
        }

        private void OnDestroy()
        {
            allEnemies.Remove(this);
        }

        //Counted when its death is over and it leaves its drops.
        protected override void SpawnObjects()
        {
            SessionDebugInfo.enemiesSlainTotal++;
            SaveSystem.saveFile.stat_DeathsEnemiesTotal++;
            base.SpawnObjects();
        }

        /// <summary>
        /// Dies at once, used when touching the player.
        /// </summary>
        public void SelfDestruct()
        {
            Die();
        }

        /// <summary>
        /// Dies on the next frame.
        /// </summary>
        public IEnumerator ScheduleDeath()
        {
            yield return null;
            Die();
        }
    }
}
