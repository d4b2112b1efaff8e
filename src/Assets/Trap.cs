/*
 * Base behaviour for trap components: virtual Activate and Deactivate calls toggle a protected
 * activated flag that subclasses can poll. A static switch logs every call of the base methods.
 */
using UnityEngine;

using UnityEngine.Scripting; // For "[Preserve]"
using JetBrains.Annotations; // For "[UsedImplicitly]"

public class Trap : SuperBehaviour
{
	public static bool debugAllTraps = false;
	
	protected bool activated;

    public virtual void Activate ()
	{
		// Activating turns on this trap's own GameObject if it is inactive; Deactivate does not
		// turn it off again.
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		
		if (debugAllTraps)
		{
			Debug.Log("Trap activated: " + name, this);
		}
		activated = true;
	}

    public virtual void Deactivate ()
	{
		if (debugAllTraps)
		{
			Debug.Log("Trap deactivated: " + name, this);
		}
		activated = false;
	}
}
