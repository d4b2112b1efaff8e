/*
 * Raises the door by climbDistance in local space when activated and lowers it back when
 * deactivated, easing toward the target in Update and stopping within 0.1 units. Dust puffs mark
 * it leaving the closed spot and landing back. lockOpen makes Deactivate do nothing, so the door
 * stays up once opened.
 */
using UnityEngine;

[AddComponentMenu("Warden/Trap/Vertical Door")]
public class VerticalDoor : Trap 
{
	[Tooltip("Speed multiplier for how fast the door will close when deactivated. If left at 0 the openSpeed will be used. You can make this very slow to create Indiana Jones-style door races.")]
	public float closeSpeed;
	[Tooltip("True - Once this door opens, it will stay open.")]
	public bool lockOpen;
	[Tooltip("True - Once this door opens, it will stay open.")]
	public bool debugThis;
	[Tooltip("Distance in Unity units that the door will ascend by, relative to it's starting position, when opened.")]
	public float climbDistance = 4;
	[Tooltip("Speed multiplier for how fast the door will open when activated.")]
	public float openSpeed = 1.0f;
	
	Vector3 originPos;
	Vector3 openPos;
	bool opening;
	bool closing;
	
	void Start()
	{
		originPos = transform.localPosition;
		openPos = originPos + Vector3.up * climbDistance;
		// A closeSpeed of 0 means openSpeed is used; this is resolved once at start.
		if(closeSpeed == 0)
		{
			closeSpeed = openSpeed;
		}
	}
	
	void Update()
	{
		if(opening)
		{
			// Each frame the door covers a fixed fraction of the remaining gap. At openSpeed 1 and
			// 60 fps that is about 1.7%, so a 4-unit climb takes roughly 3.7 seconds to get within
			// 0.1.
			transform.localPosition = Vector3.Lerp(transform.localPosition, openPos, openSpeed * Time.deltaTime);
			if(Vector3.Distance(transform.localPosition, openPos) < 0.1)
			{
				opening = false;
			}
		}
		else if(closing)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, originPos, closeSpeed * Time.deltaTime);
			if(Vector3.Distance(transform.localPosition, originPos) < 0.1)
			{
				closing = false;
				EmitDust();
			}
		}
	}
	
	public override void Activate()
	{
		// Dust is emitted only when opening starts near the closed position, not when the door
		// reverses mid-travel.
		if(Vector3.Distance(transform.localPosition, originPos) < 0.1f)
		{
			EmitDust();
		}
		opening = true;
		closing = false;
	}
	
	public override void Deactivate()
	{
		if(lockOpen)
		{
			return;
		}
		opening = false;
		closing = true;
	}
	
	void EmitDust()
	{
		SolriVia.SparklerManager.Emit("DustPuff", pos + transform.right * 2, 3);
		SolriVia.SparklerManager.Emit("DustPuff", pos - transform.right * 2, 3);
	}
}
