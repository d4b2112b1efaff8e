/*
 * Holds references to debug readout texts and their panel; its only behaviour shows or hides that
 * panel and does nothing when no panel is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WitchThief
{
	public class GUI_GameDebugPanel : GUIBehaviour 
	{
		public Text averageFPS;
		public Text lastFrameFPS;
		public Text currentBullets;
		public Text mostBullets;
		public Text totalBullets;
		public Text difficulty;
		public Text playerScore;
		public Text enemiesSlain;
		public Text bossName;
		public Text gameStateValue;
		public Text gameStageValue;
		public Text stageTimerValue;
		public Text grazeCountValue;
		public Text playingStateValue;
		public GameObject debugInfoPanel;
		
		public void DisplayDebugPanel(bool displayState)
		{
			if(debugInfoPanel != null)
			{
				debugInfoPanel.SetActive(displayState);
			}
		}
	}
}
