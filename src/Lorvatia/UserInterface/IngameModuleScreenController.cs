/*
 * Returns to the main menu when either the result screen closes or the header bar's back button is
 * pressed. The component subscribes to both static events only while it is enabled.
 */
using UnityEngine;
using Lorvatia.Configuration;
using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
    public class IngameModuleScreenController : GameComponent<SoltadorLearningApps>
    {
        void OnEnable()
        {
            ResultScreenController.OnResultScreenClose += GoToBack;
            HeaderBarScreenController.OnGoBack += GoToBack;
        }

        void OnDisable()
        {
            ResultScreenController.OnResultScreenClose -= GoToBack;
            HeaderBarScreenController.OnGoBack -= GoToBack;
        }

        private void HideScreen()
        {
            GetMyScreen().Hide();
        }

        private IngameModuleScreen GetMyScreen()
        {
            return ScreenManager.Instance.GetScreen<IngameModuleScreen>("ScreenIngameModule");
        }

        /// <summary>
        /// Both events lead here, so the transition check stops a second call from loading the
        /// scene again or aborting twice. The lock-down pause flag is cleared before the load, and
        /// the module is aborted after it.
        /// </summary>
        public void GoToBack()
        {
            if (Game.Instance.sceneTransition.IsInTransition)
                return;

            GameManager.PauseCountingForLockDown = false;
            Game.Instance.sceneTransition.LoadScene("MainMenu");
            GameManager.AbortModule();
        }
    }
}
