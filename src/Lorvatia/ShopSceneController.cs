/*
 * Runs the shop scene. On start it hides all screens, updates the header bar for this view and
 * shows the shop screen. While enabled, it listens to the header bar's back and construct buttons
 * and loads the main menu or the construction scene.
 */
using Assets.Scripts.Services;
using Lorvatia.Audio;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase;

namespace Lorvatia
{
    public class ShopSceneController : GameComponent<SoltadorLearningApps>, Assets.Scripts.Services.IGameView
    {
        public string ViewName { get { return "ShopSceneView"; } }

        private void Start()
        {
            GameManager.DeactivateAllScreens();

            IViewService viewService = ServiceLocator.Instance.Resolve<IViewService>();
            viewService.UpdateHeaderBarElements(this);

            Lorvatia.UserInterface.ShopScreen screen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<Lorvatia.UserInterface.ShopScreen>("ShopScreen");
            screen.Show(() =>
            {
                Debug.Log("Go to shop screen.");
            });
        }

        /// <summary>
        /// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static header events
        /// from calling a disabled or destroyed controller.
        /// </summary>
        private void OnEnable()
        {
            UserInterface.HeaderBarScreenController.OnGoBack += GoToBack;
            UserInterface.HeaderBarScreenController.OnShowConstruct += GoToConstruct;
        }

        private void OnDisable()
        {
            UserInterface.HeaderBarScreenController.OnGoBack -= GoToBack;
            UserInterface.HeaderBarScreenController.OnShowConstruct -= GoToConstruct;
        }

        protected void GoToBack()
        {
            // Requests made while a scene transition is running are ignored, so repeated presses
            // do not start a second load.
            if (!Game.Instance.sceneTransition.IsInTransition)
            {
                Game.Instance.sceneTransition.LoadScene("MainMenu");
            }
        }

        protected void GoToConstruct()
        {
            if (!Game.Instance.sceneTransition.IsInTransition)
            {
                // Voice audio is stopped before the construction scene loads; going back to the
                // main menu does not stop it.
                GameManager.audioController.StopPlayback(AudioCategory.Voice);
                Game.Instance.sceneTransition.LoadScene("ConstructionModule");
            }

        }
    }
}
