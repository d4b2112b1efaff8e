/*
 * Drives the in-game heads-up display. Each frame, Update reads shared static state on
 * WitchThiefBehaviour (lives, the player's dodge, bombs and focus, the score parts and the current
 * boss) and writes it into Unity UI elements. Public methods let other game code trigger timed
 * pieces: titles, announcements, info slide-outs, tutorial pop-outs, screen flashes, spell
 * outcomes and pickup pips. Start hides the transient panels and caches the layout positions the
 * slide routines move between, so it has to run before those methods are used. Several animations
 * are coroutines kept in IEnumerator fields, so a new request can stop the previous one on the
 * same element; busy flags instead make the info and tutorial requests be dropped while one is
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using WitchThief;

namespace WitchThief
{
	public class GUI_GameUI : GUIBehaviour 
	{

		/// <summary>
		/// Offset written to this panel's local position. UISlideUpdate clamps its x to plus or
		/// minus UIMaxMoveDist and eases it back toward zero every frame, so any push from outside
		/// springs back.
		/// </summary>
		public Vector3 UISlideVector;

		[Header("Lives")]

		[Tooltip("The life panel that displays only symbols.")]
		public GameObject livesPanelSymbols;

		/// <summary>
		/// Six life symbols, used only when there are six lives or fewer; LifeUIUpdate enables
		/// symbols 1 through N for N lives.
		/// </summary>
		public GameObject lifeSym01;
		public GameObject lifeSym02;
		public GameObject lifeSym03;
		public GameObject lifeSym04;
		public GameObject lifeSym05;
		public GameObject lifeSym06;

		[Tooltip("The life panel that displays only Numbers, for having too many lives.")]
		public GameObject livesPanelNumbered;		

		/// <summary>
		/// Number shown instead of symbols once lives exceed six: the death count on Passive
		/// difficulty, the remaining lives otherwise.
		/// </summary>
		public Text lifeCount;
		public Text lifeTitle;

		/// <summary>
		/// Lives value last drawn. Update compares it with currentLives, so the life panel is
		/// rebuilt only when the count changes.
		/// </summary>
		private int displayedLifeCount = 0;

		public Image dodgePip;
		public Image dodgeRadial;
		public Text dodgeCooldownText;
		public Color canDodgeColour;
		public Color cannotDodgeColour;
		/// <summary>
		/// True once the pip has bounced for the current ready state. DodgeUpdate sets it false
		/// during cooldown, so the next return to ready bounces the pip exactly once.
		/// </summary>
		private bool dodgeBounced = true;

		/// <summary>
		/// Remaining dodge cooldown in seconds. This class only counts it down, so the radial
		/// restarts only when a value is written to it from outside.
		/// </summary>
		[HideInInspector]
		public float dodgeCD = 0;
		/// <summary>
		/// Radial fill from 0 to 1, worked out in DodgeUpdate as Lerp(1, 0, dodgeCD / dodgeDelay).
		/// </summary>
		private float dodgeCDScaled = 0;

		[Header("Bombs")]
		public Image bombSym01;
		public Image bombSym02;
		public Image bombSym03;

		/// <summary>
		/// Bomb count last drawn, so the three bomb symbols are recoloured only when the player's
		/// count changes.
		/// </summary>
		private int displayedBombCount = 0;

		public Color bombActiveCol;
		public Color bombDeactiveCol;

		[Header("Weapons")]
		public Image weaponDisplay;

		public Image weaponFlashDisplay;

		public Sprite weaponFlashWide;
		public Sprite weaponFlashFocus;

		/// <summary>
		/// Extra multiplier on gameUIScale for scalingPanels while the player is focused; 1.25
		/// makes them a quarter larger.
		/// </summary>
		public float focusScaleModifier = 1.25f;

		/// <summary>
		/// Handles of the running icon flash and bounce, kept so each new change can stop the old
		/// coroutine before starting a new one.
		/// </summary>
		private IEnumerator weaponDisplayFlash;
		private IEnumerator weaponDisplayBounce;

		[Header("Score")]

		public Text scoreValue;

		[Header("Score")]

		public Text grazeValue;

		/// <summary>
		/// Rank badge; ScoreUpdate gives it the sprite and matching colour of the highest rank
		/// threshold the score reaches.
		/// </summary>
		public Image rankImage;
		public Sprite rankAPlus;
		public Sprite rankA;
		public Sprite rankB;
		public Sprite rankC;
		public Sprite rankD;
		public Sprite rankE;
		public Sprite rankF;
		public Sprite rankP;

		public Color colAPlus;
		public Color colA;
		public Color colB;
		public Color colC;
		public Color colD;
		public Color colE;
		public Color colF;
		public Color colP;

		/// <summary>
		/// Displayed score that chases currentScore over several frames, giving a rolling number
		/// instead of a jump.
		/// </summary>
		private float scoreCounter = 0;
		private float oldScore = 0;

		[Header("Boss")]

		public GameObject TopCenterPanel;

		public Slider bossHPSlider;

		public Text bossNameText;

		public Text stageTimerText;

		public CanvasGroup spellOutcomePanel;
		public float spellOutcomeMoveDistance;
		public Color spellOutcomeVictoryColour;
		public Color spellOutcomeLossColour;

		public AnimationCurve bossHPSliderFlashCurve;	
		public Color bossSliderFlashColour;
		/// <summary>
		/// Flash intensity. FlashBossHP raises it to 1 and FlashBossHPRoutine drains it by 2 per
		/// game second; bossHPSliderFlashCurve maps it to the blend between the flash colour and
		/// the normal fill colour.
		/// </summary>
		private float bossHPSliderFlashValue = 0;

		/// <summary>
		/// Fill colour read from the slider at Start; the flash blends back to this colour.
		/// </summary>
		private Color bossSliderColour;

		/// <summary>
		/// Up to five boss stage pips, shown and coloured by BossHealthPipRefresh.
		/// </summary>
		public Image bossStagePip01;
		public Image bossStagePip02;
		public Image bossStagePip03;
		public Image bossStagePip04;
		public Image bossStagePip05;
		public Color bossStagePipActiveColour;
		public Color bossStagePipDeadColour;

		/// <summary>
		/// Maps the raw HP fraction to the slider value, so the bar need not move in a straight
		/// line with HP.
		/// </summary>
		public AnimationCurve bossHPSliderCurve;

		private float stageTimer;
		/// <summary>
		/// Guards FlashStageTimer so only one flash routine runs at a time.
		/// </summary>
		private bool stageTimerFlashing;

		private Boss targetBoss;
		/// <summary>
		/// Raw fraction of the target boss's HP remaining, set in BossUpdate before the curve is
		/// applied.
		/// </summary>
		private float bossHPScaled;
		//This is the delayed version based off the movementCurve
		private float movingHPScale;
		//The unmoving version of the curve
		private float bossDisplayHP;

		/// <summary>
		/// Records whether the boss panel has been told to fade in, so BossUpdate starts a fade
		/// only when a boss appears or goes away, not every frame.
		/// </summary>
		private bool panelUpTopCenter = false;

		/// <summary>
		/// Captured in Start: the outcome text starts at its layout position and rises by
		/// spellOutcomeMoveDistance.
		/// </summary>
		private Vector3 spellOutcomeStartPos;
		private Vector3 spellOutcomeEndPos;

		[Header("Dialogue")]

		public CanvasGroup dialoguePanel;
		public Text dialogueText;
		public Text leftTitle;
		public Text rightTitle;
		public Image leftCharacter;
		public Image rightCharacter;		
		public Image rightTitleBG;



		private bool panelUpDialoguePanel = false;
		/// <summary>
		/// Current dialogue fade. It is stopped before each raise or lower, so two fades never
		/// fight over the alpha.
		/// </summary>
		private IEnumerator dialoguePanelRoutine;

		[Header("Titles")]
		public CanvasGroup titlePanel;
		public CanvasGroup titleTitlePanel;
		public CanvasGroup titleSubPanel;
		public CanvasGroup titleOverPanel;

		public Text titleMain;
		public Text titleOver;
		public Text titleSub;

		public float titleXOffset;

		private bool titleSliderBusy = false;

		/// <summary>
		/// Derived in Start from the title panel's layout position: start is shifted by
		/// +titleXOffset in x, end by -titleXOffset, and mid is unchanged. For example, layout x
		/// 960 with an offset of 400 gives 1360, 960 and 560.
		/// </summary>
		private Vector3 titleStartPos;
		private Vector3 titleMidPos;
		private Vector3 titleEndPos;

		/// <summary>
		/// The outer title sequence plus one slide per title element. They are kept so that a new
		/// title, or the next phase of the same one, can stop slides that are still running.
		/// </summary>
		private IEnumerator titleRoutine;
		private IEnumerator titleTitleRoutine;
		private IEnumerator titleSubRoutine;
		private IEnumerator titleOverRoutine;

		[Header("Announcements")]
		public CanvasGroup announcementPanel;

		public Text announcementMain;
		public Text announcementUnder;

		public float announcementYOffset;

		private bool announcementBusy = false;

		/// <summary>
		/// Same scheme as the title positions but on y: start is +announcementYOffset from the
		/// layout position and end is -announcementYOffset.
		/// </summary>
		private Vector3 announcementStartPos;
		private Vector3 announcementMidPos;
		private Vector3 announcementEndPos;

		[Header("Info Slideout")]
		public CanvasGroup InfoPanel;

		public Text infoPrimary;
		public Text infoSecondary;

		public float infoXOffset;

		/// <summary>
		/// While true, DisplayInfo ignores new requests; DisplayInfoRoutine clears it only after
		/// the panel has slid back out.
		/// </summary>
		private bool infoSliderBusy = false;

		/// <summary>
		/// Info positions shift along x by infoXOffset. The routine slides the panel back to its
		/// start rather than on to the end.
		/// </summary>
		private Vector3 infoStartPos;
		private Vector3 infoMidPos;
		private Vector3 infoEndPos;



		[Header("Tut Popout")]

		public CanvasGroup tutPanel;
		public Image tutImage;
		public Text tutText;

		/// <summary>
		/// Set by DisplayTutPopout and cleared by HideTutPopout or ForceTutOff. While it is set,
		/// further pop-outs are dropped rather than replacing the shown text.
		/// </summary>
		private bool tutPopupBusy = false;
		private IEnumerator tutFadeRoutine;

		[Header("Screen Flash")]
		public CanvasGroup screenFlashPanel;
		/// <summary>
		/// Current fade on the flash panel; FlashScreen stops it before starting each new phase.
		/// </summary>
		public IEnumerator screenFlashPanelFadeRoutine;
		public IEnumerator screenFlashRoutine;


		[Header("Center Panel")]
		public CanvasGroup CenterPanel;

		public Image hitMarker;
		private IEnumerator hitMarkerFlashRoutine;

		[Header("Floating Panel")]
		public Image DangerIndicator;
		private Vector2 tempIndicatorPos;

		[Header("UI Scaling")]
		public RectTransform[] scalingPanels;

		[Header("Misc")]
		public GUI_CollectedIco pickupPip;

		public Image CineBar_Top;
		public Image CineBar_Bot;

		[Header("UI Meta")]
		public float UISpringyness = 5;
		public float UIMaxMoveDist = 10;


		// Use this for initialization
		IEnumerator Start () 
		{

			// Start runs as a coroutine. It hides every transient panel and records its layout
			// positions before anything moves, because the slide routines go on using these cached
			// positions.
			UIActive = true;

			//Top Center Panel
			panelUpTopCenter = false;
			TopCenterPanel.GetComponent<CanvasGroup>().alpha = 0;
			stageTimerText.GetComponent<CanvasGroup>().alpha = 0;
			spellOutcomePanel.alpha = 0;

			// Both values are read from the same layout position, and only the end point is then
			// raised.
			spellOutcomeStartPos = spellOutcomePanel.GetComponent<RectTransform>().position;
			spellOutcomeEndPos = spellOutcomePanel.GetComponent<RectTransform>().position;
			spellOutcomeEndPos.y += spellOutcomeMoveDistance;

			//Dialogue Panel
			panelUpDialoguePanel = false;
			dialoguePanel.alpha = 0;

			//Titles
			titlePanel.alpha = 0;

			// RectTransform.position gives the world position of the panel as laid out; the
			// offsets below are applied to copies of it.
			titleStartPos = titlePanel.GetComponent<RectTransform>().position;
			titleMidPos = titlePanel.GetComponent<RectTransform>().position;
			titleEndPos = titlePanel.GetComponent<RectTransform>().position;

			titleStartPos.x += titleXOffset;
			titleEndPos.x -= titleXOffset;

			//Announcements
			announcementPanel.alpha = 0;

			announcementStartPos = announcementPanel.GetComponent<RectTransform>().position;
			announcementMidPos = announcementPanel.GetComponent<RectTransform>().position;
			announcementEndPos = announcementPanel.GetComponent<RectTransform>().position;

			announcementStartPos.y += announcementYOffset;
			announcementEndPos.y -= announcementYOffset;

			//Info
			InfoPanel.alpha = 0;

			infoStartPos = InfoPanel.GetComponent<RectTransform>().position;
			infoMidPos = InfoPanel.GetComponent<RectTransform>().position;
			infoEndPos = InfoPanel.GetComponent<RectTransform>().position;

			infoStartPos.x += infoXOffset;
			infoEndPos.x -= infoXOffset;

			//Tut Popup
			tutPanel.alpha = 0;

			//Overlay Panel
			screenFlashPanel.alpha = 0;

			// The hit marker starts fully transparent.
			hitMarker.color = Color.clear;

			//Boss
			bossSliderColour = bossHPSlider.fillRect.GetComponent<Image>().color;
			// Starts the endless loop that tints the boss HP fill each frame. It reads
			// bossSliderColour, so that colour must be captured on the line above first.
			StartCoroutine(FlashBossHPRoutine());

			//Lives
			if(WitchThiefBehaviour.sessionDifficulty == WitchThiefBehaviour.Difficulty.Passive)
			{
				// On Passive difficulty, the life area is labelled as a death count, matching the
				// numberOfDeaths value LifeUIUpdate shows there.
				lifeTitle.text = I2.Loc.ScriptLocalization.Get("GAMEPLAY/GAME_DEATHCOUNT");
			}
			else
			{
				lifeTitle.text = I2.Loc.ScriptLocalization.Get("GAMEPLAY/GAME_LIVES");
			}

			// Shows the tier-1 sprite first. Each ChangeWeaponIcon call restarts the icon's flash
			// and bounce.
			ChangeWeaponIcon(WitchThiefBehaviour.thePlayer.weaponCurrentEquipped.t1Weapon.weaponSprite);
			weaponDisplayBounce = BounceScale(weaponDisplay.GetComponent<RectTransform>(), 1.2f, 3);

			// When a tier-1 sprite exists, the icon is replaced with the sprite for the current
			// grade 1, 2 or 3; any other grade keeps the tier-1 sprite.
			if(WitchThiefBehaviour.thePlayer.weaponCurrentEquipped.t1Weapon.weaponSprite != null)
			{
				if(WitchThiefBehaviour.thePlayer.weaponCurrentGrade == 1)
				{
					ChangeWeaponIcon(WitchThiefBehaviour.thePlayer.weaponCurrentEquipped.t1Weapon.weaponSprite);
				}
				if(WitchThiefBehaviour.thePlayer.weaponCurrentGrade == 2)
				{
					ChangeWeaponIcon(WitchThiefBehaviour.thePlayer.weaponCurrentEquipped.t2Weapon.weaponSprite);
				}
				if(WitchThiefBehaviour.thePlayer.weaponCurrentGrade == 3)
				{
					ChangeWeaponIcon(WitchThiefBehaviour.thePlayer.weaponCurrentEquipped.t3Weapon.weaponSprite);
				}

			}

			// Waits 0.1 s, then draws the lives once. This covers a starting count of 0, which
			// equals displayedLifeCount and so would never trigger a refresh from Update.
			yield return new WaitForSeconds(0.1f);

			LifeUIUpdate();

			yield return null;


		}

		void Update () 
		{
			// Lives are redrawn only when the count changes; the other sections below refresh
			// every frame.
			if(displayedLifeCount != WitchThiefBehaviour.currentLives)
			{
				LifeUIUpdate();
			}

			// Dodge cooldown counts down only in the Playing state, so the countdown and radial
			// pause in any other state.
			if(WitchThiefBehaviour.thePlayer.currentPlayerState == Player.playerState.Playing)
			{
				DodgeUpdate();
			}

			WeaponUpdate();
			ScoreUpdate();
			BossUpdate();

			FloatingUpdate();

			UISlideUpdate();



			// The Lerp factor deltaTime * 2 closes about 3.3% of the gap per frame at 60 fps
			// (2/60). It uses unscaled deltaTime, not gameTimeScalar.
			if(WitchThiefBehaviour.thePlayer.focused)
			{
				foreach(RectTransform t in scalingPanels)
				{
					t.localScale = Vector3.Lerp(t.localScale, Vector3.one * WitchThiefBehaviour.gameUIScale * focusScaleModifier, Time.deltaTime * 2);
				}
			}
			else
			{
				foreach(RectTransform t in scalingPanels)
				{
					t.localScale = Vector3.Lerp(t.localScale, Vector3.one * WitchThiefBehaviour.gameUIScale, Time.deltaTime * 2);
				}
			}

		}

		private void LifeUIUpdate()
		{


			displayedLifeCount = WitchThiefBehaviour.currentLives;

			// Above six lives the numeric panel is used, because there are only six symbols.
			if(WitchThiefBehaviour.currentLives > 6)
			{
				livesPanelSymbols.SetActive(false);
				livesPanelNumbered.SetActive(true);

				// On Passive difficulty the number shows deaths; otherwise it shows the remaining
				// lives.
				if(WitchThiefBehaviour.sessionDifficulty == WitchThiefBehaviour.Difficulty.Passive)
				{
					lifeCount.text = WitchThiefBehaviour.numberOfDeaths.ToString();
				}
				else
				{
					lifeCount.text = WitchThiefBehaviour.currentLives.ToString();
				}
			}
			else
			{
				livesPanelSymbols.SetActive(true);
				livesPanelNumbered.SetActive(false);

				// All six symbols are turned off first, so lost lives disappear. Then, for 3 lives
				// for example, the tests for 6, 5 and 4 fail and symbols 1 to 3 are enabled; zero
				// or negative lives show none.
				lifeSym01.SetActive(false);
				lifeSym02.SetActive(false);
				lifeSym03.SetActive(false);
				lifeSym04.SetActive(false);
				lifeSym05.SetActive(false);
				lifeSym06.SetActive(false);

				if(WitchThiefBehaviour.currentLives >= 6)
				{
					lifeSym06.SetActive(true);
				}
				if(WitchThiefBehaviour.currentLives >= 5)
				{
					lifeSym05.SetActive(true);
				}
				if(WitchThiefBehaviour.currentLives >= 4)
				{
					lifeSym04.SetActive(true);
				}
				if(WitchThiefBehaviour.currentLives >= 3)
				{
					lifeSym03.SetActive(true);
				}
				if(WitchThiefBehaviour.currentLives >= 2)
				{
					lifeSym02.SetActive(true);
				}
				if(WitchThiefBehaviour.currentLives >= 1)
				{
					lifeSym01.SetActive(true);
				}
			}

		}

		private void DodgeUpdate()
		{


			// When a dodge is ready, the radial turns to the ready colour, the countdown text
			// hides, and the pip bounces once on the change back to ready.
			if(WitchThiefBehaviour.thePlayer.canDodge)
			{
				dodgeRadial.color = canDodgeColour;
				dodgeCooldownText.gameObject.SetActive(false);

				if(dodgeBounced == false)
				{
					dodgeBounced = true;
					StartCoroutine(BounceScale(dodgePip.GetComponent<RectTransform>(), 1.2f, 10));
				}
			}
			else 
			{
				// Counts down by game-scaled time while the value is non-negative. The text is
				// rounded to one decimal, so 1.26 shows as 1.3.
				if(dodgeCD >= 0)
				{
					dodgeCooldownText.gameObject.SetActive(true);
					dodgeCD -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
					dodgeCooldownText.text = System.Math.Round(dodgeCD, 1).ToString();
				}
				else
				{
					dodgeCooldownText.gameObject.SetActive(false);
				}

				// With a dodgeDelay of 2 and 0.5 left, the ratio is 0.25 and the fill is 0.75.
				// Mathf.Lerp clamps its input, so once dodgeCD passes below zero the fill stays at
				// 1.
				dodgeCDScaled = dodgeCD / WitchThiefBehaviour.thePlayer.dodgeDelay;
				dodgeCDScaled = Mathf.Lerp(1, 0, dodgeCDScaled);
				dodgeRadial.fillAmount = dodgeCDScaled;

				dodgeRadial.color = cannotDodgeColour;

				// Arms the one-time bounce for the next time the dodge becomes ready.
				dodgeBounced = false;
			}



		}

		private void WeaponUpdate()
		{

			//Bombs
			if(displayedBombCount != WitchThiefBehaviour.thePlayer.bombCount)
			{
				// All three symbols go to the inactive colour, then the first N are lit. A count
				// above 3 lights all three, and 0 or less lights none.
				displayedBombCount = WitchThiefBehaviour.thePlayer.bombCount;

				bombSym01.color = bombDeactiveCol;
				bombSym02.color = bombDeactiveCol;
				bombSym03.color = bombDeactiveCol;

				if(WitchThiefBehaviour.thePlayer.bombCount >= 3)
				{
					bombSym03.color = bombActiveCol;
				}
				if(WitchThiefBehaviour.thePlayer.bombCount >= 2)
				{
					bombSym02.color = bombActiveCol;
				}
				if(WitchThiefBehaviour.thePlayer.bombCount >= 1)
				{
					bombSym01.color = bombActiveCol;
				}
			}


			//Weapons
			if(WitchThiefBehaviour.thePlayer.focused)
			{
				// The sprite is assigned only when it differs, so the focused and wide flash
				// sprites swap on the change rather than being reassigned every frame.
				if(weaponFlashDisplay.sprite != weaponFlashFocus)
				{
					weaponFlashDisplay.sprite = weaponFlashFocus;
				}
			}
			else
			{
				if(weaponFlashDisplay.sprite != weaponFlashWide)
				{
					weaponFlashDisplay.sprite = weaponFlashWide;
				}
			}


		}

		private void ScoreUpdate()
		{
			// Rewrites the shared currentScore every frame from its parts, with reviveScore
			// subtracted. The rank checks below read this new value.
			WitchThiefBehaviour.currentScore = WitchThiefBehaviour.enemyScore + WitchThiefBehaviour.grazeScore + WitchThiefBehaviour.pickupScore + WitchThiefBehaviour.spellCardScore - WitchThiefBehaviour.reviveScore;

			// MoveTowards adds at most deltaTime, about 0.017 at 60 fps, while the Lerp closes
			// deltaTime * 2 of the gap. For a gap of 1000, the first frame closes about 33, and
			// the shown value is rounded to a whole number.
			scoreCounter = Mathf.MoveTowards(scoreCounter, WitchThiefBehaviour.currentScore, Time.deltaTime);
			scoreCounter = Mathf.Lerp(scoreCounter, WitchThiefBehaviour.currentScore, Time.deltaTime * 2);
			scoreValue.text = System.Math.Round(scoreCounter, 0).ToString();

			grazeValue.text = WitchThiefBehaviour.grazeCount.ToString();

			// Thresholds are checked from highest to lowest, so the first match is the best rank
			// reached. A score below scoreRankP changes nothing and leaves the previous badge
			// showing.
			if(WitchThiefBehaviour.currentScore >= WitchThiefBehaviour.scoreRankAplus)
			{
				rankImage.sprite = rankAPlus;
				rankImage.color = colAPlus;
			}
			else if(WitchThiefBehaviour.currentScore >= WitchThiefBehaviour.scoreRankA)
			{
				rankImage.sprite = rankA;
				rankImage.color = colA;
			}
			else if(WitchThiefBehaviour.currentScore >= WitchThiefBehaviour.scoreRankB)
			{
				rankImage.sprite = rankB;
				rankImage.color = colB;
			}
			else if(WitchThiefBehaviour.currentScore >= WitchThiefBehaviour.scoreRankC)
			{
				rankImage.sprite = rankC;
				rankImage.color = colC;
			}
			else if(WitchThiefBehaviour.currentScore >= WitchThiefBehaviour.scoreRankD)
			{
				rankImage.sprite = rankD;
				rankImage.color = colD;
			}
			else if(WitchThiefBehaviour.currentScore >= WitchThiefBehaviour.scoreRankE)
			{
				rankImage.sprite = rankE;
				rankImage.color = colE;
			}
			else if(WitchThiefBehaviour.currentScore >= WitchThiefBehaviour.scoreRankF)
			{
				rankImage.sprite = rankF;
				rankImage.color = colF;
			}
			else if(WitchThiefBehaviour.currentScore >= WitchThiefBehaviour.scoreRankP)
			{
				rankImage.sprite = rankP;
				rankImage.color = colP;
			}
		}

		private void BossUpdate()
		{

			if(WitchThiefBehaviour.currentBoss != null)
			{
				// targetBoss simply mirrors currentBoss each frame.
				targetBoss = WitchThiefBehaviour.currentBoss;
			}
			else
			{
				targetBoss = null;
			}


			if(targetBoss != null)
			{
				// Fades the boss panel in once, on the change from no boss to a boss.
				if(panelUpTopCenter == false)
				{
					StartCoroutine(PanelFade(TopCenterPanel.GetComponent<CanvasGroup>(), 1, 2));
					panelUpTopCenter = true;
				}

				// The float casts give a fraction, so 300 of 1200 yields 0.25, which then goes
				// through bossHPSliderCurve.
				bossHPScaled = (float)targetBoss.HP / (float)targetBoss.maxHP;
				bossDisplayHP = bossHPSliderCurve.Evaluate(bossHPScaled);

				if(movingHPScale != bossDisplayHP)
				{
					// The slider chases the curve value by 2 * deltaTime of the gap per frame,
					// using unscaled time, which gives a delayed drain after damage.
					movingHPScale = Mathf.Lerp(movingHPScale, bossDisplayHP, Time.deltaTime * 2);
				}

				bossHPSlider.value = movingHPScale;

				// The boss name is looked up every frame using the localization key "NAMES/" plus
				// the boss's entityName.
				bossNameText.text = I2.Loc.ScriptLocalization.Get("NAMES/" + targetBoss.entityName);

			}
			else
			{
				if(panelUpTopCenter)
				{
					StartCoroutine(PanelFade(TopCenterPanel.GetComponent<CanvasGroup>(), 0, 2));

					panelUpTopCenter = false;
				}

				// With no boss, the panel fades out once and the slider drains toward 0 faster,
				// with a factor of 5.
				bossDisplayHP = 0;

				if(movingHPScale != bossDisplayHP)
				{
					movingHPScale = Mathf.Lerp(movingHPScale, bossDisplayHP, Time.deltaTime * 5);
				}

				bossHPSlider.value = movingHPScale;
			}
		}

		private void FloatingUpdate()
		{
			//Danger Indicator
			if(WitchThiefBehaviour.currentBoss)
			{
				// Viewport coordinates run from 0 to 1 across the visible screen, and a negative z
				// means the point is behind the camera.
				Vector3 screenPos = WitchThiefBehaviour.camRig.theCamera.GetComponent<Camera>().WorldToViewportPoint(WitchThiefBehaviour.currentBoss.pos);

				// Screen pixel position one world unit above the boss, used as the indicator
				// position unless it is clamped below.
				Vector2 answerPoint = RectTransformUtility.WorldToScreenPoint(WitchThiefBehaviour.camRig.theCamera.GetComponent<Camera>(), WitchThiefBehaviour.currentBoss.pos + Vector3.up);

				// There is a 5% inner margin: the boss counts as visible only between 0.05 and
				// 0.95 on both axes and in front of the camera. Between that margin and the screen
				// edge, the indicator sits at the projected point.
				if(screenPos.x >= 0.05f && screenPos.x <= 0.95f && screenPos.y >= 0.05f && screenPos.y <= 0.95f && screenPos.z >= 0)
				{
					//Boss is already on screen, no panel needed
					DangerIndicator.gameObject.SetActive(false);

				}
				else
				{				
					//boss not on screen, shift the panel
					DangerIndicator.gameObject.SetActive(true);

					//For X
					if(screenPos.x <= 0.0f) { answerPoint.x = 50;}
					else if(screenPos.x >= 1)  {answerPoint.x = (WitchThiefBehaviour.guiManager.GetComponent<RectTransform>().rect.width * WitchThiefBehaviour.guiManager.GetComponent<Canvas>().scaleFactor) - 50;}

					//For Y
					if(screenPos.y <= 0.0f) { answerPoint.y = 50;}
					else if(screenPos.y >= 1)  {answerPoint.y = (WitchThiefBehaviour.guiManager.GetComponent<RectTransform>().rect.height * WitchThiefBehaviour.guiManager.GetComponent<Canvas>().scaleFactor) - 50;}

					//For Behind Camera
					if(screenPos.z <= 0)
					{
						// For a boss behind the camera, the indicator is pinned 50 px from the
						// bottom, whatever the projected y.
						answerPoint.y = 50;
					}

					// answerPoint is in screen pixels. The right and top clamps multiply the
					// canvas rect by scaleFactor to get pixels, so a canvas 1920 wide at scale 1
					// puts the right-edge indicator at x 1870.
					tempIndicatorPos = answerPoint;
					DangerIndicator.rectTransform.position = tempIndicatorPos;


				}



			}
			else
			{
				DangerIndicator.gameObject.SetActive(false);
			}
		}

		private void UISlideUpdate()
		{



			//Measures XMovement
			if(UISlideVector.x > UIMaxMoveDist)
			{
				// Only x is clamped; y and z offsets are eased back without a limit.
				UISlideVector.x = UIMaxMoveDist;
			}
			else if (UISlideVector.x < -UIMaxMoveDist)
			{
				UISlideVector.x = -UIMaxMoveDist;
			}


			// MoveTowards removes a fixed UISpringyness * dt, then the Lerp removes that same
			// fraction of what is left. With x = 10, springyness 5, dt 0.02 and scalar 1, the step
			// of 0.1 gives 9.9, then the Lerp gives 8.91. The position is written only while the
			// offset is non-zero.
			if(UISlideVector.magnitude > 0)
			{
				UISlideVector = Vector3.MoveTowards(UISlideVector, Vector3.zero, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * UISpringyness);
				UISlideVector = Vector3.Lerp(UISlideVector, Vector3.zero, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * UISpringyness);
				transform.gameObject.GetComponent<RectTransform>().localPosition = UISlideVector;
			}

		}


		public void ChangeWeaponIcon(Sprite newSprite)
		{
			// The sprite swaps at once; any earlier flash is stopped so only one colour flash runs
			// on the icon.
			weaponDisplay.sprite = newSprite;

			if(weaponDisplayFlash != null)
			{
				StopCoroutine(weaponDisplayFlash);
			}

			weaponDisplayFlash = FlashImageColour(weaponDisplay, Color.white, Color.white * 100, 1);
			StartCoroutine(weaponDisplayFlash);

			BounceWeaponScale();
		}

		public void BounceWeaponScale()
		{
			// Stops any running bounce before starting a new one, so repeated calls restart the
			// bounce instead of stacking.
			if(weaponDisplayBounce != null)
			{
				StopCoroutine(weaponDisplayBounce);
			}

			weaponDisplayBounce = BounceScale(weaponDisplay.GetComponent<RectTransform>(), 1.2f, 3);
			StartCoroutine(weaponDisplayBounce);
		}



		public void RaiseDialoguePanel()
		{
			if(dialoguePanelRoutine != null)
			{
				StopCoroutine(dialoguePanelRoutine);
			}

			// Fades in at speed 2 and out at speed 6, so lowering is the quicker of the two.
			dialoguePanelRoutine = PanelFade(dialoguePanel, 1, 2);
			StartCoroutine(dialoguePanelRoutine);

		}

		public void LowerDialoguePanel()
		{
			if(dialoguePanelRoutine != null)
			{
				StopCoroutine(dialoguePanelRoutine);
			}

			dialoguePanelRoutine = PanelFade(dialoguePanel, 0, 6);
			StartCoroutine(dialoguePanelRoutine);
		}

		public void ForceDownDialoguePanel()
		{
			// Hides the dialogue at once by setting alpha directly; dialoguePanelRoutine is left
			// as it is.
			dialoguePanel.alpha = 0;
		}

		public void DisplayTitle(string titleMainText, string titleSubText, string titleOverText, float duration)
		{
			// Stops the outer routine of any earlier title. That title's element slides are
			// stopped by the new routine once its wait delay ends.
			if(titleRoutine != null)
			{
				StopCoroutine(titleRoutine);
			}

			titleRoutine = DisplayTitleRoutine(titleStartPos, titleMidPos, titleEndPos, duration, 0, titleMainText, titleSubText, titleOverText);
			StartCoroutine(titleRoutine);
		}

		/// <summary>
		/// Same as the other overload, but the sequence starts only after waitDelay seconds of game
		/// time.
		/// </summary>
		public void DisplayTitle(string titleMainText, string titleSubText, string titleOverText, float duration, float waitDelay)
		{
			if(titleRoutine != null)
			{
				StopCoroutine(titleRoutine);
			}

			titleRoutine = DisplayTitleRoutine(titleStartPos, titleMidPos, titleEndPos, duration, waitDelay, titleMainText, titleSubText, titleOverText);
			StartCoroutine(titleRoutine);
		}

		private IEnumerator DisplayTitleRoutine(Vector3 startPos, Vector3 centerPos, Vector3 endPos, float duration, float waitDelay, string titleMainText, string titleSubText, string titleOverText)
		{

			if(debugThis)
			{
				Debug.Log("Display Title Routine Started " + I2.Loc.ScriptLocalization.Get(titleMainText));
			}

			// The loop runs while the timer is at or above zero, so even a delay of 0 waits at
			// least one frame.
			float waitTimer = waitDelay;

			while(waitTimer >= 0)
			{
				waitTimer -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
				yield return null;
			}

			if(debugThis)
			{
				Debug.Log("Display Title Routine Beginng sequence " + I2.Loc.ScriptLocalization.Get(titleMainText));
			}
			titlePanel.alpha = 0;
			// The three arguments are localization keys, not display text.
			titleMain.text = I2.Loc.ScriptLocalization.Get(titleMainText);
			titleSub.text = I2.Loc.ScriptLocalization.Get(titleSubText);
			titleOver.text = I2.Loc.ScriptLocalization.Get(titleOverText);

			RectTransform titleTitlePanelRect = titleTitlePanel.GetComponent<RectTransform>();
			RectTransform titleSubPanelRect = titleSubPanel.GetComponent<RectTransform>();
			RectTransform titleOverPanelRect = titleOverPanel.GetComponent<RectTransform>();

			// The main title starts on the -titleXOffset side while the sub and over lines start
			// on the + side, so they converge on the centre from opposite directions.
			titleTitlePanelRect.position = endPos;
			titleSubPanelRect.position = startPos;
			titleOverPanelRect.position = startPos;

			StartCoroutine(PanelFade(titlePanel, 1, 0.5f));


			// Stops slides left over from an earlier title, so they cannot pull these panels
			// elsewhere.
			if(titleTitleRoutine != null)
			{
				StopCoroutine(titleTitleRoutine);
			}

			if(titleSubRoutine != null)
			{
				StopCoroutine(titleSubRoutine);
			}

			if(titleOverRoutine != null)
			{
				StopCoroutine(titleOverRoutine);
			}

			titleTitleRoutine = LerpVectorPosition(titleTitlePanelRect, centerPos, 1.5f);
			titleSubRoutine = LerpVectorPosition(titleSubPanelRect, centerPos, 1.5f);
			titleOverRoutine = LerpVectorPosition(titleOverPanelRect, centerPos, 1.5f);

			StartCoroutine(titleTitleRoutine);
			StartCoroutine(titleSubRoutine);
			StartCoroutine(titleOverRoutine);

			// Allows 2 game seconds for the 1.5-speed slides to arrive, then holds for the given
			// duration.
			yield return StartCoroutine(WaitForGameTime(2f));

			if(debugThis)
			{
				Debug.Log("Display title, first movement completed. " + I2.Loc.ScriptLocalization.Get(titleMainText));
			}

			yield return StartCoroutine(WaitForGameTime(duration));

			StartCoroutine(PanelFade(titlePanel, 0, 6));


			if(titleTitleRoutine != null)
			{
				StopCoroutine(titleTitleRoutine);
			}

			if(titleSubRoutine != null)
			{
				StopCoroutine(titleSubRoutine);
			}

			if(titleOverRoutine != null)
			{
				StopCoroutine(titleOverRoutine);
			}

			// On exit the elements cross over: the main title leaves toward the start side and the
			// others toward the end side, while the panel fades out at speed 6.
			titleTitleRoutine = LerpVectorPosition(titleTitlePanelRect, startPos, 1.25f);
			titleSubRoutine = LerpVectorPosition(titleSubPanelRect, endPos, 1.25f);
			titleOverRoutine = LerpVectorPosition(titleOverPanelRect, endPos, 1.25f);

			StartCoroutine(titleTitleRoutine);
			StartCoroutine(titleSubRoutine);
			StartCoroutine(titleOverRoutine);

			yield return StartCoroutine(WaitForGameTime(2f));

			// After 2 game seconds the exit slides are stopped wherever they have reached.
			if(titleTitleRoutine != null)
			{
				StopCoroutine(titleTitleRoutine);
			}

			if(titleSubRoutine != null)
			{
				StopCoroutine(titleSubRoutine);
			}

			if(titleOverRoutine != null)
			{
				StopCoroutine(titleOverRoutine);
			}

			if(debugThis)
			{
				Debug.Log("Display Title Routine completed. " + I2.Loc.ScriptLocalization.Get(titleMainText));
			}

			yield return null;
		}


		public void DisplayAnnouncement(string announmentMainText, string announcementUnderText, float duration)
		{
			// The text is shown as given, not localized. There is no busy check here, so each call
			// starts another routine on the same panel.
			announcementPanel.alpha = 0;
			announcementMain.text = announmentMainText;
			announcementUnder.text = announcementUnderText;

			StartCoroutine(DisplayAnnouncementRoutine(announcementStartPos, announcementMidPos, announcementEndPos, duration));
		}

		private IEnumerator DisplayAnnouncementRoutine(Vector3 startPos, Vector3 centerPos, Vector3 endPos, float duration)
		{

			if(debugThis)
			{
				Debug.Log("Display Title Routine Started");
			}
			announcementBusy = true;

			// Jumps to the start point, fades in at speed 1, and waits for the slide to the centre
			// before holding.
			announcementPanel.GetComponent<RectTransform>().position = startPos;

			StartCoroutine(PanelFade(announcementPanel, 1, 1));


			yield return StartCoroutine(LerpVectorPosition(announcementPanel.GetComponent<RectTransform>(), centerPos, 1.5f));

			if(debugThis)
			{
				Debug.Log("Display Announcement, first movement completed.");
			}

			yield return StartCoroutine(WaitForGameTime(duration));

			StartCoroutine(PanelFade(announcementPanel, 0, 6));
			// Fades out while sliding on to the far side; the routine ends when this slide
			// completes.
			yield return StartCoroutine(LerpVectorPosition(announcementPanel.GetComponent<RectTransform>(), endPos, 1));

			if(debugThis)
			{
				Debug.Log("Display Announcement Routine completed.");
			}
			titleSliderBusy = false;


			yield return null;
		}

		public void DisplayInfo(string infoMainText, string infoSubText, float duration)
		{
			// Requests made while an info slide-out is showing are dropped, not queued.
			if(infoSliderBusy == false)
			{
				InfoPanel.alpha = 0;
				infoPrimary.text = infoMainText;
				infoSecondary.text = infoSubText;

				StartCoroutine(DisplayInfoRoutine(infoStartPos, infoMidPos, infoEndPos, duration));
			}
		}

		private IEnumerator DisplayInfoRoutine(Vector3 startPos, Vector3 centerPos, Vector3 endPos, float duration)
		{

			if(debugThis)
			{
				Debug.Log("Display Info Routine Started");
			}

			infoSliderBusy = true;
			InfoPanel.GetComponent<RectTransform>().position = startPos;

			StartCoroutine(PanelFade(InfoPanel, 1, 1));

			// Slides in at speed 4 while fading in.
			yield return StartCoroutine(LerpVectorPosition(InfoPanel.GetComponent<RectTransform>(), centerPos, 4));

			if(debugThis)
			{
				Debug.Log("Display title, first movement completed.");
			}

			// WaitForSeconds follows Unity's time scale rather than gameTimeScalar, unlike the
			// title and announcement holds.
			yield return new WaitForSeconds(duration);

			StartCoroutine(PanelFade(InfoPanel, 0, 6));
			// Slides back out toward where it came from, then forces alpha to 0 and clears the
			// busy flag so the next request is accepted.
			yield return  StartCoroutine(LerpVectorPosition(InfoPanel.GetComponent<RectTransform>(), startPos, 6));

			InfoPanel.alpha = 0;
			infoSliderBusy = false;
			if(debugThis)
			{
				Debug.Log("Display Info Routine completed.");
			}

			yield return null;
		}

		public void DisplayTutPopout(string newTutText, Sprite tutSprite)
		{
			// Only one tutorial pop-out at a time; later calls are ignored until it is hidden.
			if(tutPopupBusy)
				return;

			tutPopupBusy = true;

			// Starts from alpha 0 and fades in at speed 2.
			tutPanel.alpha = 0;
			tutText.text = newTutText;
			tutImage.sprite = tutSprite;

			if(tutFadeRoutine != null)
			{
				StopCoroutine(tutFadeRoutine);
			}

			tutFadeRoutine = PanelFade(tutPanel, 1, 2);
			StartCoroutine(tutFadeRoutine);

		}

		public void HideTutPopout()
		{
			tutPopupBusy = false;
			// Alpha is set to 1 first, so the fade out always starts from fully visible, even if
			// the fade in had not finished.
			tutPanel.alpha = 1;

			if(tutFadeRoutine != null)
			{
				StopCoroutine(tutFadeRoutine);
			}

			tutFadeRoutine = PanelFade(tutPanel, 0, 6);
			StartCoroutine(tutFadeRoutine);
		}

		public void ForceTutOff()
		{
			tutPopupBusy = false;
			// Instant hide with no fade; it also clears the busy flag so a new pop-out can show.
			tutPanel.alpha = 0;
		}

		public void FlashScreenStart(float holdDuration)
		{
			// Alpha is reset before the options check, so with flashes disabled the panel stays
			// hidden.
			screenFlashPanel.alpha = 0;

			if(WitchThief.Options.OptionsInterface.disableFlashes == true)
				return;

			if(screenFlashRoutine != null)
			{
				StopCoroutine(screenFlashRoutine);
			}

			screenFlashRoutine = FlashScreen(holdDuration);
			StartCoroutine(screenFlashRoutine);
		}

		public IEnumerator FlashScreen(float holdDuration)
		{
			if(screenFlashPanelFadeRoutine != null)
			{
				StopCoroutine(screenFlashPanelFadeRoutine);
			}

			// A linear rise to 0.95 at speed 10, then a hold of holdDuration, then a slower linear
			// fade back to 0 at speed 1.
			screenFlashPanelFadeRoutine = PanelFadeLinear(screenFlashPanel, .95f, 10);
			yield return StartCoroutine(screenFlashPanelFadeRoutine);


			yield return new WaitForSeconds(holdDuration);


			if(screenFlashPanelFadeRoutine != null)
			{
				StopCoroutine(screenFlashPanelFadeRoutine);
			}

			screenFlashPanelFadeRoutine = PanelFadeLinear(screenFlashPanel, 0, 1);
			yield return StartCoroutine(screenFlashPanelFadeRoutine);

			yield return null;

			// After the fade and one frame, alpha is forced to exactly 0.
			screenFlashPanel.alpha = 0;

			yield return null;
		}

		public void FlashHitMarker()
		{
			// Only sets the marker to fully transparent.
			hitMarker.color = Color.clear;
		}

		private IEnumerator HitMarkerFlashRoutine()
		{
			// tempCol starts white, so the first loop shows the marker as white on its first
			// frame. The second loop then eases it toward clear by 5 times the game-scaled delta
			// per frame.
			Color tempCol = Color.white;
			hitMarker.color = Color.clear;

			while(hitMarker.color != Color.white)
			{
				tempCol = Color.Lerp(tempCol, Color.white, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * 5);
				hitMarker.color = tempCol;
				yield return null;
			}

			while(hitMarker.color != Color.clear)
			{
				tempCol = Color.Lerp(tempCol, Color.clear, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * 5);
				hitMarker.color = tempCol;
				yield return null;
			}

			yield return null;
		}

		public void PickupPip(RectTransform targetLocation, Sprite pipSprite, Color targetColour, float pipSize, RectTransform bounceTarget)
		{
			GUI_CollectedIco newIco;

			// Each call makes a new icon as a child of this UI object.
			newIco = Instantiate<GUI_CollectedIco>( pickupPip, transform);

			newIco.targetLocation = targetLocation;

			newIco.startLocation = newIco.GetComponent<RectTransform>();

			// The icon starts at the player's screen pixel position, taken from the game camera.
			newIco.startLocation.position = RectTransformUtility.WorldToScreenPoint(WitchThiefBehaviour.camRig.theCamera.GetComponent<Camera>(), WitchThiefBehaviour.thePlayer.pos);

			newIco.GetComponent<Image>().sprite = pipSprite;

			newIco.targetColour = targetColour;

			// pipSize multiplies whatever scale the prefab instance already holds.
			newIco.scale *= pipSize;

			newIco.bounceTarget = bounceTarget;
		}

		public void FadeStageTimer(float newAlpha)
		{
			// A linear fade at speed 5 toward the requested alpha; no handle is kept for it.
			StartCoroutine(PanelFadeLinear(stageTimerText.GetComponent<CanvasGroup>(), newAlpha, 5));

		}

		public void FlashStageTimer()
		{

			// Calls made while a flash is running are ignored.
			if(!stageTimerFlashing)
			{
				StartCoroutine(FlashStageTimerRoutine());
			}



		}

		private IEnumerator FlashStageTimerRoutine()
		{
			stageTimerFlashing = true;
			float t = 0;

			// t is both the timer and the Lerp factor toward the loss colour, so the colour moves
			// faster as t grows; at 60 fps the first frame uses about 0.017. This phase lasts 0.25
			// game seconds and the return to white lasts 0.15.
			while(t <= 0.25f)
			{
				t += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
				stageTimerText.color = Color.Lerp(stageTimerText.color, spellOutcomeLossColour, t);
				yield return null;
			}

			t = 0;

			while(t <= 0.15f)
			{
				t += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;
				stageTimerText.color = Color.Lerp(stageTimerText.color, Color.white, t);
				yield return null;
			}

			// Snaps to pure white, since the eased return may stop short of it.
			stageTimerText.color = Color.white;

			stageTimerFlashing = false;
			yield return null;
		}

		public void DisplaySpellOutcome(bool successValue)
		{
			if(successValue == true)
			{
				// Sets the text and colour of the first child Text of the panel from the localized
				// won or lost string.
				spellOutcomePanel.GetComponentInChildren<Text>().text = I2.Loc.ScriptLocalization.GAMEPLAY.GAME_CARDCOLLECTED;
				spellOutcomePanel.GetComponentInChildren<Text>().color = spellOutcomeVictoryColour;
			}
			else
			{
				spellOutcomePanel.GetComponentInChildren<Text>().text = I2.Loc.ScriptLocalization.GAMEPLAY.GAME_CARDLOST;
				spellOutcomePanel.GetComponentInChildren<Text>().color = spellOutcomeLossColour;
			}
			StartCoroutine(DisplaySpellOutcomeRoutine());
		}

		private IEnumerator DisplaySpellOutcomeRoutine()
		{
			// Resets to the start point each time, fades in while rising at speed 3, then fades
			// out once the rise ends.
			spellOutcomePanel.GetComponent<RectTransform>().position = spellOutcomeStartPos;

			StartCoroutine(PanelFade(spellOutcomePanel, 1, 3));

			yield return StartCoroutine(LerpVectorPosition(spellOutcomePanel.GetComponent<RectTransform>(), spellOutcomeEndPos, 3));

			StartCoroutine(PanelFade(spellOutcomePanel, 0, 3));

			yield return null;
		}

		public void FlashBossHP()
		{
			// The flash re-arms only once the value has decayed to 0.55 or below. At 2 per game
			// second, that takes about 0.225 s from 1, so rapid hits cannot keep it pinned at
			// full.
			if(bossHPSliderFlashValue <= 0.55f)
			{
				bossHPSliderFlashValue = 1;
			}
		}

		private IEnumerator FlashBossHPRoutine()
		{
			Image hpSlider = bossHPSlider.fillRect.GetComponent<Image>();

			while(true)
			{
				// Runs for the life of this object. The fill colour is written every frame from
				// the curve value, even when no flash is running.
				if(bossHPSliderFlashValue > 0)
				{
					bossHPSliderFlashValue -= Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * 2;
				}

				// A curve output of 0 gives the flash colour and 1 gives the normal fill colour.
				hpSlider.color = Color.Lerp(bossSliderFlashColour, bossSliderColour, bossHPSliderFlashCurve.Evaluate(bossHPSliderFlashValue));

				yield return null;
			}					

		}

		public void BossHealthPipRefresh(int maxPips, int activePips)
		{
			// A maxPips of 0 leaves the pips as they are.
			if(maxPips == 0)
			{
				return;
			}

			else
			{
				// All pips are hidden and coloured dead first. Then the first maxPips (1 to 5) are
				// shown and the first activePips are coloured active; (4, 2), for example, shows
				// four pips with the first two active. Values outside 1 to 5 show or light none.
				bossStagePip01.gameObject.SetActive(false);
				bossStagePip02.gameObject.SetActive(false);
				bossStagePip03.gameObject.SetActive(false);
				bossStagePip04.gameObject.SetActive(false);
				bossStagePip05.gameObject.SetActive(false);

				//Make all pips deactive
				bossStagePip01.color = bossStagePipDeadColour;
				bossStagePip02.color = bossStagePipDeadColour;
				bossStagePip03.color = bossStagePipDeadColour;
				bossStagePip04.color = bossStagePipDeadColour;
				bossStagePip05.color = bossStagePipDeadColour;

				if(maxPips == 1)
				{
					bossStagePip01.gameObject.SetActive(true);
				}
				else if(maxPips == 2)
				{
					bossStagePip01.gameObject.SetActive(true);
					bossStagePip02.gameObject.SetActive(true);
				}
				else if(maxPips == 3)
				{
					bossStagePip01.gameObject.SetActive(true);
					bossStagePip02.gameObject.SetActive(true);
					bossStagePip03.gameObject.SetActive(true);
				}
				else if(maxPips == 4)
				{
					bossStagePip01.gameObject.SetActive(true);
					bossStagePip02.gameObject.SetActive(true);
					bossStagePip03.gameObject.SetActive(true);
					bossStagePip04.gameObject.SetActive(true);
				}
				else if(maxPips == 5)
				{
					bossStagePip01.gameObject.SetActive(true);
					bossStagePip02.gameObject.SetActive(true);
					bossStagePip03.gameObject.SetActive(true);
					bossStagePip04.gameObject.SetActive(true);
					bossStagePip05.gameObject.SetActive(true);
				}
				if(activePips == 1)
				{
					bossStagePip01.color = bossStagePipActiveColour;
				}
				else if(activePips == 2)
				{
					bossStagePip01.color = bossStagePipActiveColour;
					bossStagePip02.color = bossStagePipActiveColour;
				}
				else if(activePips == 3)
				{
					bossStagePip01.color = bossStagePipActiveColour;
					bossStagePip02.color = bossStagePipActiveColour;
					bossStagePip03.color = bossStagePipActiveColour;
				}
				else if(activePips == 4)
				{
					bossStagePip01.color = bossStagePipActiveColour;
					bossStagePip02.color = bossStagePipActiveColour;
					bossStagePip03.color = bossStagePipActiveColour;
					bossStagePip04.color = bossStagePipActiveColour;
				}
				else if(activePips == 5)
				{
					bossStagePip01.color = bossStagePipActiveColour;
					bossStagePip02.color = bossStagePipActiveColour;
					bossStagePip03.color = bossStagePipActiveColour;
					bossStagePip04.color = bossStagePipActiveColour;
					bossStagePip05.color = bossStagePipActiveColour;
				}
			}
		}
	}
}
