/*
 * Base particle agent: Start caches every child ParticleSystem and parks the object 1000 units
 * below the origin. The orientation overloads rotate the agent, and every overload ends in
 * Play(pos, minNum, maxNum), which moves the agent to pos and emits a random burst from each
 * system. Because these calls are virtual, a subclass that overrides the three-argument overload
 * changes what every other base overload ends in.
 */
using UnityEngine;

namespace SolriVia
{
	/// <summary>
	/// The BASE Sparkler Agent class. Inherit from this if you want to add your own styles of agents.
	/// </summary>
	public class SparklerAgent : MonoBehaviour
	{

		[Header("Base Agent Settings")]
		[Range(0, 200)]
		public int minEmission;
		[Range(0, 200)]
		public int maxEmission;
        public bool debugThis;
        

		protected ParticleSystem[] ps;
		
		public virtual void Start ()
		{
			ps = GetComponentsInChildren<ParticleSystem> ();
			if (ps.Length < 1) {
				Debug.LogError ("SparklerAgent " + name + " cannot find a ParticleSystem");
			}
			
			transform.position = Vector3.down * 1000;
			
		}
		
		public virtual GameObject Play(Vector3 pos)
		{
			
			return Play (pos, minEmission, maxEmission);
			
		}
			
		public virtual GameObject Play(Vector3 pos, Vector3 fwd)
		{
		
			// Only the direction of fwd matters, since it is added to the current position.
			transform.LookAt (transform.position + fwd);
			return Play (pos, minEmission, maxEmission);
			
		}
		
		public virtual GameObject Play(Vector3 pos, Quaternion align)
		{
			transform.rotation = align;
			return Play (pos, minEmission, maxEmission);
			
		}
			
			
		public virtual GameObject Play(Vector3 pos, Vector3 fwd, int minNum, int maxNum)
		{

			transform.LookAt (transform.position + fwd);
			return Play (pos, minNum, maxNum);

		}
	
		public virtual GameObject Play(Vector3 pos, Quaternion align, int minNum, int maxNum)
		{
			transform.rotation = align;
			return Play (pos, minNum, maxNum);
		}
		
		public virtual GameObject Play(Vector3 pos, int minNum, int maxNum) {
            if (debugThis) Debug.Log("Sparkler Agent " + name + " emitting at pos " + pos);
            transform.position = pos;

			foreach (ParticleSystem item in ps) {
				if (item) {
					// Integer Random.Range excludes its maximum, so the + 1 makes maxNum
					// inclusive; a min of 5 and a max of 10 give 5 to 10 particles per system.
					item.Emit (Random.Range (minNum, maxNum + 1));
				}
			}
			return gameObject;
		}
		

			
		public virtual GameObject Stop() {
            if (debugThis) Debug.Log("Sparkler Agent " + name + " stopped");

            foreach (ParticleSystem item in ps) {
				if (item)
					item.Stop ();
			}
			
			return gameObject;
		}
			
	}
}
