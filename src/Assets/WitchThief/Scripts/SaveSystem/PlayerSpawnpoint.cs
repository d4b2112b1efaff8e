/*
 * Scene marker whose only state is the main-spawnpoint flag.
 */
using UnityEngine;

namespace WitchThief {
	public class PlayerSpawnpoint : WitchThiefBehaviour
	{
		[Tooltip("Mark if this is the primary spawnpoint. This is the default one the game will use")]
		public bool mainSpawnpoint;
	}
}
