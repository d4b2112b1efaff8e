/*
 * Supplies shared coroutine helpers for the menu scripts that derive from it. These cover alpha
 * fades for canvas groups and text, page swaps, moves and scales of rect transforms, colour
 * flashes and a bounce. Each helper yields once per frame until it comes within a threshold of its
 * target, and most then snap to the exact value. Subclasses either yield on these helpers inside
 * their own coroutines or start them with StartCoroutine, so the caller decides whether to wait.
 * Static state is shared by all subclasses: the menu manager reference, the event system's current
 * selection, and a single lazily created cursor highlight that page changes move onto the new
 * default selection.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WitchThief
{
    /// <summary>
    /// Base for GUI scripts; it extends WitchThiefBehaviour, from which it reads audioController,
    /// rewiredInput and gameTimeScalar.
    /// </summary>
    public class GUIBehaviour : WitchThiefBehaviour
    {
        /// <summary>
        /// Static, so every GUIBehaviour sees the same manager; nothing here assigns it, so it must
        /// be set before a subclass such as GUI_Announcement reads it.
        /// </summary>
        public static GUI_MainMenuManager menuManager;
        /// <summary>
        /// Backing field for uiCursorHighlight; null until the property's getter first runs.
        /// </summary>
        private static UICursorHighlight _uiCursorHighlight;

        [HideInInspector]
        public bool UIActive;

        /// <summary>
        /// Fades a canvas group's alpha toward alphaValue at a rate scaled by fadeSpeed and frame
        /// time, then snaps it to the target. The loops stop once alpha is within 0.025 of the
        /// target, because a Lerp alone approaches the target without reaching it.
        /// </summary>
        protected IEnumerator PanelFade(CanvasGroup cg, float alphaValue, float fadeSpeed)
        {
            // The direction is chosen once, from the starting alpha; when the values are already
            // equal this branch is taken and the loop exits at once.
            if (alphaValue >= cg.alpha)
            {
                while (cg.alpha < alphaValue - 0.025f)
                {
                    // A rising fade takes a fixed MoveTowards step and then a proportional Lerp
                    // step in the same frame, so it finishes sooner than a falling fade, which
                    // uses Lerp alone. For example, with fadeSpeed 2 at 60 fps, t is about 0.033,
                    // so from alpha 0 the first frame reaches about 0.065.
                    cg.alpha = Mathf.MoveTowards(cg.alpha, alphaValue, Time.deltaTime * fadeSpeed);
                    cg.alpha = Mathf.Lerp(cg.alpha, alphaValue, Time.deltaTime * fadeSpeed);
                    yield return null;
                }
            }
            else
            {
                while (cg.alpha > alphaValue + 0.025f)
                {
                    cg.alpha = Mathf.Lerp(cg.alpha, alphaValue, Time.deltaTime * fadeSpeed);
                    yield return null;
                }
            }

            // Covers the last 0.025 that the loop leaves.
            cg.alpha = alphaValue;
            yield return null;
        }

        /// <summary>
        /// Same shape as PanelFade, but alpha changes by a constant fadeSpeed per second, so the
        /// duration is roughly distance divided by fadeSpeed. For example, going from 0 to 1 with
        /// fadeSpeed 2 runs about 0.49 s, until the loop stops at 0.975, and then alpha snaps to 1.
        /// </summary>
        protected IEnumerator PanelFadeLinear(CanvasGroup cg, float alphaValue, float fadeSpeed)
        {
            if (alphaValue >= cg.alpha)
            {
                while (cg.alpha < alphaValue - 0.025f)
                {
                    cg.alpha += Time.deltaTime * fadeSpeed;
                    yield return null;
                }
            }
            else
            {
                while (cg.alpha > alphaValue + 0.025f)
                {
                    cg.alpha -= Time.deltaTime * fadeSpeed;
                    yield return null;
                }
            }

            cg.alpha = alphaValue;
            yield return null;
        }

        /// <summary>
        /// Resets the slider to 0 and eases it toward targetValue with a proportional Lerp each
        /// frame. The loop ends on exact equality or after 5 seconds measured from startTime,
        /// whichever comes first. No final assignment follows, so the slider keeps whatever value
        /// the last step produced.
        /// </summary>
        protected IEnumerator FillSliderToValue(Slider targetSlider, float targetValue, float fillSpeed)
        {
            float startTime = Time.time;
            float maxTime = 5f;

            // Starting from 0 means the fill always animates upward from empty, whatever value the
            // slider held before.
            targetSlider.value = 0;

            while (targetSlider.value != targetValue && Time.time - startTime < maxTime)
            {
                targetSlider.value = Mathf.Lerp(targetSlider.value, targetValue, Time.deltaTime * fillSpeed);
                yield return null;
            }

            yield return null;
        }

        /// <summary>
        /// Fades a Text's alpha by Lerp while keeping its RGB. It edits a copy of the colour and
        /// writes it back each frame, because Color is a struct and reading tx.color returns a
        /// copy. There is no final assignment, so the text ends within 0.025 of alphaValue.
        /// </summary>
        protected IEnumerator FadeTextAlpha(Text tx, float alphaValue, float fadeSpeed)
        {
            Color tempCol = tx.color;
            float tempAlpha = tempCol.a;

            if (alphaValue >= tempAlpha)
            {
                while (tempAlpha < alphaValue - 0.025f)
                {
                    tempAlpha = Mathf.Lerp(tempAlpha, alphaValue, Time.deltaTime * fadeSpeed);
                    tempCol.a = tempAlpha;
                    tx.color = tempCol;
                    yield return null;
                }
            }
            else
            {
                while (tempAlpha > alphaValue + 0.025f)
                {
                    tempAlpha = Mathf.Lerp(tempAlpha, alphaValue, Time.deltaTime * fadeSpeed);
                    tempCol.a = tempAlpha;
                    tx.color = tempCol;
                    yield return null;
                }
            }

            yield return null;
        }

        /// <summary>
        /// Swaps pages behind a full-screen curtain: the curtain fades in, the pages swap while it
        /// is opaque, then it fades out and is hidden. transitionTime is passed as the linear fade
        /// rate, so larger values are quicker. The fade-out runs at a quarter of that rate; for
        /// example, with transitionTime 4 the fade-in takes about 0.24 s and the fade-out about
        /// 0.98 s.
        /// </summary>
        protected IEnumerator ChangePage(GameObject newPage, GameObject oldPage, CanvasGroup curtain, float transitionTime)
        {
            // The curtain must be active for the fade to show, and its alpha is forced to 0 so the
            // fade starts from fully clear.
            curtain.gameObject.SetActive(true);
            curtain.alpha = 0;
            yield return StartCoroutine(PanelFadeLinear(curtain, 1.0f, transitionTime));

            curtain.alpha = 1.0f;
            // Swapping here, while the curtain is at full alpha, hides the change from view.
            oldPage.SetActive(false);
            newPage.SetActive(true);

            yield return StartCoroutine(PanelFadeLinear(curtain, 0.0f, transitionTime * 0.25f));
            curtain.gameObject.SetActive(false);
            curtain.alpha = 0;

            yield return null;
        }

        /// <summary>
        /// Fades the old page out and then the new page in, using transitionTime as the linear
        /// rate, and finally selects defaultSelection. Both pages need a CanvasGroup component. The
        /// new page is activated at alpha 0 first, so it is present but invisible while the old
        /// page fades out.
        /// </summary>
        protected IEnumerator ChangePagePanelFade(GameObject newPage, GameObject oldPage, float transitionTime, GameObject defaultSelection)
        {
            CanvasGroup newCG = newPage.GetComponent<CanvasGroup>();
            CanvasGroup oldCG = oldPage.GetComponent<CanvasGroup>();

            newPage.SetActive(true);
            newCG.alpha = 0;
            yield return StartCoroutine(PanelFadeLinear(oldCG, 0.0f, transitionTime));

            oldCG.alpha = 0;
            oldPage.SetActive(false);
            yield return StartCoroutine(PanelFadeLinear(newCG, 1.0f, transitionTime));

            newCG.alpha = 1;
            newPage.SetActive(true);

            // Sets the event system's selected object; a null defaultSelection clears the
            // selection and leaves the cursor highlight where it is.
            selection = defaultSelection;
            
            if(selection != null)
            {
                // Reparents the shared highlight onto the new selection, creating it on first
                // access through the uiCursorHighlight getter; assigning transform.parent keeps
                // the highlight's world position.
                uiCursorHighlight.transform.parent = selection.transform;
            }

            yield return null;
        }

        /// <summary>
        /// Moves a rect transform's world position to another rect's current position.
        /// targetPosition is re-read every frame, so a moving target is followed. Each frame
        /// applies a MoveTowards step of lerpSpeed times deltaTime and then a Lerp at the same
        /// factor.
        /// </summary>
        protected IEnumerator LerpPosition(RectTransform targetObject, RectTransform targetPosition, float lerpSpeed)
        {
            float distance = Vector3.Distance(targetObject.position, targetPosition.position);

            // The check uses the distance measured before the latest move, so one extra frame can
            // run after the object comes within 0.25, before the final snap.
            while (distance > 0.25f)
            {
                distance = Vector3.Distance(targetObject.position, targetPosition.position);
                targetObject.position = Vector3.MoveTowards(targetObject.position, targetPosition.position, Time.deltaTime * lerpSpeed);
                targetObject.position = Vector3.Lerp(targetObject.position, targetPosition.position, Time.deltaTime * lerpSpeed);
                yield return null;
            }

            targetObject.position = targetPosition.position;
            yield return null;
        }

        /// <summary>
        /// Same stepping as LerpPosition, but toward a fixed world-space point, with a stop
        /// threshold of 0.5.
        /// </summary>
        protected IEnumerator LerpVectorPosition(RectTransform targetObject, Vector3 targetPosition, float lerpSpeed)
        {
            float distance = Vector3.Distance(targetObject.position, targetPosition);

            while (distance > 0.5f)
            {
                distance = Vector3.Distance(targetObject.position, targetPosition);
                targetObject.position = Vector3.MoveTowards(targetObject.position, targetPosition, Time.deltaTime * lerpSpeed);
                targetObject.position = Vector3.Lerp(targetObject.position, targetPosition, Time.deltaTime * lerpSpeed);
                yield return null;
            }

            targetObject.position = targetPosition;
            yield return null;
        }

        /// <summary>
        /// Same stepping in the parent's local space, using localPosition, with a threshold of 0.5.
        /// </summary>
        protected IEnumerator LerpVectorLocalPosition(RectTransform targetObject, Vector3 targetPosition, float lerpSpeed)
        {
            float distance = Vector3.Distance(targetObject.localPosition, targetPosition);

            while (distance > 0.5f)
            {
                distance = Vector3.Distance(targetObject.localPosition, targetPosition);
                targetObject.localPosition = Vector3.MoveTowards(targetObject.localPosition, targetPosition, Time.deltaTime * lerpSpeed);
                targetObject.localPosition = Vector3.Lerp(targetObject.localPosition, targetPosition, Time.deltaTime * lerpSpeed);
                yield return null;
            }

            targetObject.localPosition = targetPosition;
            yield return null;
        }

        /// <summary>
        /// Same stepping on anchoredPosition. That property is a Vector2, so the target's z is
        /// dropped when it is assigned, and the current value is compared with a z of 0.
        /// </summary>
        protected IEnumerator LerpAnchoredPosition(RectTransform targetObject, Vector3 targetPosition, float lerpSpeed)
        {
            float distance = Vector3.Distance(targetObject.anchoredPosition, targetPosition);

            while (distance > 0.5f)
            {
                distance = Vector3.Distance(targetObject.anchoredPosition, targetPosition);
                targetObject.anchoredPosition = Vector3.MoveTowards(targetObject.anchoredPosition, targetPosition, Time.deltaTime * lerpSpeed);
                targetObject.anchoredPosition = Vector3.Lerp(targetObject.anchoredPosition, targetPosition, Time.deltaTime * lerpSpeed);
                yield return null;
            }

            targetObject.anchoredPosition = targetPosition;
            yield return null;
        }

        /// <summary>
        /// Scales uniformly to newScale on all three axes, stops within 0.05 and then snaps to the
        /// exact scale.
        /// </summary>
        protected IEnumerator LerpScale(RectTransform targetObject, float newScale, float lerpSpeed)
        {
            Vector3 newScaleVec = Vector3.one * newScale;
            float distance = Vector3.Distance(targetObject.localScale, newScaleVec);

            while (distance > 0.05f)
            {
                distance = Vector3.Distance(targetObject.localScale, newScaleVec);
                targetObject.localScale = Vector3.MoveTowards(targetObject.localScale, newScaleVec, Time.deltaTime * lerpSpeed);
                targetObject.localScale = Vector3.Lerp(targetObject.localScale, newScaleVec, Time.deltaTime * lerpSpeed);
                yield return null;
            }

            targetObject.localScale = newScaleVec;
            yield return null;
        }

        /// <summary>
        /// Eases the image from orgColour to flashColour and back, with the return phase at a
        /// quarter of the flash rate, all scaled by gameTimeScalar. Unity's Color equality allows a
        /// tiny tolerance, which is what lets a Lerp end these loops.
        /// </summary>
        protected IEnumerator FlashImageColour(Image targetImage, Color orgColour, Color flashColour, float flashSpeed)
        {
            // The fade begins from orgColour rather than the image's current colour, so the first
            // frame writes a value near orgColour whatever the image showed before.
            Color tempColour = orgColour;

            while (targetImage.color != flashColour)
            {
                tempColour = Color.Lerp(tempColour, flashColour, Time.deltaTime * gameTimeScalar * flashSpeed);
                targetImage.color = tempColour;
                yield return null;
            }

            yield return null;

            while (targetImage.color != orgColour)
            {
                tempColour = Color.Lerp(tempColour, orgColour, Time.deltaTime * gameTimeScalar * (flashSpeed * 0.25f));
                targetImage.color = tempColour;
                yield return null;
            }

            targetImage.color = orgColour;
            yield return null;
        }

        /// <summary>
        /// Sets the image to startColour, eases it to endColour at fadeSpeed scaled by
        /// gameTimeScalar, then assigns endColour exactly.
        /// </summary>
        protected IEnumerator FadeColour(Image targetImage, Color startColour, Color endColour, float fadeSpeed)
        {
            Color tempColour = startColour;
            targetImage.color = tempColour;

            while (targetImage.color != endColour)
            {
                tempColour = Color.Lerp(tempColour, endColour, Time.deltaTime * gameTimeScalar * fadeSpeed);
                targetImage.color = tempColour;
                yield return null;
            }

            targetImage.color = endColour;
            yield return null;
        }

        /// <summary>
        /// Grows the transform to bounceAmount on every axis, then shrinks it back. The resting
        /// scale is always Vector3.one, not the transform's scale at the start. For example,
        /// bounceAmount 1.2 swells to (1.2, 1.2, 1.2) and then returns to (1, 1, 1).
        /// </summary>
        public IEnumerator BounceScale(RectTransform targetTransform, float bounceAmount, float bounceSpeed)
        {
            Vector3 orgScale = Vector3.one;
            Vector3 maxScale = orgScale * bounceAmount;

            float distance = Vector3.Distance(targetTransform.localScale, maxScale);

            while (distance > 0.05f)
            {
                distance = Vector3.Distance(targetTransform.localScale, maxScale);
                targetTransform.localScale = Vector3.MoveTowards(targetTransform.localScale, maxScale, Time.deltaTime * bounceSpeed);
                targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, maxScale, Time.deltaTime * bounceSpeed);
                yield return null;
            }
            yield return null;

            distance = Vector3.Distance(targetTransform.localScale, orgScale);

            while (distance > 0.05f)
            {
                distance = Vector3.Distance(targetTransform.localScale, orgScale);
                targetTransform.localScale = Vector3.MoveTowards(targetTransform.localScale, orgScale, Time.deltaTime * bounceSpeed);
                targetTransform.localScale = Vector3.Lerp(targetTransform.localScale, orgScale, Time.deltaTime * bounceSpeed);
                yield return null;
            }

            targetTransform.localScale = orgScale;

            yield return null;
        }

        /// <summary>
        /// Starts the bounce on this behaviour and returns at once, without waiting for it to
        /// finish.
        /// </summary>
        public void StartBounceScale(RectTransform targetTransform, float bounceAmount, float bounceSpeed)
        {
            StartCoroutine(BounceScale(targetTransform, bounceAmount, bounceSpeed));
        }

        public void BaseButtonClick()
        {
            WitchThiefBehaviour.audioController.uiMenuClick.Play();
        }

        public void BaseButtonNegativeClick()
        {
            WitchThiefBehaviour.audioController.uiMenuNegativeClick.Play();
        }

        /// <summary>
        /// Wraps the event system's currently selected object; it needs EventSystem.current to
        /// exist, and setting null clears the selection.
        /// </summary>
        internal static GameObject selection
        {
            get
            {
                return EventSystem.current.currentSelectedGameObject;
            }
            set
            {
                EventSystem.current.SetSelectedGameObject(value);
            }
        }

        /// <summary>
        /// On first access, loads the "UI-CursorHighlight" prefab from Resources and instantiates
        /// it unparented; later reads return the same instance. Unity's null check is also true for
        /// destroyed objects, so a destroyed highlight is recreated on the next read.
        /// </summary>
        public static UICursorHighlight uiCursorHighlight
        {
            get
            {
                if (_uiCursorHighlight == null)
                {
                    _uiCursorHighlight = Instantiate(Resources.Load("UI-CursorHighlight", typeof(UICursorHighlight))) as UICursorHighlight;
                    // Passing false to SetParent keeps the highlight's local position, rotation
                    // and scale values, which then apply at the scene root.
                    _uiCursorHighlight.transform.SetParent(null, false);
                }
                return _uiCursorHighlight;
            }

            set
            {
                _uiCursorHighlight = value;
            }
        }

        /// <summary>
        /// Scrolls a content panel so the selected item stays in view during keyboard or gamepad
        /// navigation. Each call moves the panel by only one frame's step, so it takes effect when
        /// called repeatedly. It returns early when nothing is selected or when the last active
        /// controller's name contains "Mouse".
        /// </summary>
        public void ScrollContentPanel(RectTransform contentPanel, float minHeight, float maxHeight)
        {
            if (selection == null) return;
            if (rewiredInput.controllers.GetLastActiveController().name.Contains("Mouse")) return;

            Vector2 tempVector = contentPanel.anchoredPosition;
            // A null camera gives the screen point for a screen-space overlay canvas; y is
            // measured up from the bottom of the screen.
            float tempPosFloat = RectTransformUtility.WorldToScreenPoint(null, selection.transform.position).y;
            float targetPos;


            // Screen.height is an int, so these bands use integer division. For example, with a
            // height of 1080 the bottom band is y at most 108 and the top band is y at least 720,
            // so the panel scrolls when the selection sits in the lowest tenth or the highest
            // third.
            if (tempPosFloat <= Screen.height / 10)
            {
                targetPos = tempVector.y + 100f;
                // Moves a fraction of the 100-unit offset per call: at 60 fps t is about 0.083, so
                // about 8.3 units, and the result is then clamped to maxHeight.
                tempVector.y = Mathf.Lerp(tempVector.y, targetPos, Time.deltaTime * 5f);

                if (tempVector.y >= maxHeight)
                {
                    tempVector.y = maxHeight;
                }

                contentPanel.anchoredPosition = tempVector;
            }
            else if (tempPosFloat >= Screen.height - (Screen.height / 3))
            {
                targetPos = tempVector.y - 100f;
                // Mirror case: shifts the panel down, clamped at minHeight.
                tempVector.y = Mathf.Lerp(tempVector.y, targetPos, Time.deltaTime * 5f);

                if (tempVector.y <= minHeight)
                {
                    tempVector.y = minHeight;
                }

                contentPanel.anchoredPosition = tempVector;
            }
        }
    }
}
