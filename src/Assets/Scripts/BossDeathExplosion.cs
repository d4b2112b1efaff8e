/*
 * Plays a timed boss death sequence as one coroutine. For littleExplosionTime it scatters small
 * explosion prefabs at random points within effectRadius of the object. It then waits pauseTime,
 * spawns one big explosion at the centre, waits bigExplosionTime and destroys its own GameObject.
 * The first phase counts game time (Time.deltaTime times gameTimeScalar), while both later waits
 * use WaitForSeconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace WitchThief
{
	public class BossDeathExplosion : WitchThiefBehaviour
	{
        [Tooltip("These are the effects that will be spawned.")]
        public GameObject FXBigExplosion;
        [Tooltip("These are the effects that will be spawned.")]
        public GameObject FXLittleExplosion;

        [Tooltip("These variables control how long each section of the effect will last.")]
        public float littleExplosionTime = 1.0f;
        [Tooltip("These variables control how long each section of the effect will last.")]
        public float pauseTime = 1.0f;
        [Tooltip("These variables control how long each section of the effect will last.")]
        public float bigExplosionTime = 1.0f;

        public float littleExplosionFrequency = 1.0f;

        public float effectRadius = 1.0f;

        float t;
        float spawnTimer;
        Vector3 spawnPos;

		// Use this for initialization
		IEnumerator Start()
		{
            if (FXLittleExplosion == null || FXBigExplosion == null)
            {
                Debug.LogError("No explosion prefabs loaded into effect.");
            }
            t = 0;
            while (t <= littleExplosionTime)
            {
                t += Time.deltaTime * gameTimeScalar;
                spawnTimer += Time.deltaTime * gameTimeScalar;
                // A small explosion spawns each time the accumulated game time reaches
                // littleExplosionFrequency. With frequency 0.25 and littleExplosionTime 1.0, about
                // four spawn. Resetting to zero rather than subtracting drops that frame's
                // overshoot.
                if (spawnTimer >= littleExplosionFrequency)
                {
                    // insideUnitSphere gives a point inside a ball of radius 1, so scaling by
                    // effectRadius and adding the position keeps every spawn within effectRadius
                    // of the centre.
                    spawnPos = UnityEngine.Random.insideUnitSphere * effectRadius + transform.position;
                    Instantiate(FXLittleExplosion, spawnPos, Quaternion.identity);
                    spawnTimer = 0.0f;
                }

                yield return null;
            }

            yield return new WaitForSeconds(pauseTime);
            Instantiate(FXBigExplosion, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(bigExplosionTime);

            Destroy(gameObject);
			yield return null;
		}
	}
}
