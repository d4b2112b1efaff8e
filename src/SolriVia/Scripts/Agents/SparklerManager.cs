/*
 * Indexes every SparklerAgent under this object by its GameObject name in a static dictionary at
 * Start. It offers static Emit and Stop calls that look an agent up by name and forward to its
 * Play or Stop. Lookups made before Start, or after this manager is destroyed and the dictionary
 * cleared, find nothing and return null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolriVia
{
	public class SparklerManager : MonoBehaviour
	{
		// Dictionary of all sparkler agents in the scene, on Awake.
		static readonly Dictionary<string, SparklerAgent> agents = new Dictionary<string, SparklerAgent>();
		
		void Reset() {
			// start below the scene so it doesnt cause overlap or culling things.
			transform.position = Vector3.down * 100;
		}
		
		void Start ()
		{
			SparklerAgent[] agents = GetComponentsInChildren<SparklerAgent>();
			foreach (SparklerAgent item in agents) {
				// Names must be unique; a later duplicate is logged and skipped.
				if (SparklerManager.agents.ContainsKey(item.name)) {
					Debug.LogError("There are multiple Sparkler agents called " + item.name + ". Only the first one will be used.", item);
					continue;
				} 
				SparklerManager.agents.Add(item.name, item);

			}
		}
		
		void OnDestroy() {
			// The dictionary is static, so clearing it here empties it for every caller.
			agents.Clear();
		}
		
		// Plays the approrpriate Sparkler Agent.
		public static GameObject Emit(string agent, Vector3 pos) {
			// The null check also rejects an agent whose GameObject has since been destroyed.
			if (agents.ContainsKey(agent) && agents[agent] != null) {
				return agents[agent].Play(pos);
			}
			Debug.LogWarning("No Sparkler agent " + agent + " found in scene.");
			return null;
		}
		
		public static GameObject Emit(string agent, Vector3 pos, Vector3 up) {
			if (agents.ContainsKey(agent) && agents[agent] != null) {
				// The vector goes to the Play(Vector3, Vector3) overload, which treats it as the
				// agent's forward direction.
				return agents[agent].Play(pos, up);
			}
			Debug.LogWarning("No Sparkler agent " + agent + " found in scene.");
			return null;
		}
		
		public static GameObject Emit(string agent, Vector3 pos, Quaternion align) {
			if (agents.ContainsKey(agent) && agents[agent] != null) {
				return agents[agent].Play(pos, align);
			}
			Debug.LogWarning("No Sparkler agent " + agent + " found in scene.");
			return null;
		}

        public static GameObject Emit(string agent, Vector3 pos, int emitNum)
        {
            // Equal minimum and maximum give exactly emitNum particles per system for the base
            // agent.
            return Emit(agent, pos, emitNum, emitNum);
        }
		
		public static GameObject Emit(string agent, Vector3 pos, int minEmission, int maxEmission) {
			if (agents.ContainsKey(agent) && agents[agent] != null) {
				return agents[agent].Play(pos, minEmission, maxEmission);
			}
			// Unlike the other lookups, a miss here logs nothing.
			return null;
		}
		
		public static GameObject Stop(string agent) {
			if (agents.ContainsKey(agent) && agents[agent] != null) {
				return agents[agent].Stop();
			}
			Debug.LogWarning("No Sparkler agent " + agent + " found in scene.");
			return null;
		}
		
	}
}
