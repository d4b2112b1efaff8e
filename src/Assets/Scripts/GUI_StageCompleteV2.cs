using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using I2.Loc;

namespace WitchThief
{
    /// <summary>
    /// This is the end-of-stage score screen. It fades in the score breakdown, counts each value
    /// up, lays out the spell cards, and sets the rank. It also updates and saves high scores, then
    /// offers Continue. Any input after the initial delay jumps straight to the final state.
    /// </summary>
    public class GUI_StageCompleteV2 : GUIBehaviour
    {
        public Button continueButton;

        [Header("Score")]
        public bool skipScoreCounting;

        public CanvasGroup curtainCanvas;
        public CanvasGroup stageNameCanvas;
        public CanvasGroup stageCompleteCanvas;
        public Text stageCompletedText;
        public Text stageNameText;

        public Text label_AccumlatedScore;
        public Text value_AccumlatedScore;
        public Text label_EnemyScore;
        public Text value_EnemyScore;
        public Text label_GrazeScore;
        public Text value_GrazeScore;
        public Text label_PickupScore;
        public Text value_PickupScore;
        public Text label_ReviveScore;
        public Text value_ReviveScore;
        public Text label_SpellCardsScore;
        public Text value_SpellCardsScore;

        public Text label_DifficultyMultipler;
        public Text value_DifficultyMultipler;

        public Text label_TotalScore;
        public Text value_TotalScore;

        public Text label_HighScore;
        public Text value_HighScore;
        public int newHighScoreFontSize;
        bool newHighScore;

        public Image scoreRankImage;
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

        public Image spellCardPrefab;
        public Sprite spellCardDarkSprite;
        public RectTransform cardStartPoint;
        public RectTransform cardSpawnPoint;
        private List<Image> spellCards = new List<Image>();

        private IEnumerator scoreScreenRoutine;
        private int calcuatedScore;

        /// <summary>
        /// Every label and value Text, and scoreRankImage, must carry a CanvasGroup. GetComponent
        /// is used here without a null check.
        /// </summary>
        void Start()
        {
            continueButton.gameObject.SetActive(false);
            curtainCanvas.alpha = 0;
            stageNameCanvas.alpha = 0;
            stageCompleteCanvas.alpha = 0;

            scoreRankImage.GetComponent<CanvasGroup>().alpha = 0;
            label_AccumlatedScore.GetComponent<CanvasGroup>().alpha = 0;
            value_AccumlatedScore.GetComponent<CanvasGroup>().alpha = 0;
            label_EnemyScore.GetComponent<CanvasGroup>().alpha = 0;
            value_EnemyScore.GetComponent<CanvasGroup>().alpha = 0;
            label_GrazeScore.GetComponent<CanvasGroup>().alpha = 0;
            value_GrazeScore.GetComponent<CanvasGroup>().alpha = 0;
            label_PickupScore.GetComponent<CanvasGroup>().alpha = 0;
            value_PickupScore.GetComponent<CanvasGroup>().alpha = 0;
            label_ReviveScore.GetComponent<CanvasGroup>().alpha = 0;
            value_ReviveScore.GetComponent<CanvasGroup>().alpha = 0;
            label_SpellCardsScore.GetComponent<CanvasGroup>().alpha = 0;
            value_SpellCardsScore.GetComponent<CanvasGroup>().alpha = 0;

            label_DifficultyMultipler.GetComponent<CanvasGroup>().alpha = 0;
            value_DifficultyMultipler.GetComponent<CanvasGroup>().alpha = 0;

            label_TotalScore.GetComponent<CanvasGroup>().alpha = 0;
            value_TotalScore.GetComponent<CanvasGroup>().alpha = 0;

            label_HighScore.GetComponent<CanvasGroup>().alpha = 0;
            value_HighScore.GetComponent<CanvasGroup>().alpha = 0;

            value_AccumlatedScore.text = "0";
            value_DifficultyMultipler.text = "0";
            value_EnemyScore.text = "0";
            value_GrazeScore.text = "0";
            value_HighScore.text = "0";
            value_PickupScore.text = "0";
            value_ReviveScore.text = "0";
            value_SpellCardsScore.text = "0";
            value_TotalScore.text = "0";
            calcuatedScore = 0;

            continueButton.onClick.AddListener(ContinueClick);
        }

