/*
 * Gives this object's material a random main-texture offset once at start, using the first
 * renderer found among a mesh, particle or line renderer; with none of them nothing changes.
 */
using UnityEngine;

public class UVOffSetter : MonoBehaviour {

	public float XOffset;
	public float YOffset;
	private Vector2 newOffset;
	private Material mat;
	
	// Use this for initialization
	void Start () {
		
		// Each axis is drawn between zero and its public maximum, so a maximum of 0 leaves that
		// axis unshifted.
		newOffset.x = Random.Range(0,XOffset);
		newOffset.y = Random.Range(0,YOffset);
		
		if(transform.GetComponent<MeshRenderer>())
			mat = transform.GetComponent<MeshRenderer>().material;
		else if(transform.GetComponent<ParticleSystemRenderer>())
			mat = transform.GetComponent<ParticleSystemRenderer>().material;
		else if(transform.GetComponent<LineRenderer>())
			mat = transform.GetComponent<LineRenderer>().material;
		
		if(mat != null)
		mat.SetTextureOffset("_MainTex", newOffset);
	}
		
}
