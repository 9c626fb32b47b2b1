/*
 * Looks up the "SplashScreen" screen through ScreenManager and hides it through a private helper.
 */
namespace Lorvatia.UserInterface
{
    using UnityEngine;
    using UnityGameBase.Core.XUI;

    public class SplashScreenController : MonoBehaviour
    {
        private void HideScreen()
        {
            GetMyScreen().Hide();
        }

        private SplashScreen GetMyScreen()
        {
            return ScreenManager.Instance.GetScreen<SplashScreen>("SplashScreen");
        }
    }
}
