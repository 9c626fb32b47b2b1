/*
 * Entering the main menu scene resets what modules left behind and shows the menu. Difficulty goes
 * back to NotSet. Each module's played time is sent to tracking as an area exit before the module
 * states are cleared. A pending intro voice clip plays once. All screens are deactivated, then the
 * main menu screen is shown and hides the splash screen in its completion callback.
 */
using Assets.Scripts.App2English.Services;
using Assets.Scripts.Services;
using Lorvatia.Configuration;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia
{
    public class MainMenuSceneController : MonoBehaviour
    {
        private void Start()
        {
            var moduleService = ServiceLocator.Instance.Resolve<IModuleService>();
            moduleService?.ChangeDifficulty(Difficulty.NotSet);


            // Tracking has to run before the Clear below, which discards the played seconds.
            foreach (var module in GameManager.moduleStates)
            {
                GameManager.TrackingController.TrackAreaExit(module.Key, playedSeconds: module.Value.PlayedSeconds);
            }

            GameManager.moduleStates.Clear();
            GameManager.PauseCountingForLockDown = false;

            if (GameManager.introAudioFile != Audio.AudioFile.INVALID)
            {
                GameManager.audioController.Play(GameManager.introAudioFile, Audio.AudioCategory.Voice, null);
                // Resetting to INVALID makes the intro play only once.
                GameManager.introAudioFile = Audio.AudioFile.INVALID;
            }


            GameManager.DeactivateAllScreens();

            var mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");

            mainMenuScreen.Show(() => {
                Debug.Log("Go to main menu");

                SplashScreen splashScreen = ScreenManager.Instance.GetScreen<SplashScreen>("SplashScreen");
                splashScreen.Hide();
            });
        }
    }
}
