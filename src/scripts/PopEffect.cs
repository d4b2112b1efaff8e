/*
 * Plays short pooled impact effects where bullets pop. PopEffectPools keeps one queue of idle
 * effects per type. Request hands one out, reusing a queued instance or instantiating the type's
 * prefab under the pool object. Init then places the effect on the bullet, plays its particles and
 * sound, and counts down before handing itself back through Return. The queues are static, so
 * every pool instance shares them, and they are emptied when the pool object is disabled.
 */
using UnityEngine;
using System.Collections;

namespace WitchThief
{
    public class PopEffect : WitchThiefBehaviour
    {
        [SerializeField]
        private PopEffectTypes type;
        [SerializeField]
        private ParticleSystem particleSystem;
        [SerializeField, Range(0, 100)]
        private float delay = 1;

        internal void Init(Bullet b)
        {
            transform.position = b.pos;
            transform.rotation = b.rot;
            if (particleSystem)
            {
                particleSystem.Play();
            }
            audioController.PlayBulletSFX(audioController.sfx_BulletPop, true, transform, 0.25f);
            StartCoroutine(DelayedReturn());
        }

        private IEnumerator DelayedReturn()
        {
            // The delay runs in game time. With delay 1 and gameTimeScalar 0.5 the effect lives
            // about 2 real seconds, and while the scalar is 0 the countdown does not advance.
            float t = delay;
            while (t > 0)
            {
                t -= Time.deltaTime * gameTimeScalar;
                yield return null;
            }
            if (particleSystem)
            {
                particleSystem.Stop();
            }
            PopEffectPools.Return(this, type);
        }
    }

    public class PopEffectPools : SolriVia.Singleton<PopEffectPools>
    {
        private static bool debugThis;

        /// <summary>
        /// Prefabs and queues are both indexed by the enum's integer value, so each array needs one
        /// slot per PopEffectTypes value.
        /// </summary>
        PopEffect[] _prefabs = new PopEffect[4];
        private static readonly System.Collections.Generic.Queue<PopEffect>[] pools = new System.Collections.Generic.Queue<PopEffect>[]
        {
        new System.Collections.Generic.Queue<PopEffect>(),
        new System.Collections.Generic.Queue<PopEffect>(),
        new System.Collections.Generic.Queue<PopEffect>(),
        new System.Collections.Generic.Queue<PopEffect>()
        };

        private PopEffect GetPrefab(PopEffectTypes type) {
            var path = string.Empty;
            switch (type)
            {
                case PopEffectTypes.none:
                case PopEffectTypes.player:
                    path = "PopEffect-PlayerBullet";
                    break;
                case PopEffectTypes.enemy:
                    path = "PopEffect-EnemyBullet";
                    break;
                case PopEffectTypes.slash:
                    path = "PopEffect-SwordMaidenSlashBullet";
                    break;
                case PopEffectTypes.ankh:
                    path = "PopEffect-WarlockAnkhBullet";
                    break;
                default:
                    break;
            }
            // Each prefab is loaded from Resources on the first request for its type and cached in
            // _prefabs. The none type uses the player prefab path but fills its own cache slot.
            return _prefabs[(int)type] ?? (_prefabs[(int)type] = (Resources.Load(path) as GameObject).GetComponent<PopEffect>());
        }

        internal static PopEffect Request(PopEffectTypes type)
        {
            PopEffect popEffect;
            // A reused instance comes back as it was left. Positioning, particles and the return
            // timer are all started by Init, not here.
            if (pools[(int)type].Count > 0)
            {
                popEffect = pools[(int)type].Dequeue();
                if (debugThis)
                {
                    Log($"{type} pop available in pool. Pool size is {pools[(int)type].Count}");
                }
            }
            else
            {
                popEffect = Instantiate(instance.GetPrefab(type), instance.transform);
                if (debugThis)
                {
                    Log($"{type} pop instantiated. Pool size is {pools[(int)type].Count}");
                }
            }

            return popEffect;
        }

        internal static void Return(PopEffect popEffect, PopEffectTypes type)
        {
            if (debugThis)
            {
                Log($"Pop {type} returned to pool. Pool size is {pools[(int)type].Count}");
            }
            // The Contains check keeps an effect from being queued twice if it is returned twice.
            // Without it, two Requests could hand out the same instance.
            if (popEffect != null && !pools[(int)type].Contains(popEffect))
            {
                pools[(int)type].Enqueue(popEffect);
            }
        }

        protected void OnDisable()
        {
            foreach (var pool in pools)
            {
                pool.Clear();
            }
        }

        private static void Log(string message)
        {
            Debug.Log($"PopEffectPools: {message}");
        }
    }
}
