/*
 * Draws one short-lived lightning segment between two transforms, both raised by groundOffset. It
 * spawns contactEffect at each end and destroys itself once boltLifeTime has run down in Update.
 */
using UnityEngine;

public class ChainLightningBolt : MonoBehaviour
{
    public Transform homeTarget;
    public Transform newTarget;
    public GameObject contactEffect;

    public float groundOffset = 0.5f;

    public LineRenderer boltLineRen;
    public float boltLifeTime = 0.2f;

    // Use this for initialization
    void Start()
    {
        if (homeTarget == null || newTarget == null || boltLineRen == null)
        {
            Debug.Log("Chain lightning not correctly setup");
            Debug.Break();
        }

        // Index 1 is the home end and index 0 the new target; the handler assigns both fields
        // after Instantiate, which takes effect because Start runs later, before the first Update.
        boltLineRen.SetPosition(1, homeTarget.position + Vector3.up * groundOffset);
        boltLineRen.SetPosition(0, newTarget.position + Vector3.up * groundOffset);

        Instantiate(contactEffect, homeTarget.position + Vector3.up * groundOffset, Quaternion.identity);
        Instantiate(contactEffect, newTarget.position + Vector3.up * groundOffset, Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {
        if (boltLifeTime > 0)
        {
            boltLifeTime -= Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
