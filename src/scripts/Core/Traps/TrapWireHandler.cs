/*
 * Drives a glow on every child renderer through the shader float _DRange, ramping it between 0 and
 * 1 over about one second in Update. Activate and Deactivate only pick the ramp direction, which
 * deactivateOnTrigger swaps, and then defer to the base trap.
 */
using UnityEngine;

public class TrapWireHandler : Trap 
{
	[Tooltip("[DEPRECATED]True - Wires will glow for 1 second when activated. False - Wires will glow continuously until trap is deactivated.")]
	public bool pulse;
	[Tooltip("True - Wires will pulse on deactivate instead of activate.")]
	public bool glowOnDeactivate;
	[Tooltip("True - Will be glowing at start.")]
	public bool startActivated;
	[Tooltip("Deactivate when Triggered")]
	public bool deactivateOnTrigger;
	
	Renderer[] wires;
	float t;
	bool glowUp;
	bool glowDown;
	
	void Start() 
	{
		wires = GetComponentsInChildren<Renderer>();
		if(startActivated)
		{
			foreach(Renderer ren in wires)
			{
				ren.material.SetFloat("_DRange", 1);
			}
			t = 1;
			activated = true;
		}
		else
		{
			foreach(Renderer ren in wires)
			{
				ren.material.SetFloat("_DRange", 0);
			}
		}
	}
	
	void Update()
	{
		// glowUp is checked first, so if both flags are set the glow finishes rising before it
		// falls.
		if(glowUp)
		{
			t += Time.deltaTime;
			// t is not clamped, so the last value written can overshoot 1 or 0 by one frame's
			// deltaTime. With pulse set, reaching 1 starts the fall back to 0.
			if(t >= 1)
			{
				glowUp = false;
				if(pulse == true)
				{
					glowDown = true;
				}
			}
			foreach(Renderer ren in wires)
			{
				ren.material.SetFloat("_DRange", t);
			}
		}
		else if(glowDown)
		{
			t -= Time.deltaTime;
			if(t <= 0)
			{
				glowDown = false;
			}
			foreach(Renderer ren in wires)
			{
				ren.material.SetFloat("_DRange", t);
			}
		}	
	}
	
	public override void Activate()
	{	
		if(deactivateOnTrigger)
		{
			glowDown = true;
		}
		else
		{
			glowUp = true;
		}
		base.Activate();
	}
	
	public override void Deactivate()
	{
		if(deactivateOnTrigger)
		{
			glowUp = true;
		}
		else
		{
			glowDown = true;
		}
		base.Deactivate();
	}
}
