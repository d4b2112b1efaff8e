/*
 * Spawns random prefabs at a position instead of emitting from its own systems; spawned copies
 * take this agent's rotation, so the orientation overloads still apply.
 */
using UnityEngine;

namespace SolriVia
{
	/// <summary>
	/// Sparkler agent instantiator Base Agent. This will instantiate a number of spark/particlesystem styles.
	/// </summary>
	public class SparklerAgent_Instantiator : SparklerAgent {
    
		[Header("Instantiator Settings")]
		public GameObject[] prefabs;	
		
		public override void Start ()
		{
			ps = GetComponentsInChildren<ParticleSystem> ();
			transform.position = Vector3.down * 1000;
		}
		
		public override GameObject Play(Vector3 pos)
		{
			transform.position = pos;
			return Instantiate(prefabs[Random.Range(0, prefabs.Length)],transform.position, transform.rotation) as GameObject;
		}
		
		public override GameObject Play(Vector3 pos, int minNum, int maxNum) {
			int rand = Random.Range (minNum, maxNum + 1);
			// Makes rand - 1 copies here and one last copy in the return, returning only that last
			// copy; a rand of 0 still spawns one.
			for (int i = 1; i < rand; i++) {
				Play (pos);
			}
			return Play (pos);
		}
		
	}
}
