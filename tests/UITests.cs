using System.Collections.Generic;
using Jam.Host;
using Jam.UI;
using UnityEngine;
using Xunit;

namespace Jam.Tests
{
    public class UITests
    {
        private static int ShownView(MultipleViewPopup popup) =>
            Play.Get<List<GameObject>>(popup, "viewContentList").FindIndex(view => view.activeSelf);

        [Fact]
        public void PopupOpensPagesThroughViewsAndClosesOnBackgroundClick()
        {
            GameSetup game = Play.Menu();
            MultipleViewPopup popup = game.Popup;
            Transform foreground = Play.Get<Transform>(popup, "foreground");
            CanvasGroup canvas = Play.Get<CanvasGroup>(popup, "canvasGroup");
            List<string> calls = new List<string>();
            popup.OnPopupOpening.AddListener(() => calls.Add("opening"));
            popup.OnPopupClosing.AddListener(() => calls.Add("closing"));
            popup.OnViewChanged.AddListener(view => calls.Add($"view {view}"));
            Assert.Equal(0f, canvas.alpha);

            popup.OpenPopup();
            Engine.Run(0.2f);
            Assert.Equal(1f, foreground.localScale.x);
            Assert.Equal(1f, canvas.alpha);
            Assert.False(game.Buttons["Previous"].gameObject.activeSelf);

            game.Buttons["Next"].onClick.Invoke();
            Assert.True(game.Buttons["Previous"].gameObject.activeSelf);
            game.Buttons["Next"].onClick.Invoke();
            Assert.False(game.Buttons["Next"].gameObject.activeSelf);
            Assert.True(Play.Get<GameObject>(popup, "advanceOptions").activeSelf);
            game.Buttons["Previous"].onClick.Invoke();
            Assert.Equal(1, ShownView(popup));

            game.Buttons["Background"].onClick.Invoke();
            Engine.Run(0.2f);
            Assert.False(popup.IsOpen());
            Assert.Equal(0.01f, foreground.localScale.x);
            Assert.Equal(0f, canvas.alpha);
            Assert.Equal(new[] { "opening", "view 0", "view 1", "view 2", "view 1", "closing" }, calls);
        }

        [Fact]
        public void PopupIgnoresOpenAndCloseDuringTheAnimation()
        {
            GameSetup game = Play.Menu();
            game.Popup.OpenPopup();
            game.Popup.ClosePopup();
            Engine.Run(0.2f);
            Assert.True(game.Popup.IsOpen());

            game.Popup.ClosePopup();
            game.Popup.OpenPopup();
            Engine.Run(0.2f);
            Assert.False(game.Popup.IsOpen());

            game.Popup.OpenPopup();
            game.Popup.gameObject.SetActive(false);
            Engine.Step();
            game.Popup.gameObject.SetActive(true);
            game.Popup.OpenPopup();
            Engine.Run(0.2f);
            Assert.Equal(1f, Play.Get<CanvasGroup>(game.Popup, "canvasGroup").alpha);
        }

        [Fact]
        public void PopupRestoresTheSavedViewOnlyWhenAsked()
        {
            GameSetup game = Play.Menu();
            MultipleViewPopup popup = game.Popup;
            foreach (bool saved in new[] { false, true })
            {
                popup.Set("savedCurrentViewOnClose", saved);
                popup.OpenPopup();
                Engine.Run(0.2f);
                game.Buttons["Next"].onClick.Invoke();
                game.Buttons["Close"].onClick.Invoke();
                Engine.Run(0.2f);
                popup.OpenPopup();
                Engine.Run(0.2f);
                Assert.Equal(saved ? 1 : 0, ShownView(popup));
                popup.ClosePopup();
                Engine.Run(0.2f);
            }
        }
    }
}
