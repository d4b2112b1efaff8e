/*
 * Repeats an emission at a fixed position for emissionTime seconds, one coroutine per Play call,
 * stepping every emissionStep plus or minus emissionStepVariance. All running loops share this one
 * transform, each moving it to its own position and rotation just before emitting, and
 * activeEmissions counts them to spread out their first steps. Stop cancels every loop and then
 * stops the particle systems through the base class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SolriVia
{
	/// <summary>
	/// Sparkler agent that loops its emission during runtime. The longer the looper has the sparkler enabled, the longer the sparkler will create its emissions.
	/// </summary>
	public class SparklerAgent_Looper : SparklerAgent {
		
		//number of active duplicate emissions being played at once.
		private int activeEmissions;
		
		[Header("Looper Settings")]
		[Tooltip("When played, how many seconds will the looper repeat that emission for?")]
		public float emissionTime = 5;
		[Tooltip("How long will the agent delay before emitting again at the same position? The larger this number the less likely collisions will be with multiple simultaneous emissions")]
		public float emissionStep = .2f;
		[Tooltip("How much random variance can be added to each emission step? The larger this number the less likely collisions will be with multiple simultaneous emissions")]
		public float emissionStepVariance = .05f;
    
		public override GameObject Play(Vector3 pos)
		{
			StartCoroutine (DoEmission (pos, transform.rotation));
			return gameObject;
		}
			
		public override GameObject Play(Vector3 pos, Vector3 fwd)
		{
			StartCoroutine (DoEmission (pos, Quaternion.LookRotation (fwd)));
			return gameObject;
		}
		
		public override GameObject Play(Vector3 pos, Quaternion align)
		{
			StartCoroutine (DoEmission (pos, align));
			return gameObject;
		}
			
			
		public override GameObject Play(Vector3 pos, Vector3 fwd, int minNum, int maxNum)
		{
			// The count overloads overwrite minEmission and maxEmission, so the new range applies
			// to loops already running and to later plain Play calls.
			minEmission = minNum;
			maxEmission = maxNum;
			StartCoroutine (DoEmission (pos, Quaternion.LookRotation (fwd)));
			
			return gameObject;
		}
	
		public override GameObject Play(Vector3 pos, Quaternion align, int minNum, int maxNum)
		{
			minEmission = minNum;
			maxEmission = maxNum;
			StartCoroutine (DoEmission (pos, align));
			return gameObject;
		}
		
		public override GameObject Play(Vector3 pos, int minNum, int maxNum)
		{
			minEmission = minNum;
			maxEmission = maxNum;
			return Play (pos);
		}
			
			
		IEnumerator DoEmission(Vector3 pos, Quaternion rot) {
			activeEmissions++;
			float startTime = Time.time;
			// The first delay widens with the number of running loops; with three loops and a
			// variance of 0.05 it is random between 0 and 0.15 seconds.
			yield return new WaitForSeconds (Random.Range (0, emissionStepVariance * activeEmissions));
			while (Time.time < startTime + emissionTime) {
				if (debugThis) Debug.Log("Sparkler Looper agent " + name + " emission step at " + pos, this);
				transform.position = pos;
				transform.rotation = rot;
				foreach (ParticleSystem item in ps) {
					item.Emit (Random.Range (minEmission, maxEmission + 1));
				}
				yield return new WaitForSeconds (emissionStep + Random.Range(-emissionStepVariance,emissionStepVariance));
			}
			
			activeEmissions--;
		}
		
		public override GameObject Stop() {
			// Cancelled loops never reach their decrement, so the count has to be reset here.
			StopAllCoroutines ();
			activeEmissions = 0;
			return base.Stop();
		}
		
	}
}
