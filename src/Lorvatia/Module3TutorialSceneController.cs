/*
 * Controls the module 3 tutorial scene. On Start it clears screens, updates the header bar, shows
 * the tutorial screen and pauses lock-down counting. The header back action, subscribed only while
 * the controller is enabled, resumes counting and loads the module 3 scene unless a transition is
 * running.
 */
using Assets.Scripts.Services;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Lorvatia {
	public class Module3TutorialSceneController : MonoBehaviour, IGameView {
		// -------------------------------------------------------------------
		// -    IGameView
		// -------------------------------------------------------------------
		public string ViewName {
			get { return "Module3TutorialSceneView"; }
		}

		// -------------------------------------------------------------------
		// -    Methods
		// -------------------------------------------------------------------
		private void Start() {
			GameManager.DeactivateAllScreens();
			IViewService viewService = ServiceLocator.Instance.Resolve<IViewService>();
			viewService.UpdateHeaderBarElements(this);

			Module3TutorialScreen tutorialScreen = ScreenManager.Instance.GetScreen<Module3TutorialScreen>("Module3TutorialScreen");
			tutorialScreen.Show(() => {
				Debug.Log("Go to module 3 tutorial.");
			});
			GameManager.PauseCountingForLockDown = true;
		}

		private void OnEnable() {
			HeaderBarScreenController.OnGoBack += GoToBack;
		}

		private void OnDisable() {
			HeaderBarScreenController.OnGoBack -= GoToBack;
		}

		protected void GoToBack() {
			// Counting resumes before the transition check, so it is cleared even when the scene
			// load is skipped.
			GameManager.PauseCountingForLockDown = false;
			if (!Game.Instance.sceneTransition.IsInTransition) {
				Game.Instance.sceneTransition.LoadScene("SceneApp1Module3");
			}
		}
	}
}
