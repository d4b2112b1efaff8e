/*
 * Spawns a chain of lightning bolts across targets one jump at a time in a coroutine, waiting
 * timeBetweenJumps between jumps and spawning hitEffect at each struck target. After the last jump
 * it waits selfDestructTimer, then either restarts the whole chain or destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ChainLightningHandler : MonoBehaviour
{

    public Transform source;
    public Transform[] targets;
    public float timeBetweenJumps;
    public ChainLightningBolt chainLightningBolt;
    public GameObject hitEffect;
    public float hitOffset;
    public float selfDestructTimer;
    public bool repeatInstead;

    // Use this for initialization
    void Start()
    {
        if (source == null)
        {
            Debug.Log("Lightning handler not setup correctly");
            Debug.Break();
        }

        StartCoroutine(ChainLightning());
    }

    IEnumerator ChainLightning()
    {
        // With an empty targets array no bolt is spawned, and only the final wait and the
        // repeat-or-destroy step run.
        int targetsWaiting = targets.Length;
        int currentTarget = 0;

        ChainLightningBolt currentBolt = null;

        while (targetsWaiting > 0)
        {
            // The first jump links source to targets[0]; each later jump links targets[i] back to
            // targets[i - 1], so three targets give source to T0, then T1 to T0, then T2 to T1.
            if (currentTarget == 0)
            {
                currentBolt = Instantiate(chainLightningBolt, Vector3.zero, Quaternion.identity) as ChainLightningBolt;
                currentBolt.homeTarget = source;
                currentBolt.newTarget = targets[0];
                if (hitEffect != null)
                {
                    Instantiate(hitEffect, targets[0].position, Quaternion.identity);
                }
            }
            else
            {
                currentBolt = Instantiate(chainLightningBolt, Vector3.zero, Quaternion.identity) as ChainLightningBolt;
                currentBolt.homeTarget = targets[currentTarget];
                currentBolt.newTarget = targets[currentTarget - 1];
                if (hitEffect != null)
                {
                    Instantiate(hitEffect, targets[currentTarget].position, Quaternion.identity);
                }
            }

            targetsWaiting--;
            currentTarget++;

            yield return new WaitForSeconds(timeBetweenJumps);
        }

        yield return new WaitForSeconds(selfDestructTimer);

        if (repeatInstead)
        {
            // Starts a fresh coroutine and lets this one end, so the chain repeats with the same
            // targets.
            StartCoroutine(this.ChainLightning());
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
