/*
 * Logs a message on each frame that Rewired player 0 presses the Shoot action.
 */
using UnityEngine;

public class ObjectSpawnerOnInput : MonoBehaviour
{
	// Update is called once per frame
	void Update () {
	    if (rewiredInput.GetButtonDown("Shoot"))
        {
            Debug.Log("Shoot action fire!");
        }
	}

    [HideInInspector]
    public Rewired.Player rewiredInput { get { return Rewired.ReInput.players.GetPlayer(0); } }
}
