/*
 * Base behaviour for a popup that shows its canvas group at once and scales its foreground up on
 * opening and down on closing. OpenPopup and ClosePopup set the isOpen and isAnimating flags,
 * raise the public events and call the virtual hooks for subclasses. Each then starts a coroutine
 * that runs Animate, clears isAnimating and calls the caller's callback. While either animation
 * runs, both calls are ignored. The canvas group becomes visible before the open animation and is
 * hidden only after the close animation, and the background and close buttons are wired on enable
 * and unwired on disable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Jam.UI
{
    public class PopupBase : MonoBehaviour
    {
        [Header("Base members")]
        [SerializeField] private CanvasGroup canvasGroup;
        /// <summary>
        /// Must be assigned for the animations, which set its scale each frame.
        /// </summary>
        [SerializeField] private Transform foreground;
        [SerializeField] private Button background;
        [SerializeField] private Button closeButton;
        [SerializeField] private AudioClip shrinkClip;

        [Header("Settings")]
        [SerializeField] private bool closeOnBackgroundClick = true;

        [Header("Animation")]
        [Range(0f, 1f)][SerializeField] private float animationDuration = 0.1f;
        /// <summary>
        /// Maps animation progress t in 0..1 to a blend between the start and end scale; the
        /// default curve starts at 0.1, so the motion does not begin exactly at the start value.
        /// </summary>
        [SerializeField] private AnimationCurve animationCurve = AnimationCurve.EaseInOut(0f, 0.1f, 1f, 1f);

        [Header("Events")]
        public UnityEvent OnPopupOpening;
        public UnityEvent OnPopupClosing;

        private bool isAnimating = false;
        private bool isOpen = false;
        protected AudioSource audioSource;

        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
            if (!audioSource)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
        }

        private void OnEnable()
        {
            // Starts closed, hidden and non-blocking whenever enabled, so the popup only appears
            // through OpenPopup, also after it was disabled while open or mid-animation.
            isAnimating = false;
            isOpen = false;
            MakeVisible(false);

            if (background)
            {
                // Paired with the RemoveListener calls in OnDisable, so repeated enable cycles do
                // not stack listeners.
                background.onClick.AddListener(OnBackgroundClick);
            }
            if (closeButton)
            {
                closeButton.onClick.AddListener(OnClickClosePopup);
            }
        }

        private void OnDisable()
        {
            if (background)
            {
                background.onClick.RemoveListener(OnBackgroundClick);
            }
            if (closeButton)
            {
                closeButton.onClick.RemoveListener(OnClickClosePopup);
            }
        }

        public void OpenPopup(System.Action onOpenComplete = null)
        {
            // Ignored while any animation runs or when the popup is already open, so a click
            // during the close animation does not start an opening.
            if (isAnimating || isOpen) return;

            isAnimating = true;
            // isOpen turns true at the start, so IsOpen already reports true during the opening
            // animation.
            isOpen = true;

            OnPopupOpening?.Invoke();
            // The hook runs before the popup becomes visible, which lets a subclass set its
            // content first.
            OnPopupOpened();
            MakeVisible(true);
            StartCoroutine(OpenAnimation(onOpenComplete));
        }

        public void ClosePopup(System.Action onCloseComplete = null)
        {
            if (isAnimating || !isOpen) return;

            isAnimating = true;
            // isOpen turns false at once while the popup stays visible and animating; the popup is
            // hidden only when CloseAnimation ends.
            isOpen = false;

            OnPopupClosing?.Invoke();
            OnPopupClosed();

            if (shrinkClip && audioSource)
            {
                audioSource.PlayOneShot(shrinkClip);
            }
            StartCoroutine(CloseAnimation(onCloseComplete));
        }

        private void MakeVisible(bool visible)
        {
            canvasGroup.alpha = visible ? 1 : 0;
            canvasGroup.blocksRaycasts = visible;
            canvasGroup.interactable = visible;
        }

        public bool IsOpen() => isOpen;

        protected virtual void OnPopupOpened() { }
        protected virtual void OnPopupClosed() { }

        #region Button Events

        public void OnBackgroundClick()
        {
            if (closeOnBackgroundClick)
            {
                ClosePopup();
            }
        }

        public void OnClickClosePopup()
        {
            ClosePopup();
        }

        public void OnClickOpenPopup()
        {
            OpenPopup();
        }

        #endregion

        #region Animations

        protected IEnumerator Animate(bool enlarge)
        {
            // Scale runs between 0.01 and 1 rather than from 0, so the foreground does not
            // collapse to zero size.
            float start = enlarge ? 0.01f : 1f;
            float end = enlarge ? 1f : 0.01f;
            float elapsed = 0f;

            while (elapsed < animationDuration)
            {
                // Example with the default curve and a 0.1 s duration: on the first frame t is 0,
                // the curve gives 0.1, and an opening scale is Lerp(0.01, 1, 0.1) = 0.109; at 0.05
                // s elapsed, t is 0.5.
                float t = elapsed / animationDuration;
                float curveValue = animationCurve.Evaluate(t);
                float scale = Mathf.Lerp(start, end, curveValue);
                foreground.localScale = new Vector3(scale, scale, 1f);
                elapsed += Time.deltaTime;
                yield return null;
            }
            // Sets the exact end scale, because the loop stops on the frame where elapsed passes
            // the duration and never reaches t = 1; with a duration of 0 the loop is skipped and
            // this is the only step.
            foreground.localScale = new Vector3(end, end, 1f);
        }

        protected IEnumerator OpenAnimation(System.Action onComplete)
        {
            // Waits for Animate to finish before clearing isAnimating, so the flag stays set for
            // the whole animation and blocks new open or close calls.
            yield return StartCoroutine(Animate(true));
            isAnimating = false;
            onComplete?.Invoke();
        }

        protected IEnumerator CloseAnimation(System.Action onComplete)
        {
            yield return StartCoroutine(Animate(false));
            // Hiding after the shrink keeps the animation visible while it runs, and it also stops
            // the canvas group from blocking clicks.
            MakeVisible(false);
            isAnimating = false;
            onComplete?.Invoke();
        }

        #endregion
    }
}
