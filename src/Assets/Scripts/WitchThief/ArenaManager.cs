/*
 * Runs one arena encounter. StartArena, called by ArenaStartTrigger, shuts the entrance and starts
 * a coroutine that plays numberOfWaves waves in turn, then opens the exit. Each wave spends a
 * difficulty budget on enemies: first one hard enemy type on a random hard spawn line, then a
 * random type for each base line, spaced evenly along that line. The wave coroutine checks every
 * frame until every spawned entity is destroyed, and attaches a bullet emitter to the last
 * survivor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WitchThief
{
    public class ArenaManager : WitchThiefBehaviour
    {
        private int currentWaveNumber;
        public int numberOfWaves = 3;
        /// <summary>
        /// Base budget per wave; DungeonRoom adds its room number at Start, and WaveRoutine adds
        /// the count of waves already played.
        /// </summary>
        public float waveDifficulty = 3f;
        public float hardEnemyThreshold = 1.1f;

        public ArenaSpawnLine[] spawnLinesHard;
        public ArenaSpawnLine[] spawnLinesBase;
        private List<ArenaSpawnLine> spawnLinesShuffled;

        public List<EnemyStatBlock> potentialEnemies = new List<EnemyStatBlock>();

        private List<EnemyStatBlock> potentialHardEnemies = new List<EnemyStatBlock>();

        /// <summary>
        /// Destroyed entries stay in the list and are skipped through Unity's null comparison.
        /// </summary>
        public List<Entity> waveEntities;
        public GameObject finalEnemyBulletEmitter;

        private IEnumerator ArenaRoutineInstance;
        private bool wavesComplete;
        private bool waveActive;
        private int waveEntityCount;

        public Animator doorEntrance;
        public Animator doorExit;
        public string doorOpenTrigger = "Open";
        public string doorCloseTrigger = "Close";

        // Start is called before the first frame update
        void Start()
        {
            doorEntrance.SetTrigger(doorOpenTrigger);

            // The hard list is a subset of potentialEnemies, so base lines may still pick hard
            // types.
            LoadHardEnemies(potentialEnemies);
        }

        public void StartArena()
        {
            ArenaRoutineInstance = ArenaRoutine();
            StartCoroutine(ArenaRoutineInstance);
            doorEntrance.SetTrigger(doorCloseTrigger);
        }

        IEnumerator ArenaRoutine()
        {
            while (!wavesComplete)
            {
                yield return StartCoroutine(WaveRoutine());
                yield return StartCoroutine(WaitForGameTime(1.25f));

                // WaveRoutine has already incremented currentWaveNumber, so with 3 waves the
                // budgets are waveDifficulty + 0, + 1 and + 2. One wave always runs because the
                // check follows it.
                if (currentWaveNumber >= numberOfWaves)
                {
                    wavesComplete = true;
                }

                yield return null;
            }

            Debug.Log("Arena Complete");
            doorExit.SetTrigger(doorOpenTrigger);

            yield return null;
        }

        IEnumerator WaveRoutine()
        {
            waveEntities.Clear();
            waveActive = true;

            bool finalEmitterSpawned = false;

            DetermineSpawns(waveDifficulty + currentWaveNumber);
            currentWaveNumber += 1;

            yield return null;

            while (waveActive)
            {
                yield return null;

                waveActive = false;
                // Destroyed Unity objects compare equal to null, so this counts survivors. The
                // wave stays active while any remain.
                waveEntityCount = waveEntities.FindAll(x => x != null).Count;

                foreach (Entity e in waveEntities)
                {
                    if (e != null)
                    {
                        waveActive = true;
                    }

                    // With one or fewer left and e alive, e is the sole survivor; it gets the
                    // emitter once per wave.
                    if (!finalEmitterSpawned && e != null && waveEntityCount <= 1 && finalEnemyBulletEmitter != null)
                    {
                        SpawnFinalBulletEmiter(e);
                        finalEmitterSpawned = true;
                    }
                }

                // A wave with nothing spawned ends at once.
                if (waveEntities.Count <= 0)
                {
                    waveActive = false;
                }

                yield return null;
            }

            Debug.Log("Wave " + currentWaveNumber + " Complete");

            yield return null;
        }

        /// <summary>
        /// Each spawn takes floor(remaining points / difficulty) enemies, capped at the line's
        /// maxSpawns, and subtracts their cost. Example: a budget of 3 and a hard enemy costing 1.5
        /// on a line allowing 4 gives 2 enemies and 0 left. Adding 1.05 (0.35 × 3) then lets a
        /// 0.2-cost base enemy yield 5, subject to that line's cap.
        /// </summary>
        void DetermineSpawns(float difficultyCurrency)
        {
            float currentCost = difficultyCurrency;
            int entityChoice = 0;

            Debug.Log("Starting difficulty points " + currentCost);

            // Both hard collections must be non-empty, or index 0 is out of range.
            int spawnLineChoice = UnityEngine.Random.Range(0, spawnLinesHard.Length);
            entityChoice = UnityEngine.Random.Range(0, potentialHardEnemies.Count);

            // If one hard enemy costs more than the whole budget, the hard spawn is skipped.
            if (potentialHardEnemies[entityChoice].difficulty <= difficultyCurrency)
            {
                int entityCount = (int)(currentCost / potentialHardEnemies[entityChoice].difficulty);

                if (entityCount > spawnLinesHard[spawnLineChoice].maxSpawns)
                {
                    entityCount = spawnLinesHard[spawnLineChoice].maxSpawns;
                }

                SpawnWave(spawnLinesHard[spawnLineChoice], entityCount, entityChoice, potentialHardEnemies);
                Debug.Log("Hard enemy cost: " + entityCount * potentialHardEnemies[entityChoice].difficulty);
                currentCost -= entityCount * potentialHardEnemies[entityChoice].difficulty;
            }

            // Base lines get 35% of waveDifficulty on top of what the hard spawn left.
            currentCost += 1f * (waveDifficulty * 0.35f);

            foreach (ArenaSpawnLine asl in spawnLinesBase)
            {
                entityChoice = UnityEngine.Random.Range(0, potentialEnemies.Count);

                if (potentialEnemies[entityChoice].difficulty <= difficultyCurrency)
                {
                    int entityCount = (int)(currentCost / potentialEnemies[entityChoice].difficulty);

                    if (entityCount > asl.maxSpawns)
                    {
                        entityCount = asl.maxSpawns;
                    }

                    SpawnWave(asl, entityCount, entityChoice, potentialEnemies);
                    Debug.Log("Spawn line enemy cost: " + entityCount * potentialEnemies[entityChoice].difficulty);
                    currentCost -= entityCount * potentialEnemies[entityChoice].difficulty;
                }
            }

            Debug.Log("Remaining difficulty points " + currentCost);
            Debug.Log("Spent points " + (difficultyCurrency - currentCost));
        }

        void SpawnWave(ArenaSpawnLine spawnLine, int entityCount, int entityIndex, List<EnemyStatBlock> enemyList)
        {
            for (int i = 0; i < entityCount; i++)
            {
                Vector3 spawnPosition = Vector3.zero;

                // Later entities use t = i/(entityCount-1), so 3 entities land at t 0, 0.5 and 1.
                // A single entity never divides by zero.
                if (i == 0)
                {
                    spawnPosition = spawnLine.lineStart.position;
                }
                else
                {
                    spawnPosition = Vector3.Lerp(spawnLine.lineStart.position, spawnLine.lineEnd.position, (float)i / (float)(entityCount - 1));
                }

                Entity entityInstance = GameObject.Instantiate(enemyList[entityIndex].spawnedEnemy, spawnPosition, spawnLine.lineStart.rotation);
                entityInstance.name = "e" + i + " " + entityInstance.name;

                entityInstance.scale *= enemyList[entityIndex].SpawnScale;
                waveEntities.Add(entityInstance);

                // Single-point lines stop after the first entity.
                if (spawnLine.singlePoint)
                {
                    break;
                }
            }
        }

        void ShuffeSpawnLines()
        {

        }

        void LoadHardEnemies(List<EnemyStatBlock> enemyList)
        {
            potentialHardEnemies.Clear();

            foreach (EnemyStatBlock esb in enemyList)
            {
                if (esb.difficulty >= hardEnemyThreshold)
                {
                    potentialHardEnemies.Add(esb);
                }
            }
        }

        void SpawnFinalBulletEmiter(Entity e)
        {
            if (e != null)
            {
                // Parented one unit above the entity, so it follows the entity and is destroyed
                // with it.
                GameObject.Instantiate(finalEnemyBulletEmitter, e.transform.position + Vector3.up, e.transform.rotation, e.transform);
            }
        }
    }
}
