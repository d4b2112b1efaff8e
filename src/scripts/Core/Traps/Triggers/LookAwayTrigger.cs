/*
 * While enabled, polls at random intervals of up to one second. When the renderer becomes visible,
 * it activates the traps and emits a surprise glyph; when it is no longer visible, it deactivates
 * them and emits a confused glyph.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LookAwayTrigger : TrapTrigger
{
	void Start()
	{
		StartCoroutine("Check");
	}
	
	IEnumerator Check()
	{
		while(enabled)
		{
			if(ren.isVisible && !activated )
			{
				SolriVia.SparklerManager.Emit("SurpriseGlyph", pos + Vector3.up);
				ActivateTraps();
			}
			else if(!ren.isVisible && activated)
			{
				SolriVia.SparklerManager.Emit("ConfusedGlyph", pos + Vector3.up);
				DeactivateTraps();
			}
			
			yield return new WaitForSeconds(Random.Range(0.0f, 1.0f));
		}
	}
}
