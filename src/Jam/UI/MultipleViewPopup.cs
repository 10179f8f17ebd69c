/*
 * Shows one of several content objects at a time inside a popup, and steps through them with
 * previous and next buttons. When the popup opens, the base class calls OnPopupOpened, which
 * rebinds the two buttons and, unless a saved view is kept, resets to the first view. Every view
 * change goes through ActivateView, which turns on only the chosen object, plays a sound, updates
 * which buttons are shown and raises OnViewChanged. The lastView field is shared by that repeat
 * check and by the saving done on close.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Jam.UI
{
    public class MultipleViewPopup : PopupBase
    {
        [Header("Multiple View Popup members")]
        [SerializeField] private Button previousView;
        [SerializeField] private Button nextView;
        [SerializeField] private GameObject advanceOptions;
        [SerializeField] private AudioClip changeViewClip;
        /// <summary>
        /// List order sets the view index; with an empty list every ActivateView call returns early
        /// and nothing changes.
        /// </summary>
        [SerializeField] private List<GameObject> viewContentList = new ();
        /// <summary>
        /// When true, the view reached before closing is kept for the next opening instead of going
        /// back to the first view.
        /// </summary>
        [SerializeField] private bool savedCurrentViewOnClose = false;

        [Header("Events")]
        public UnityEvent<int> OnViewChanged;

        /// <summary>
        /// Index of the view being shown, kept between 0 and the list's last index by the
        /// navigation methods.
        /// </summary>
        private int currentView = 0;
        /// <summary>
        /// Index of the view last activated, or -1 when none; ActivateView skips a request equal to
        /// it, and -1 on open means there is nothing to restore.
        /// </summary>
        private int lastView = -1;

        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
            if (!audioSource)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
        }

        protected override void OnPopupOpened()
        {
            if (previousView)
            {
                // RemoveAllListeners clears the listeners added in code on an earlier opening, so
                // one click steps only one view instead of once per past opening.
                previousView.onClick.RemoveAllListeners();
                previousView.onClick.AddListener(GoToPreviousView);
            }

            if (nextView)
            {
                nextView.onClick.RemoveAllListeners();
                nextView.onClick.AddListener(GoToNextView);
            }

            // A saved view is restored only when saving is on and a view was recorded; otherwise,
            // as on the first opening with lastView still -1, the popup starts at view 0.
            if (!savedCurrentViewOnClose || lastView < 0)
            {
                ResetToFirstView();
            }
        }

        protected override void OnPopupClosed()
        {
            if (savedCurrentViewOnClose)
            {
                lastView = currentView;
            }
        }

        private void ResetToFirstView()
        {
            currentView = 0;
            // Clearing lastView keeps ActivateView's repeat check from skipping view 0 when it was
            // the last one shown, so the objects, buttons and event are refreshed.
            lastView = -1;
            ActivateView(currentView);
        }

        private void GoToNextView()
        {
            // With three views the last index is 2, so a click at view 2 does nothing; with an
            // empty list it is -1 and nothing moves.
            int lastViewIndex = viewContentList.Count - 1;
            if (currentView < lastViewIndex)
            {
                currentView++;
                ActivateView(currentView);
            }
        }

        private void GoToPreviousView()
        {
            if (currentView > 0)
            {
                currentView--;
                ActivateView(currentView);
            }
        }

        private void ActivateView(int index)
        {
            if (index < 0 || index >= viewContentList.Count) return;
            // Asking for the view already shown does nothing, so the sound and event do not fire
            // twice.
            if (index == lastView) return;

            for (int i = 0; i < viewContentList.Count; i++)
            {
                viewContentList[i].SetActive(i == index);
            }
            lastView = index;

            PlayViewChangeSound();
            // Runs after the caller has changed currentView, so the buttons reflect the new
            // position.
            UpdateButtonsUI();

            OnViewChanged?.Invoke(index);
        }

        private void PlayViewChangeSound()
        {
            if (changeViewClip && audioSource)
            {
                audioSource.PlayOneShot(changeViewClip);
            }
        }

        private void UpdateButtonsUI()
        {
            // Example with three views: at 0 only next shows, at 1 both arrows show, and at 2
            // previous and the advance options show; with one view only the advance options show.
            int lastViewIndex = viewContentList.Count - 1;
            if (previousView)
            {
                previousView.gameObject.SetActive(currentView > 0);
            }
            if (nextView)
            {
                nextView.gameObject.SetActive(currentView < lastViewIndex);
            }
            if (advanceOptions)
            {
                advanceOptions.SetActive(currentView == lastViewIndex);
            }
        }
    }
}
