/*
 * Shows and hides an object at a position instead of emitting particles; the base orientation
 * overloads route into these overrides.
 */
using UnityEngine;

namespace SolriVia
{
	/// <summary>
	/// Base Agent for opening/closing an object like an icon or UI menu.
	/// </summary>
	public class SparklerAgent_Icon : SparklerAgent {
    
		Animator anim;
    	bool on;
    	
        /// <summary>
        /// Skips the base Start, so no particle systems are cached; this agent's own methods never
        /// read them.
        /// </summary>
        public override void Start ()
		{			
			transform.position = Vector3.down * 1000;
			anim = GetComponent<Animator> ();
		}
		
		void Update() {
			if (!anim) {
				// Without an Animator, scale eases toward one while on and toward zero while off.
				transform.localScale = Vector3.Slerp(transform.localScale, on ? Vector3.one : Vector3.zero, Time.deltaTime * 5);
			}
		}
		
		public override GameObject Play(Vector3 pos)
		{
			on = true;
			transform.position = pos;
			if (anim) {
				anim.SetTrigger ("On");
			}
			return gameObject;
		}
		
		public override GameObject Play(Vector3 pos, int minNum, int maxNum) {
			return Play (pos);
		}
			
		public override GameObject Stop()
		{
			on = false;
			if (anim) {
				anim.SetTrigger ("Off");
			}
			return gameObject;
		}
		
	}
}
