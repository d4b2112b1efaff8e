/*
 * Runs the death screen. Start hides the canvas and wires the continue and menu buttons.
 * TurnOnDiedScreen fades the panel and its texts in with staggered delays, and TurnOffDiedScreen
 * fades them out and then stops the coroutines on this component. The menu button leaves the level
 * only once pauseStartTime plus half a second has passed. OnEnable pushes that time far ahead, and
 * the end of TurnOnDiedScreen sets it to that moment, so the exit unlocks 0.5 seconds after the
 * fade-in sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace WitchThief
{
	public class GUI_DiedUI : GUIBehaviour
	{
		public CanvasGroup myCanvas;
		public CanvasGroup instructionsPanel;
		public Text diedText;
		public Text continueText;
		public Text returnMenuText;
		public Text toolTipText;
		public Button continueButton;
		public Button menuButton;
		
		Color diedCol, continueCol, menuCol, toolTipCol;
		
		/// <summary>
		/// The large initial value keeps the menu exit locked until a real start time is written.
		/// </summary>
		private float pauseStartTime = 99999;
		private float pauseCanExitTime = 0.5f;
		
		void Start()
		{
			myCanvas = transform.GetComponent<CanvasGroup>();
			
			diedCol = diedText.color;
			continueCol = continueText.color;
			menuCol = returnMenuText.color;
			toolTipCol = toolTipText.color;
			
			continueButton.onClick.AddListener(ContinueClick);
			menuButton.onClick.AddListener(MenuClick);
			
			UIActive = false;
			myCanvas.alpha = 0.0f;
			
			instructionsPanel.gameObject.SetActive(false);
		}
		
		void OnEnable()
		{
			// Have a little delay after player death before they can exit the level.
			pauseStartTime = Time.time + 999;
		}
		
		void ContinueClick()
		{
			BaseButtonClick();
			
			if(debugThis)
				Debug.Log("You have clicked the continue button!");
			
			// Revive is reached only with at least one life left; at zero or fewer lives the click
			// just logs.
			if(WitchThiefBehaviour.currentLives <= 0)
			{
				Debug.Log("Trying to return player to life when there are not enough lives!");
				return;
			}
			
			WitchThiefBehaviour.thePlayer.Revive();
		}
		
		void MenuClick()
		{
			BaseButtonClick();
			
			if(Time.time >= pauseStartTime + pauseCanExitTime)
			{
				WitchThiefBehaviour.loadingScreen.LoadLevel("MainMenu");
			}
		}
		
		public IEnumerator TurnOnDiedScreen()
		{
			selection = continueButton.gameObject;
			
			if(selection != null)
			{
				uiCursorHighlight.transform.parent = selection.transform;
			}
			
			UIActive = true;
			instructionsPanel.gameObject.SetActive(true);
			toolTipText.text = GameToolTips.RequestToolTip();
			
			// Alphas are zeroed first so each text starts invisible before its staggered fade; the
			// cached colours keep their original RGB.
			diedCol.a = 0.0f;
			continueCol.a = 0.0f;
			menuCol.a = 0.0f;
			toolTipCol.a = 0.0f;
			
			diedText.color = diedCol;
			continueText.color = continueCol;
			returnMenuText.color = menuCol;
			toolTipText.color = toolTipCol;
			
			Debug.Log("Number of Deaths: " + WitchThiefBehaviour.numberOfDeaths);
			
			// The menu button appears only from the third death on, when numberOfDeaths is 3 or
			// more.
			if(WitchThiefBehaviour.numberOfDeaths > 2)
			{
				menuButton.gameObject.SetActive(true);
			}
			else
			{
				menuButton.gameObject.SetActive(false);
			}
			
			// The waits add up to 1.2 seconds before the last fade starts, and those fades keep
			// running in their own coroutines.
			StartCoroutine(PanelFade(myCanvas, 1.0f, 2.0f));
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(FadeTextAlpha(diedText, 1.0f, 3.0f));
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(FadeTextAlpha(toolTipText, 1.0f, 3.0f));
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(FadeTextAlpha(continueText, 1.0f, 3.0f));
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(FadeTextAlpha(returnMenuText, 1.0f, 3.0f));
			
			instructionsPanel.gameObject.SetActive(true);
			pauseStartTime = Time.time;
			yield return null;
		}
		
		public IEnumerator TurnOffDiedScreen()
		{
			instructionsPanel.gameObject.SetActive(true);
			
			StartCoroutine(PanelFadeLinear(myCanvas, 0.0f, 2.0f));
			StartCoroutine(FadeTextAlpha(diedText, 0.0f, 3.0f));
			StartCoroutine(FadeTextAlpha(toolTipText, 0.0f, 3.0f));
			StartCoroutine(FadeTextAlpha(continueText, 0.0f, 3.0f));
			StartCoroutine(FadeTextAlpha(returnMenuText, 0.0f, 3.0f));
			
			yield return new WaitForSeconds(1.0f);
			instructionsPanel.gameObject.SetActive(false);
			
			diedCol.a = 0.0f;
			continueCol.a = 0.0f;
			menuCol.a = 0.0f;
			toolTipCol.a = 0.0f;
			
			// This halts any fade coroutines on this component that are still running after the
			// one-second wait.
			StopAllCoroutines();
			yield return null;
		}
	}
}
