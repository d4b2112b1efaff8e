/*
 * Jitters this object around the position it had at Start, one coroutine per Shake call, then
 * returns it to that position.
 */
using UnityEngine;
using System.Collections;

public class CamShakeControl : MonoBehaviour {

    public float intensity;
    public float frequency;

    Vector3 orgPos;
    Vector3 tempPos;
    float minThreshold;

    private void Start()
    {
        orgPos = gameObject.transform.position;
    }

    public void Shake (float Intensity, float Frequency)
    {
        StartCoroutine(Shaker(Intensity, Frequency));
    }
    

    IEnumerator Shaker(float Intensity, float Frequency)
    {
        while (Intensity > minThreshold)
        {
            tempPos = orgPos + Random.insideUnitSphere * Intensity;
            transform.position = tempPos;
            // Each step subtracts only that frame's deltaTime, not the waited Frequency, so an
            // intensity of 1 at 60 frames a second takes about 60 steps.
            Intensity -= Time.deltaTime;
            yield return new WaitForSeconds(Frequency);

        }
        transform.position = orgPos;
        yield return null;
    }
}
