/*
 * On each left click, casts a ray from the main camera through the cursor and spawns the effect at
 * the first hit within 10000 units, with no rotation.
 */
using UnityEngine;

public class VFXTestInstantiator : MonoBehaviour
{
	public GameObject effect;
	
	private Ray ray;
	private RaycastHit hit;
	
	// Update is called once per frame
	void Update ()
	{
	
		if(Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(ray, out hit, 10000))
			{
				Instantiate(effect, hit.point, Quaternion.identity);
			}
		}
	}
}
