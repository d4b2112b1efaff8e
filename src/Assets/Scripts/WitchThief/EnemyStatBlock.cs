/*
 * Asset describing one spawnable enemy type, creatable from the Create menu. ArenaManager charges
 * difficulty as the point cost per spawned enemy and multiplies the spawned instance's scale by
 * SpawnScale.
 */
using UnityEngine;

namespace WitchThief
{
    [CreateAssetMenu(fileName = "EnemyStatBlock", menuName = "EnemyStatBlock", order = 900)]
    public class EnemyStatBlock : ScriptableObject
    {
        public Entity spawnedEnemy;
        public EnemyType enemyType;
        public float difficulty = 0.2f;
        public float SpawnScale = 1f;

        public enum EnemyType
        {
            TargetFire,
            DumbFire,
            BeamFire,
            ArcFire,
            Hive,
            TargetSummon,
            Swarm
        }
    }
}
