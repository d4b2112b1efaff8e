/*
 * Pulses a bullet's local scale between per-axis minimum and maximum values along a sine wave.
 */
using UnityEngine;
namespace WitchThief {
public class BM_PulseScale : BulletModifier {
	public float frequency;
  	public float minScaleX;
  	public float maxScaleX;
  	public float minScaleY;
  	public float maxScaleY;
  	public float minScaleZ;
  	public float maxScaleZ;
  	public bool useCurrentScaleAsMin;
  	private float t;
  	private Vector3 tempScale;

	private void Start ()
	{
		// Taking the current scale as the minimum makes the pulse grow outward from the size the
		// object starts with.
		if (useCurrentScaleAsMin) {
			minScaleX = transform.localScale.x;
			minScaleY = transform.localScale.y;
			minScaleZ = transform.localScale.z;
		}
	}

	private void Update ()
	{
		// Maps the sine from -1..1 onto 0..1; t is 0.5 when Time.time is zero and reaches 1 when
		// the scaled angle hits π/2.
		t = (Mathf.Sin(Time.time * WitchThiefBehaviour.gameTimeScalar * frequency) + 1f) / 2f;

		tempScale.x = Mathf.Lerp(minScaleX, maxScaleX, t);
		tempScale.y = Mathf.Lerp(minScaleY, maxScaleY, t);
		tempScale.z = Mathf.Lerp(minScaleZ, maxScaleZ, t);

		transform.localScale = tempScale;
	}
}
}
