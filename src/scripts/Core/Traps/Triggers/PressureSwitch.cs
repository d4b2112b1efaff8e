using UnityEngine;

[AddComponentMenu("Warden/Trigger/Pressure Switch")]
public class PressureSwitch : TrapTrigger
{
	[Tooltip("Once the button is down it will forever more be down.")]
	public bool locks;
	[Tooltip("The glow colour will change to this when the button is down, and back to it's default when not.")]
	public Color glowActivatedColour;
	
	Color glowIdleColour;
	bool playerInTrigger;
	Transform mesh;
	Renderer glow;
	/// <summary>
	/// Counts the non-player colliders on the plate. The player is tracked separately by a flag.
	/// </summary>
	int hits;
	
	void Start()
	{
		mesh = transform.Find("Mesh");
		// Needs children named "Mesh" and "Glow". A missing Glow throws here.
		glow = transform.Find("Glow").GetComponent<Renderer>();
		glowIdleColour = glow.material.GetColor("_TintColor");
	}
	
	void OnTriggerEnter(Collider other)
	{
		// These layers are ignored on exit too, which keeps hits balanced.
		switch(other.gameObject.layer)
		{
			case 12: 
			case 14: 
			case 20: 
			case 21: 
				return;
		}
		
		// Activate when first person enters the pressure plate zone
		if (hits <= 0 && !playerInTrigger)
		{
			// Only the first arrival presses the plate: glow, traps, four corner dust puffs, and
			// the mesh lowered to -0.4.
			glow.material.SetColor("_TintColor", glowActivatedColour);
			ActivateTraps();
			SolriVia.SparklerManager.Emit("DustPuff", transform.position + transform.right * 2 + transform.forward * 2, 5);
			SolriVia.SparklerManager.Emit("DustPuff", transform.position + transform.right * 2 - transform.forward * 2, 5);
			SolriVia.SparklerManager.Emit("DustPuff", transform.position - transform.right * 2 + transform.forward * 2, 5);
			SolriVia.SparklerManager.Emit("DustPuff", transform.position - transform.right * 2 - transform.forward * 2, 5);
			mesh.localPosition = Vector3.down * .4f;
		}
		
		if(other.tag == "Player")
		{
			playerInTrigger = true;
		}
		else
		{
			// We can get rid of ghost collisions, and other object colliding, this way.
			hits ++;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// A locking plate ignores every exit, so it stays pressed.
		if(locks)
		{
			return;
		}
		
		switch(other.gameObject.layer)
		{
			case 12: 
			case 14: 
			case 20: 
			case 21: 
				return;
		}
	
		if(other.tag == "Player")
		{
			playerInTrigger = false;
		}
		else
		{
			// We can get rid of ghost collisions, and other object colliding, this way.
			hits --;
		}
		
		// We can deactivate our traps when either the player, or an object, leave the trigger zones.
		if (hits <= 0 && !playerInTrigger)
		{ 
			glow.material.SetColor("_TintColor", glowIdleColour);
			DeactivateTraps(); 
			// Clamps hits back to zero in case exits outnumbered enters.
			hits = 0;
				// The resting height is -0.25, against -0.4 while pressed.
				mesh.localPosition = Vector3.down * .25f;
		}
	}
}
