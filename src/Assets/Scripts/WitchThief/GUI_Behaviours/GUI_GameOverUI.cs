/*
 * Shows and hides the game-over screen. Start caches each text's colour, wires the retry and menu
 * buttons and hides the canvas. TurnOnGameOverScreen stops game time, makes the player unkillable,
 * then fades the panel and texts in one after another, while TurnOffGameOverScreen fades them all
 * out at once. pauseStartTime is shared between the fade-in and MenuClick, so the menu button only
 * works once the fade-in sequence has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WitchThief
{
	public class GUI_GameOverUI : GUIBehaviour
	{
		public CanvasGroup myCanvas;
		public CanvasGroup gameOverPanel;

		public Text gameOverText;
		public Text retryText;
		public Text returnMenuText;
		public Text toolTipText;

		public Button retryButton;
		public Button menuButton;

		/// <summary>
		/// Cached in Start so a fade-in can zero the alpha while keeping each text's own RGB.
		/// </summary>
		Color gameOverCol, retryCol, menuCol, toolTipCol;

		bool retryPressed;

		/// <summary>
		/// Starts far in the future so menu clicks do nothing until TurnOnGameOverScreen sets it.
		/// </summary>
		float pauseStartTime = 99999f;
		float pauseCanExitTime = 0.5f;

		void Start ()
		{
			myCanvas = transform.GetComponent<CanvasGroup> ();

			gameOverCol = gameOverText.color;
			retryCol = retryText.color;
			menuCol = returnMenuText.color;
			toolTipCol = toolTipText.color;

			retryButton.onClick.AddListener (RetryClick);
			menuButton.onClick.AddListener (MenuClick);

			UIActive = false;
			myCanvas.alpha = 0;
			gameOverPanel.gameObject.SetActive (false);
		}

		void OnEnable ()
		{
			selection = retryButton.gameObject;
			if (selection != null) {
				uiCursorHighlight.transform.parent = selection.transform;
			}
			// Pushing the start 999 s ahead blocks the menu button until the next fade-in resets
			// it.
			pauseStartTime = Time.time + 999f;
		}

		void RetryClick ()
		{
			if (debugThis) {
				Debug.Log ("You have clicked the retry button!");
			}
			// Stops repeated clicks from calling StartNewGame more than once; nothing here sets it
			// back to false.
			if (!retryPressed) {
				retryPressed = true;
				thePlayer.invincible = true;
				BaseButtonClick ();
				StartNewGame (sessionDifficulty, currentStageLoadName);
			}
		}

		void MenuClick ()
		{
			BaseButtonClick ();
			// If the fade-in sequence ends at t = 10, the main menu loads only from t = 10.5.
			// Earlier clicks still call BaseButtonClick but load nothing.
			if (Time.time >= pauseStartTime + pauseCanExitTime) {
				loadingScreen.LoadLevel ("MainMenu");
			}
		}

		public IEnumerator TurnOnGameOverScreen ()
		{ 
			gameTimeScalar = 0;
			thePlayer.SetInvincible (999);
			thePlayer.HP = 999;

			selection = retryButton.gameObject;
			if (selection != null) {
				uiCursorHighlight.transform.parent = selection.transform;
			}

			UIActive = true;
			gameOverPanel.gameObject.SetActive (true);

			gameOverCol.a = 0;
			retryCol.a = 0;
			menuCol.a = 0;
			toolTipCol.a = 0;

			gameOverText.color = gameOverCol;
			retryText.color = retryCol;
			returnMenuText.color = menuCol;
			toolTipText.color = toolTipCol;

			toolTipText.text = GameToolTips.RequestToolTip ();

			StartCoroutine (PanelFade (myCanvas, 1f, 2f));
			// Staggered starts: the panel fades first, then the texts start at about 0.2, 0.7,
			// 0.95 and 1.2 s.
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (FadeTextAlpha (gameOverText, 1f, 3f));
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (FadeTextAlpha (toolTipText, 1f, 3f));
			yield return new WaitForSeconds (0.25f);
			StartCoroutine (FadeTextAlpha (retryText, 1f, 3f));
			yield return new WaitForSeconds (0.25f);
			StartCoroutine (FadeTextAlpha (returnMenuText, 1f, 3f));

			// Set after the last fade starts, so the menu works from about 1.7 s after this
			// coroutine begins.
			pauseStartTime = Time.time;

			yield return null;
		}

		public IEnumerator TurnOffGameOverScreen ()
		{
			gameOverPanel.gameObject.SetActive (true);
			StartCoroutine (PanelFade (myCanvas, 0f, 2));
			StartCoroutine (FadeTextAlpha (gameOverText, 0f, 3));
			StartCoroutine (FadeTextAlpha (toolTipText, 0f, 3));
			StartCoroutine (FadeTextAlpha (retryText, 0f, 3));
			StartCoroutine (FadeTextAlpha (returnMenuText, 0f, 3));

			yield return null;
		}
	}
}