        /// <summary>
        /// This repeats the hiding done in Start, so a reused screen begins blank, and it resets
        /// the calculated total. The coroutine is kept in a field so it can be referenced later.
        /// </summary>
        public void StartStageComplete()
        {
            if (debugThis)
            {
                Debug.Log("SCORES:");
                Debug.Log("Enemy Score:" + WitchThiefBehaviour.enemyScore);
                Debug.Log("Pickup Score:" + WitchThiefBehaviour.pickupScore);
                Debug.Log("Spell Card Score:" + WitchThiefBehaviour.spellCardScore);
                Debug.Log("Revive Score:" + WitchThiefBehaviour.reviveScore);
                Debug.Log("Graze Score:" + WitchThiefBehaviour.grazeScore);
                Debug.Log("Accumlated Score:" + WitchThiefBehaviour.accumulatedScore);
                Debug.Log("Total Score:" + WitchThiefBehaviour.currentScore);
            }
            WitchThiefBehaviour.audioController.ClearAudioFX();
            continueButton.gameObject.SetActive(false);
            curtainCanvas.alpha = 0;
            stageNameCanvas.alpha = 0;
            stageCompleteCanvas.alpha = 0;

            // Scenes are matched by name. Any scene other than the five listed gets the
            // STAGENAME06 key.
            if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage01-Forest"))
            {
                stageNameText.text = ScriptLocalization.Get("STAGENAMES/STAGE_STAGENAME01");
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage02-CastleGrounds"))
            {
                stageNameText.text = ScriptLocalization.Get("STAGENAMES/STAGE_STAGENAME02");
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage03-Cathedral"))
            {
                stageNameText.text = ScriptLocalization.Get("STAGENAMES/STAGE_STAGENAME03");
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage04-Library"))
            {
                stageNameText.text = ScriptLocalization.Get("STAGENAMES/STAGE_STAGENAME04");
            }
            else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage05-ThroneRoom"))
            {
                stageNameText.text = ScriptLocalization.Get("STAGENAMES/STAGE_STAGENAME05");
            }
            else
            {
                stageNameText.text = ScriptLocalization.Get("STAGENAMES/STAGE_STAGENAME06");
            }

            // The breakdown is hidden again here because SkipScoreScreen may have left it fully
            // visible on an earlier showing.
            scoreRankImage.GetComponent<CanvasGroup>().alpha = 0;
            label_AccumlatedScore.GetComponent<CanvasGroup>().alpha = 0;
            value_AccumlatedScore.GetComponent<CanvasGroup>().alpha = 0;
            label_EnemyScore.GetComponent<CanvasGroup>().alpha = 0;
            value_EnemyScore.GetComponent<CanvasGroup>().alpha = 0;
            label_GrazeScore.GetComponent<CanvasGroup>().alpha = 0;
            value_GrazeScore.GetComponent<CanvasGroup>().alpha = 0;
            label_PickupScore.GetComponent<CanvasGroup>().alpha = 0;
            value_PickupScore.GetComponent<CanvasGroup>().alpha = 0;
            label_ReviveScore.GetComponent<CanvasGroup>().alpha = 0;
            value_ReviveScore.GetComponent<CanvasGroup>().alpha = 0;
            label_SpellCardsScore.GetComponent<CanvasGroup>().alpha = 0;
            value_SpellCardsScore.GetComponent<CanvasGroup>().alpha = 0;

            label_DifficultyMultipler.GetComponent<CanvasGroup>().alpha = 0;
            value_DifficultyMultipler.GetComponent<CanvasGroup>().alpha = 0;

            label_TotalScore.GetComponent<CanvasGroup>().alpha = 0;
            value_TotalScore.GetComponent<CanvasGroup>().alpha = 0;

            label_HighScore.GetComponent<CanvasGroup>().alpha = 0;
            value_HighScore.GetComponent<CanvasGroup>().alpha = 0;

            calcuatedScore = 0;

            scoreScreenRoutine = StageCompleteRoutine();
            StartCoroutine(scoreScreenRoutine);
        }

        void ContinueClick()
        {
            BaseButtonClick();
            StartCoroutine(LoadNextStage());
        }

        /// <summary>
        /// The spell card counters are cleared before the next stage loads, so the next stage
        /// starts its count from zero.
        /// </summary>
        IEnumerator LoadNextStage()
        {
            WitchThiefBehaviour.spellCardTotal = 0;
            WitchThiefBehaviour.spellCardsCollected = 0;
            WitchThiefBehaviour.guiManager.gameCurtain.gameObject.SetActive(true);
            // The curtain starts at alpha 0 so that the fade runs from transparent.
            WitchThiefBehaviour.guiManager.gameCurtain.alpha = 0;

            yield return StartCoroutine(PanelFade(WitchThiefBehaviour.guiManager.gameCurtain, 1, 2));

            WitchThiefBehaviour.loadingScreen.LoadLevel(WitchThiefBehaviour.currentStageLoadName);
            yield return null;

        }

        IEnumerator CheckForSkip()
        {
            // Input is ignored for 1.5 seconds. CheckForSkip itself starts 0.5 seconds into
            // StageCompleteRoutine, so skipping is possible about 2 seconds after the screen
            // opens.
            yield return new WaitForSeconds(1.5f);

            // The loop also ends if skipScoreCounting is already true. In that case the screen
            // jumps to its final state once the delay expires.
            while (!skipScoreCounting)
            {
                if (rewiredInput.GetButtonDown("Shoot") || rewiredInput.GetButtonDown("Dodge") ||
                    rewiredInput.GetButtonDown("Focus") || rewiredInput.GetButtonDown("Spell") || rewiredInput.GetButtonDown("Bomb"))
                {
                    skipScoreCounting = true;
                }
                yield return null;
            }

            SkipScoreScreen();

            yield return null;
        }

        IEnumerator StageCompleteRoutine()
        {
            // The curtain fade is not awaited, so the stage name fades in while it is still
            // running.
            StartCoroutine(PanelFade(curtainCanvas, 1, 5));
            yield return new WaitForSeconds(0.5f);
            Coroutine skipCheck = StartCoroutine(CheckForSkip());

            yield return StartCoroutine(PanelFade(stageNameCanvas, 1, 2));
            yield return StartCoroutine(PanelFade(stageCompleteCanvas, 1, 2));
            yield return new WaitForSeconds(0.25f);

            // The stored high score is shown before counting starts. UpdateHighScore later
            // replaces it if the run beats it.
            value_HighScore.text = SaveSystem.saveFile.totalHighscore.ToString();
            yield return StartCoroutine(PanelFade(label_HighScore.GetComponent<CanvasGroup>(), 1, 1));
            yield return StartCoroutine(PanelFade(value_HighScore.GetComponent<CanvasGroup>(), 1, 1));

            yield return StartCoroutine(CountInScoreRoutine(label_AccumlatedScore,
                                                            value_AccumlatedScore,
                                                            WitchThiefBehaviour.accumulatedScore, 5f));
            yield return StartCoroutine(CountInScoreRoutine(label_EnemyScore,
                                                            value_EnemyScore,
                                                            WitchThiefBehaviour.enemyScore, 5f));
            yield return StartCoroutine(CountInScoreRoutine(label_GrazeScore,
                                                            value_GrazeScore,
                                                            WitchThiefBehaviour.grazeScore, 5f));
            yield return StartCoroutine(CountInScoreRoutine(label_PickupScore,
                                                            value_PickupScore,
                                                            WitchThiefBehaviour.pickupScore, 5f));
            yield return StartCoroutine(CountInScoreRoutine(label_ReviveScore,
                                                            value_ReviveScore,
                                                            WitchThiefBehaviour.reviveScore, 5f));
            yield return StartCoroutine(CountInSpellCards());
            yield return StartCoroutine(CountInScoreRoutine(label_SpellCardsScore,
                                                            value_SpellCardsScore,
                                                            WitchThiefBehaviour.spellCardScore, 5f));
            yield return StartCoroutine(CountInScoreRoutine(label_DifficultyMultipler,
                                                            value_DifficultyMultipler,
                                                            (int)WitchThiefBehaviour.currentDifficultyMultiplier, 5f));

            // The total adds every component except revive, which is subtracted. The sum is then
            // scaled by the multiplier and truncated toward zero. Example: 1000 + 500 + 200 + 300
            // - 100 + 400 = 2300, and 2300 × 1.5 = 3450. The same formula is repeated in
            // SkipScoreScreen, so change both together.
            calcuatedScore = WitchThiefBehaviour.accumulatedScore +
                                       WitchThiefBehaviour.enemyScore +
                                       WitchThiefBehaviour.grazeScore +
                                       WitchThiefBehaviour.pickupScore -
                                       WitchThiefBehaviour.reviveScore +
                                       WitchThiefBehaviour.spellCardScore;

            calcuatedScore = (int)(calcuatedScore * WitchThiefBehaviour.currentDifficultyMultiplier);

            yield return StartCoroutine(CountInScoreRoutine(label_TotalScore,
                                                            value_TotalScore,
                                                            calcuatedScore, 5f));

            // The comparison is strict, so equalling the stored high score does not count as a new
            // one.
            if (calcuatedScore > SaveSystem.saveFile.totalHighscore)
            {
                newHighScore = true;
            }
            // UpdateHighScore must run before SaveSystem.Save, or the new high score would not be
            // written to the save file.
            UpdateHighScore();

            yield return new WaitForSeconds(0.25f);

            SetRankImage();

            // The rank fade is not awaited, so saving and the Continue button proceed while the
            // rank is still fading in.
            StartCoroutine(PanelFade(scoreRankImage.GetComponent<CanvasGroup>(), 1, 3));

            SaveSystem.Save();

            yield return new WaitForSeconds(0.25f);
            // CheckForSkip is stopped before Continue appears. Otherwise a later button press
            // would run SkipScoreScreen, which saves again and rebuilds the cards.
            StopCoroutine(skipCheck);
            continueButton.gameObject.SetActive(true);
            selection = continueButton.gameObject;
            
            yield return null;
        }

         /// <summary>
         /// This fades in the label and the value, with only the value's fade awaited. It then
         /// animates the value from 0 up to targetScore and always finishes with the exact target.
         /// </summary>
         IEnumerator CountInScoreRoutine(Text scoreLabel, Text scoreValue, int targetScore, float countSpeed)
        {
            int currentScoreCount = 0;
            float currentScoreFloat = 0;

            StartCoroutine(PanelFade(scoreLabel.GetComponent<CanvasGroup>(), 1, 1));
            
            yield return StartCoroutine(PanelFade(scoreValue.GetComponent<CanvasGroup>(), 1, 1));

            yield return new WaitForSeconds(0.25f);

            // Zero or negative targets skip the loop and are written straight out below. Each
            // frame plays a blip, so the number of blips depends on frame rate.
            while (currentScoreCount < targetScore)
            {
                // Lerping toward target + 10 instead of the target is what ends the loop. Lerp
                // only approaches its goal, so the int cast would never reach targetScore itself.
                // Example: target 100, deltaTime 0.016, speed 5 gives t = 0.08, and the first
                // frame moves 0 to 8.8, shown as 8. Overshooting past 100 is caught by the clamp
                // after the loop.
                currentScoreFloat = Mathf.Lerp(currentScoreFloat, (targetScore + 10), Time.deltaTime * countSpeed);
                WitchThiefBehaviour.audioController.uiConvoBlip.Play();
                currentScoreCount = (int)currentScoreFloat;
                scoreValue.text = currentScoreCount.ToString();
                yield return null;
            }
            // This snaps to the exact target, because the int cast above can land above it.
            currentScoreCount = targetScore;
            scoreValue.text = currentScoreCount.ToString();
            yield return new WaitForSeconds(0.25f);
            yield return null;
        }

        /// <summary>
        /// Cards are spawned one at a time at cardSpawnPoint, and each is moved to its slot before
        /// the next is spawned. The total time grows with spellCardTotal.
        /// </summary>
        IEnumerator CountInSpellCards()
        {
            float cardGap = 20;
            for (int i = 0; i < WitchThiefBehaviour.spellCardTotal; i++)
            {
                Image tempCard = Instantiate(spellCardPrefab, cardSpawnPoint.position, Quaternion.identity);
                // Assigning Transform.parent keeps the world position, so the card stays at the
                // spawn point until the lerp moves it.
                tempCard.transform.parent = cardSpawnPoint.transform.parent;
                spellCards.Add(tempCard);

                // Both branches set the colour to white. Only the dark sprite marks cards not
                // collected, and cards with index at or above spellCardsCollected count as not
                // collected.
                if (i < WitchThiefBehaviour.spellCardsCollected)
                {
                    tempCard.color = Color.white;
                }
                else
                {
                    tempCard.color = Color.white;
                    tempCard.sprite = spellCardDarkSprite;
                }

                yield return StartCoroutine(LerpVectorPosition(tempCard.rectTransform,
                                                               new Vector3(cardStartPoint.position.x + (cardGap * i), cardStartPoint.position.y),
                                                               10));

                yield return new WaitForSeconds(0.1f);

                yield return null;

            }
            yield return null;
        }

        /// <summary>
        /// This writes the final values of the whole screen at once. It makes the same high score,
        /// rank and save calls as the full routine.
        /// </summary>
        void SkipScoreScreen()
        {
            // This stops every coroutine on this behaviour: the main routine, the running fades,
            // and CheckForSkip, which is the caller. The rest of the method therefore writes the
            // final state directly instead of waiting on anything.
            StopAllCoroutines();

            scoreRankImage.GetComponent<CanvasGroup>().alpha = 1;
            label_AccumlatedScore.GetComponent<CanvasGroup>().alpha = 1;
            value_AccumlatedScore.GetComponent<CanvasGroup>().alpha = 1;
            label_EnemyScore.GetComponent<CanvasGroup>().alpha = 1;
            value_EnemyScore.GetComponent<CanvasGroup>().alpha = 1;
            label_GrazeScore.GetComponent<CanvasGroup>().alpha = 1;
            value_GrazeScore.GetComponent<CanvasGroup>().alpha = 1;
            label_PickupScore.GetComponent<CanvasGroup>().alpha = 1;
            value_PickupScore.GetComponent<CanvasGroup>().alpha = 1;
            label_ReviveScore.GetComponent<CanvasGroup>().alpha = 1;
            value_ReviveScore.GetComponent<CanvasGroup>().alpha = 1;
            label_SpellCardsScore.GetComponent<CanvasGroup>().alpha = 1;
            value_SpellCardsScore.GetComponent<CanvasGroup>().alpha = 1;

            label_DifficultyMultipler.GetComponent<CanvasGroup>().alpha = 1;
            value_DifficultyMultipler.GetComponent<CanvasGroup>().alpha = 1;

            label_TotalScore.GetComponent<CanvasGroup>().alpha = 1;
            value_TotalScore.GetComponent<CanvasGroup>().alpha = 1;

            label_HighScore.GetComponent<CanvasGroup>().alpha = 1;
            value_HighScore.GetComponent<CanvasGroup>().alpha = 1;

            value_AccumlatedScore.text = WitchThiefBehaviour.accumulatedScore.ToString();
            value_EnemyScore.text = WitchThiefBehaviour.enemyScore.ToString();
            value_GrazeScore.text = WitchThiefBehaviour.grazeScore.ToString();
            value_PickupScore.text = WitchThiefBehaviour.pickupScore.ToString();
            value_ReviveScore.text = WitchThiefBehaviour.reviveScore.ToString();
            value_SpellCardsScore.text = WitchThiefBehaviour.spellCardScore.ToString();
            value_DifficultyMultipler.text = WitchThiefBehaviour.currentDifficultyMultiplier.ToString();

            calcuatedScore = WitchThiefBehaviour.accumulatedScore +
                                       WitchThiefBehaviour.enemyScore +
                                       WitchThiefBehaviour.grazeScore +
                                       WitchThiefBehaviour.pickupScore -
                                       WitchThiefBehaviour.reviveScore +
                                       WitchThiefBehaviour.spellCardScore;

            calcuatedScore = (int)(calcuatedScore * WitchThiefBehaviour.currentDifficultyMultiplier);

            // Cards already spawned by CountInSpellCards are destroyed. Then the full row is
            // rebuilt at its final slots, so a skip partway through the row never leaves
            // duplicates.
            foreach (Image card in spellCards)
            {
                Destroy(card.gameObject);
            }
            float cardGap = 20;
            for (int i = 0; i < WitchThiefBehaviour.spellCardTotal; i++)
            {
                Image tempCard = Instantiate(spellCardPrefab, cardStartPoint.transform.parent);
                tempCard.rectTransform.position = cardStartPoint.position;
                // Slot i sits 20 units right of cardStartPoint, the same spacing CountInSpellCards
                // animates toward. Example: card 3 lands at start x + 60.
                tempCard.rectTransform.position = new Vector3(cardStartPoint.position.x + (cardGap * i), cardStartPoint.position.y);
                if (i < WitchThiefBehaviour.spellCardsCollected)
                {
                    tempCard.color = Color.white;
                }
                else
                {
                    tempCard.color = Color.white;
                    tempCard.sprite = spellCardDarkSprite;
                }
            }

            value_TotalScore.text = calcuatedScore.ToString();

            if (calcuatedScore > SaveSystem.saveFile.totalHighscore)
            {
                newHighScore = true;
            }
            UpdateHighScore();
            SetRankImage();
            SaveSystem.Save();
            continueButton.gameObject.SetActive(true);
            selection = continueButton.gameObject;
            
            
        }

        void UpdateHighScore()
        {
            if (newHighScore)
            {
                value_HighScore.text = calcuatedScore.ToString();
                value_HighScore.fontSize = newHighScoreFontSize;

                // The new score always goes into totalHighscore. A per-stage field is written only
                // for the five named scenes; any other scene updates just the total.
                SaveSystem.saveFile.totalHighscore = calcuatedScore;

                if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage01-Forest"))
                {
                    Debug.Log("Update Forest Highscore");
                    SaveSystem.saveFile.forestHighscore = calcuatedScore;
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage02-CastleGrounds"))
                {
                    SaveSystem.saveFile.castleHighscore = calcuatedScore;
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage03-Cathedral"))
                {
                    SaveSystem.saveFile.cathedralHighscore = calcuatedScore;
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage04-Library"))
                {
                    SaveSystem.saveFile.libraryHighscore = calcuatedScore;
                }
                else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Stage05-ThroneRoom"))
                {
                    SaveSystem.saveFile.throneHighscore = calcuatedScore;
                }
            }
            else
            {
                // Otherwise the field is reset to the stored total, which matches what was shown
                // at the start of the sequence.
                value_HighScore.text = SaveSystem.saveFile.totalHighscore.ToString();
            }
        }

        void SetRankImage()
        {
            // Thresholds are tested from highest to lowest and the first match wins, so the
            // scoreRank values must be descending. A score below scoreRankP leaves the sprite and
            // colour unchanged.
            if (calcuatedScore >= WitchThiefBehaviour.scoreRankAplus)
            {
                scoreRankImage.sprite = rankAPlus;
                scoreRankImage.color = colAPlus;
                // Achievements unlock only for an A+ rank, and only when Steam has initialised.
                // Unlike the other checks in this file, scene matching here uses the scene name
                // string.
                if (SteamManager.Initialized)
                {
                    if (SceneManager.GetActiveScene().name == "Stage01-Forest")
                    {
                        AchievementManager.UnlockAchievement(steamAchievements.a_ForestAced);
                    }
                    else if (SceneManager.GetActiveScene().name == "Stage02-CastleGrounds")
                    {
                        AchievementManager.UnlockAchievement(steamAchievements.a_CastleAced);
                    }
                    else if (SceneManager.GetActiveScene().name == "Stage03-Cathedral")
                    {
                        AchievementManager.UnlockAchievement(steamAchievements.a_CathAced);
                    }
                    else if (SceneManager.GetActiveScene().name == "Stage04-Library")
                    {
                        AchievementManager.UnlockAchievement(steamAchievements.a_LibraryAced);
                    }
                    else if (SceneManager.GetActiveScene().name == "Stage05-ThroneRoom")
                    {
                        AchievementManager.UnlockAchievement(steamAchievements.a_ThroneAced);
                    }
                }
            }
            else if (calcuatedScore >= WitchThiefBehaviour.scoreRankA)
            {
                scoreRankImage.sprite = rankA;
                scoreRankImage.color = colA;
            }
            else if (calcuatedScore >= WitchThiefBehaviour.scoreRankB)
            {
                scoreRankImage.sprite = rankB;
                scoreRankImage.color = colB;
            }
            else if (calcuatedScore >= WitchThiefBehaviour.scoreRankC)
            {
                scoreRankImage.sprite = rankC;
                scoreRankImage.color = colC;
            }
            else if (calcuatedScore >= WitchThiefBehaviour.scoreRankD)
            {
                scoreRankImage.sprite = rankD;
                scoreRankImage.color = colD;
            }
            else if (calcuatedScore >= WitchThiefBehaviour.scoreRankE)
            {
                scoreRankImage.sprite = rankE;
                scoreRankImage.color = colE;
            }
            else if (calcuatedScore >= WitchThiefBehaviour.scoreRankF)
            {
                scoreRankImage.sprite = rankF;
                scoreRankImage.color = colF;
            }
            else if (calcuatedScore >= WitchThiefBehaviour.scoreRankP)
            {
                scoreRankImage.sprite = rankP;
                scoreRankImage.color = colP;
            }
        }

    }

}
