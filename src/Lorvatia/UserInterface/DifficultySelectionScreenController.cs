/*
 * Button handlers for choosing a difficulty. Each of the three wrappers calls SelectDifficulty,
 * which stops voice audio, hides the screen found by name, passes the choice to the module
 * service, and then raises the static OnSelectDifficulty event.
 */
using Lorvatia.Audio;
using Lorvatia.Configuration;
using UnityEngine;
using Assets.Scripts.App2English.Services;
using Assets.Scripts.Services;

namespace Lorvatia.UserInterface
{
    public class DifficultySelectionScreenController : MonoBehaviour
    {
        public delegate void SelectDifficultyEvent(Difficulty difficulty);
        public static event SelectDifficultyEvent OnSelectDifficulty;

        protected void HideScreen()
        {
            GetMyScreen().Hide();
        }

        protected DifficultySelectionScreen GetMyScreen()
        {
            return UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<DifficultySelectionScreen>("ScreenDifficultySelection");
        }

        public void SelectDifficulty(Difficulty difficulty)
        {
            GameManager.audioController.StopPlayback(AudioCategory.Voice);
            HideScreen();
            var moduleService = ServiceLocator.Instance.Resolve<IModuleService>();
            // A missing module service is tolerated; the event below is still raised.
            if (moduleService != null)
            {
                moduleService.ChangeDifficulty(difficulty);
            }

            // Raised after the service call, so listeners run after ChangeDifficulty has returned.
            if (OnSelectDifficulty != null)
                OnSelectDifficulty(difficulty);
        }

        public void SelectEasyDifficulty()
        {
            SelectDifficulty(Difficulty.Easy);
        }

        public void SelectMediumDifficulty()
        {
            SelectDifficulty(Difficulty.Medium);
        }

        public void SelectHardDifficulty()
        {
            SelectDifficulty(Difficulty.Hard);
        }
    }
}
