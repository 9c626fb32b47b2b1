/*
 * Button handlers for the full-version overlay: each store button hands a store page address to
 * the operating system and then hides the overlay, which is found by name.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
	public class FullVersionOverlayController : MonoBehaviour
    {
        public void HideScreen()
        {
            GetMyScreen().Hide();
        }

        protected FullVersionOverlay GetMyScreen()
        {
            return ScreenManager.Instance.GetScreen<FullVersionOverlay>("FullVersionOverlay");
        }

        public void GoToFullVersionPlayStore()
        {
            // The overlay is hidden right after the URL is handed off, whether or not a store app
            // opens.
            Application.OpenURL("market://details?q=pname:com.example.learningapp/");
            HideScreen();
        }

        public void GoToFullVersionAmazonAppShop()
        {
            Application.OpenURL("https://www.amazon.de/dp/EXAMPLE0000");
            HideScreen();
        }
    }
}
