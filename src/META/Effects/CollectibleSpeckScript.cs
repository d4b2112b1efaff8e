/*
 * Steers a collectible speck from a random starting heading toward a target, which is trackToPos
 * when set and otherwise the player's position, by updating the inherited fwd and pos each frame
 * inside one coroutine started from Start. On arrival it deactivates hitDisable, spawns hitEffect,
 * holds itself on the target for one second while its trail shortens, then destroys its own
 * GameObject.
 */
using UnityEngine;
using System.Collections;



public class CollectibleSpeckScript : SuperBehaviour {
    TrailRenderer trail;
    [Tooltip("(Optional) The transform you want this speck to track towards. Leave blank to use player instance")]
    public Transform trackToPos;
    [Range(0.1f, 20)]
    public float moveSpeed = 2f, turnSpeed = 2f;
    public float hitThreshold = 0.1f;

    public GameObject hitEffect, hitDisable;

    Vector3 target {
        get {
            return trackToPos ? trackToPos.position : WitchThief.WitchThiefBehaviour.thePlayer.pos;
        }
    }

    void Start() {
        trail = GetComponentInChildren<TrailRenderer>();
        fwd = Random.onUnitSphere;
        // Shifts the speed by up to 0.1 either way, so specks spawned together with the same
        // settings drift apart.
        moveSpeed += Random.Range(-0.1f, 0.1f);
        StartCoroutine(Fly());
    }

    IEnumerator Fly() {
        float t = 0;
        while (t < 0.2f) {
            t += Time.deltaTime;
            fwd = Vector3.RotateTowards(fwd, target - pos, Time.deltaTime * turnSpeed, 0);
            pos += fwd * Time.deltaTime * moveSpeed;
            yield return null;
        }
        // After the fixed 0.2-second launch, speed grows by 0.1 and turn rate by 2 each second, so
        // a speck circling the target tightens until it comes within hitThreshold.
        while (Vector3.Distance(target, pos) > hitThreshold) {
            fwd = Vector3.RotateTowards(fwd, target - pos, Time.deltaTime * turnSpeed, 0);
            pos += fwd * Time.deltaTime * moveSpeed;
            moveSpeed += Time.deltaTime * 0.1f;
            turnSpeed += Time.deltaTime * 2;
            yield return null;
        }

        t = 0;
        if (hitDisable != null) {
            hitDisable.SetActive(false);
        }
        if (hitEffect != null) {
            Instantiate(hitEffect, this.transform.position, this.transform.rotation);
        }
        while (t < 1f) {
            t += Time.deltaTime;
            if (trail) {
                trail.time -= Time.deltaTime;
            }
            pos = target;
            
            yield return null;
        }

        
        Destroy(gameObject);
    }
}
