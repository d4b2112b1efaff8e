/*
 * Fires its traps and deactivates itself once every watched entity has been destroyed. Kills are
 * counted each frame as null entries in either the array or the list, chosen by useList.
 * Optionally, when exactly one entity remains and more than two have died, a bullet emitter is
 * attached to that survivor once.
 */
using System.Collections.Generic;
using UnityEngine;


    public class ConquestTrigger : TrapTrigger
    {
        [SerializeField]
        public WitchThief.Entity[] conquestableEntities;
        [Tooltip ("If you want to populate the list on the fly check this")]
        public bool useList;
        [Tooltip("The list that will be used instead of the array.")]
        public List<WitchThief.Entity> conquestableEntitiesList;
        public GameObject finalEnemyBulletEmitter;
        /// <summary>
        /// Latches so that the emitter is spawned at most once.
        /// </summary>
        bool spawnedEmitter;
        public bool useFinalBulletEmitter = true;
        /// <summary>
        /// Set from the previous frame's count, so the emitter needs at least four entities. With
        /// three, one survivor means only two kills, which never passes &gt; 2.
        /// </summary>
        private bool moreThanTwoFlag;
        int killCount;
        /// <summary>
        /// When useList is set, Start leaves this alone, so it must be set in the inspector.
        /// </summary>
        public int killTarget;
        private void Start()
        {
            if (!useList)
                killTarget = conquestableEntities.Length;
            if (finalEnemyBulletEmitter == null)
                useFinalBulletEmitter = false;
        }

        private void Update()
        {
            if (!moreThanTwoFlag && killCount > 2)
                moreThanTwoFlag = true;
            // This check uses the count from the last frame, so on the first frame a killTarget of
            // 0 fires at once; SetActive(false) stops further updates.
            if (killCount >= killTarget)
            {
                ActivateTraps();
                transform.gameObject.SetActive(false);
            }

            // Recomputed from scratch each frame; destroyed Unity objects compare equal to null.
            killCount = 0;
            if (useList)
            {
                foreach (WitchThief.Entity e in conquestableEntitiesList)
                {
                    if (e == null)
                        killCount++;
                }
            }
            else
            {
                foreach (WitchThief.Entity e in conquestableEntities)
                {
                    if (e == null)
                        killCount++;
                }
            }

            if (useFinalBulletEmitter && moreThanTwoFlag && !spawnedEmitter)
            {
                if (useList)
                {
                    // Needs exactly one survivor, so if the last two die on the same frame, no
                    // emitter spawns.
                    if (killCount == conquestableEntitiesList.Count - 1)
                    {
                        spawnedEmitter = true;

                        if (finalEnemyBulletEmitter != null)
                        {
                            foreach (WitchThief.Entity e in conquestableEntitiesList)
                            {
                                if (e != null)
                                    SpawnFinalBulletEmiter(e);
                            }
                        }
                    }
                }
                else if (!useList)
                {
                    if (killCount == conquestableEntities.Length - 1)
                    {
                        spawnedEmitter = true;

                        if (finalEnemyBulletEmitter != null)
                        {
                            foreach (WitchThief.Entity e in conquestableEntities)
                            {
                                if (e != null)
                                    SpawnFinalBulletEmiter(e);
                            }
                        }
                    }
                }
            }
        }

        private void SpawnFinalBulletEmiter(WitchThief.Entity e)
        {
            // Parented to the entity, so the emitter moves with it and is destroyed along with it.
            if (e != null)
            Instantiate(finalEnemyBulletEmitter, e.transform.position + Vector3.up, e.transform.rotation, e.transform);
        }
    }
