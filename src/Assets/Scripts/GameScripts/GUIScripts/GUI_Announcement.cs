/*
 * Shows modal announcement pop-ups one at a time. The panel fades in while stretching open
 * vertically, waits for a submit, cancel, tab or mouse button, then closes and saves. Announcement
 * is the single-popup coroutine: Announce starts one directly, while StartAnnouncementQueue plays
 * every package in announcementQueue in order, disables the main menu buttons for the duration and
 * clears the list afterwards. The announcing flag makes Announce ignore calls while a popup is
 * open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace WitchThief
{
    /// <summary>
    /// Serializable, so the queue's entries can be edited in the Inspector; artPath is a Resources
    /// path to the popup's sprite.
    /// </summary>
    [Serializable]
    public class AnnouncementPackage
    {
        public string titleText;
        public string bodyText;
        public string eventText;
        public string artPath;
    }

    public class GUI_Announcement : GUIBehaviour
    {
        private bool announcing;
        private bool waitingForInput = true;

        private float fadeSpeed = 10f;
        private float scaleSpeed = 20f;
        /// <summary>
        /// The display panel's collapsed scale: near-zero height, so opening reads as a vertical
        /// unfold.
        /// </summary>
        private Vector3 smallScale = new Vector3(1f, 0.001f, 1f);

        private IEnumerator announcementRoutine;
        private IEnumerator queueRoutine;

        public CanvasGroup announcementPanel;
        public CanvasGroup displayPanel;
        private RectTransform dPRect;

        public Text textTitle;
        public Text textBody;
        public Text textEvent;
        public Image artImage;

        /// <summary>
        /// AnnouncementQueue reads this list with foreach, so it must not change while a queue is
        /// running; enumerating a List throws if the list is modified during the loop.
        /// </summary>
        public List<AnnouncementPackage> announcementQueue = new List<AnnouncementPackage>();

        // Start is called before the first frame update
        void Start()
        {
            // The panel stays in place but is invisible and lets clicks pass through until an
            // announcement shows.
            announcementPanel.alpha = 0f;
            announcementPanel.blocksRaycasts = false;
            announcementPanel.interactable = false;

            displayPanel.gameObject.SetActive(false);
        }

        public void StartAnnouncementQueue()
        {
            // Stops any previous queue first, so only one queue coroutine runs at a time.
            if (queueRoutine != null)
            {
                StopCoroutine(queueRoutine);
            }
            queueRoutine = AnnouncementQueue();
            StartCoroutine(queueRoutine);
        }

        private IEnumerator AnnouncementQueue()
        {
            announcementPanel.blocksRaycasts = true;
            announcementPanel.interactable = true;
            displayPanel.gameObject.SetActive(true);
            menuManager.guiMainMenu.MenuButtonSetInteractive(false);
            foreach (AnnouncementPackage ann in announcementQueue)
            {
                // Each popup finishes, including its save, before the next one starts; a missing
                // sprite at artPath loads as null and the art is then hidden.
                yield return StartCoroutine(Announcement(ann.titleText,
                                                         ann.bodyText,
                                                         ann.eventText,
                                                         Resources.Load<Sprite>(ann.artPath)));
                yield return null;
            }
            announcementQueue.Clear();
            announcementPanel.alpha = 0f;
            announcementPanel.blocksRaycasts = false;
            announcementPanel.interactable = false;
            displayPanel.gameObject.SetActive(false);
            menuManager.guiMainMenu.MenuButtonSetInteractive(true);
            yield return null;
        }

        public void Announce(string titleText, string bodyText, string eventText, Sprite bodyArt)
        {
            // Requests made while a popup is open are dropped, not queued.
            if (announcing) return;

            if (announcementRoutine != null)
            {
                StopCoroutine(announcementRoutine);
            }
            announcementRoutine = Announcement(titleText, bodyText, eventText, bodyArt);
            StartCoroutine(announcementRoutine);
        }

        private IEnumerator Announcement(string titleText, string bodyText, string eventText, Sprite bodyArt)
        {
            announcing = true;
            waitingForInput = true;
            announcementPanel.blocksRaycasts = true;
            announcementPanel.interactable = true;
            displayPanel.gameObject.SetActive(true);

            textTitle.text = titleText;
            textBody.text = bodyText;
            textEvent.text = eventText;
            artImage.sprite = bodyArt;

            if (artImage.sprite == null)
            {
                artImage.color = Color.clear;
            }
            else
            {
                artImage.color = Color.white;
            }

            announcementPanel.alpha = 0f;
            dPRect = displayPanel.GetComponent<RectTransform>();
            dPRect.localScale = smallScale;

            yield return new WaitForSeconds(0.4f);

            // Fades the alpha and unfolds the height together. Lerp at fadeSpeed 10 at 60 fps
            // closes about 17% of the remaining gap per frame, and the loop ends once alpha passes
            // 0.99.
            while (announcementPanel.alpha <= 0.99f)
            {
                announcementPanel.alpha = Mathf.Lerp(announcementPanel.alpha, 1f, Time.deltaTime * fadeSpeed);
                dPRect.localScale = Vector3.Lerp(dPRect.localScale, Vector3.one, Time.deltaTime * scaleSpeed);
                yield return null;
            }
            announcementPanel.alpha = 1f;

            yield return new WaitForSeconds(0.25f);

            // Polls once per frame; GetButton and GetMouseButton report buttons that are held, so
            // a button still held when the 0.25 s delay ends closes the popup immediately.
            while (waitingForInput)
            {
                if (rewiredInput.GetButton("UISubmit") ||
                    rewiredInput.GetButton("UICancel") ||
                    rewiredInput.GetButton("UITabRight") ||
                    rewiredInput.GetButton("UITabLeft") ||
                    Input.GetMouseButton(0) ||
                    Input.GetMouseButton(1))
                {
                    waitingForInput = false;
                }
                yield return null;
            }

            // Reverses the opening animation until alpha drops below 0.01, then resets the panel
            // to its hidden, non-blocking state.
            while (announcementPanel.alpha >= 0.01f)
            {
                announcementPanel.alpha = Mathf.Lerp(announcementPanel.alpha, 0f, Time.deltaTime * fadeSpeed);
                dPRect.localScale = Vector3.Lerp(dPRect.localScale, smallScale, Time.deltaTime * scaleSpeed);
                yield return null;
            }

            announcementPanel.alpha = 0f;
            announcing = false;
            announcementPanel.alpha = 0f;
            announcementPanel.blocksRaycasts = false;
            announcementPanel.interactable = false;
            displayPanel.gameObject.SetActive(false);
            // Saves after every closed popup, including each one in a queue.
            SaveSystem.Save();
            yield return null;
        }
    }
}
