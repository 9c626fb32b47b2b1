/*
 * Runs the legal information screen. While it is enabled, it keeps the main menu in its landscape
 * state and listens for the header bar's back event. On disable, it returns the menu to the city
 * state. Once per enable it moves the text's scrollbar to value 1, and going back shows the main
 * menu before hiding this screen.
 */
using Lorvatia.Audio;
using UnityEngine;
using UnityEngine.UI;
using Assets.UnityLib.EventAggregator;
using Assets.Scripts.Services;
using Assets.Scripts.EventMessages;
using UnityEngine.EventSystems;

namespace Lorvatia.UserInterface
{
    /// <summary>
    /// Controls the legal information screen
    /// </summary>
    public class LegalInformationScreenController : MonoBehaviour
    {
        [SerializeField]
        protected ScrollRect scrollRect;
        /// <summary>
        /// Makes the scrollbar jump in Update happen a single time per enable; OnEnable resets it.
        /// </summary>
        protected bool wentToTop;

        private void OnEnable()
        {
            var menuScreen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            menuScreen.ResetToLandscape();
            wentToTop = false;

            // Paired with the removal in OnDisable, so the handler is attached only while this
            // screen is active and never twice.
            HeaderBarScreenController.OnGoBack += GoToBack;
        }
        private void Update()
        {
            if (!wentToTop && isActiveAndEnabled && scrollRect != null && scrollRect.verticalScrollbar.enabled)
            {
                wentToTop = true;
                // The canvas layout is refreshed before and after setting the value, so the
                // scrollbar works on the current content and the jump to value 1 shows at once.
                Canvas.ForceUpdateCanvases();
                scrollRect.verticalScrollbar.value = 1.0f;
                Canvas.ForceUpdateCanvases();
            }
        }

        private void OnDisable()
        {
            var menuScreen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            menuScreen.ResetToCity();

            HeaderBarScreenController.OnGoBack -= GoToBack;
        }

        private void HideScreen()
        {
            GetMyScreen().Hide();
        }

        private LegalInformationScreen GetMyScreen()
        {
            return UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<LegalInformationScreen>("LegalInformationScreen");
        }

        /// <summary>
        /// Switch to the opening screen
        /// </summary>
        public void GoToBack()
        {
            GameManager.DeactivateAllScreens();
            
            var mainMenuScreen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            // The callback hides this screen only after the main menu has finished showing.
            mainMenuScreen.Show(() =>
            {
                Debug.Log("Go back to main menu.");
                HideScreen();
            });
        }
    }
}
