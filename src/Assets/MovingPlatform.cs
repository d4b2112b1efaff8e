/*
 * Moves a rigidbody platform from its start position to the first node while activated, pausing
 * waitDelay seconds after each trip. With looping it then travels back and forth between those two
 * points; otherwise it stops after one trip. Players inside its trigger are nudged upward while it
 * rises, and activation or deactivation plays any attached AudioSource.
 */
using UnityEngine;

[AddComponentMenu("Warden/Trap/Moving Platform")]
[RequireComponent(typeof(Rigidbody))]
public class MovingPlatform : Trap {
    public float speed = 0.1f;
    public Transform[] nodes;
    public bool startActivated;
    public bool looping;

    public float waitDelay;

    Vector3 lastPos;
    Vector3 destPos;

    int stop;
    float rate;
    float timer;

    void Start () {
        if (startActivated)
		{
			Activate();
		}
		lastPos = transform.position;
        // stop is never changed from 0, so only the first node is used as a destination.
        destPos = nodes[stop].position;
    }

    void Update () {
        if (activated)
        {
            if (timer <= 0)
            {
                // rate climbs from 0 to 1 at speed per second, so a trip takes 1/speed seconds;
                // the default 0.1 gives ten seconds.
                rate += Time.deltaTime * speed;
                rb.MovePosition( Vector3.Lerp(lastPos, destPos, rate));
                if(rate >= 1f)
                {
                    timer = waitDelay;
                    rate = 0f;

                    if(looping)
                    {
                        destPos = lastPos;
                        // Swapping endpoints reverses the next trip, with the current transform
                        // position becoming its start.
                        lastPos = transform.position;
                    }
                    else
                    {
                        activated = false;
                    }
                }
            }
            else
            {
                timer -= Time.deltaTime;
            }
        }
    }

	public override void Activate () {
		base.Activate ();

		if (GetComponent<AudioSource> ()) {
			GetComponent<AudioSource> ().Play ();
		}
	}

	public override void Deactivate () {
		base.Deactivate ();

		if (GetComponent<AudioSource> ()) {
			GetComponent<AudioSource> ().Play ();
		}
	}

    void OnTriggerStay(Collider other)
    {
        // destPos above lastPos means the platform is on its upward trip; the player is translated
        // up one unit per second while inside the trigger.
        if (other.tag == "Player" && destPos.y > lastPos.y)
        {
            other.transform.Translate(Vector3.up * Time.deltaTime);
        }
    }
}
