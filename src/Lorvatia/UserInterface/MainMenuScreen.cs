/*
 * Main menu screen that switches between a city state and a landscape state by driving three
 * animators: the UI, the scene background and the header bar. Setting State plays the animated
 * fade, while ResetToCity, ResetToLandscape and the end of Show jump straight to the target pose.
 * Show must run before any switch, because it fetches the header bar screen that the switches use.
 * A coroutine started there waits for the controller's background animator before applying the
 * stored state.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Assets.Scripts.Services;
using System.Collections;

namespace Lorvatia.UserInterface
{
    public class MainMenuScreen : BaseScreen, IGameView
    {
        private MainMenuScreenController controller;
        private MainMenuAnimationController backgroundAnimationController;
        private HeaderBarScreen headerBar;
        private MainMenuState state;
        public string ViewName { get { return "MainMenuView";} }

        public MainMenuState State
        {
            get
            {
                return state;
            }
            set
            {
                // Assigning the current state again does nothing, so the fade only starts on an
                // actual change.
                if (value != state)
                {
                    state = value;
                    SwitchToState(state);
                }
            }
        }

        public override void Show(System.Action onDone = null)
        {
            base.Show(onDone);
            headerBar = ScreenManager.Instance.GetScreen<HeaderBarScreen>("HeaderBarScreen");

            var viewService = ServiceLocator.Instance.Resolve<IViewService>();
            viewService.UpdateHeaderBarElements(this);
			
            StartCoroutine(OnShowFinished());
        }
		
		private IEnumerator OnShowFinished()
        {
            // Waits frame by frame until the controller has found the background animator, which
            // it only looks for in the MainMenu scene.
            yield return new WaitUntil(() => GetController().backgroundAnimator != null);
            backgroundAnimationController = FindObjectOfType<MainMenuAnimationController>();
			
            SwitchToStateImmediately(state);
        }

        public override void Hide(System.Action onDone = null)
        {
            base.Hide(onDone);
        }

        public MainMenuScreenController GetController()
        {
            if (controller == null)
            {
                controller = gameObject.GetComponentInChildren<MainMenuScreenController>();
            }

            return controller;
        }

        public void ResetToCity()
        {
            // Writes the field directly instead of going through the State property, so no fade
            // starts and the immediate switch below sets the pose.
            state = MainMenuState.City;
            SwitchToStateImmediately(MainMenuState.City);
        }

        public void ResetToLandscape()
        {
            state = MainMenuState.Landscape;
            SwitchToStateImmediately(MainMenuState.Landscape);
        }

        private void SwitchToState(MainMenuState nextState)
        {
            var toLandscape = nextState == MainMenuState.Landscape;
            // "FadeIn" true means landscape; for example, switching to City sets it false on all
            // three animators.
            GetController().animator.SetBool("FadeIn",toLandscape); 
            GetController().backgroundAnimator.SetBool("FadeIn",toLandscape); 
            headerBar.GetController().animator.SetBool("FadeIn",toLandscape);
        }

        private void SwitchToStateImmediately(MainMenuState nextState)
        {
            var toLandscape = nextState == MainMenuState.Landscape;
            var controller = GetController();

            if (controller == null)
            {
                return;
            }
            
            // Returns with no change while the UI animator isn't initialized; the caller has
            // already set the state field by then.
            if(!controller.animator.isInitialized)
            {
                return;
            }

            controller.animator.SetBool("FadeIn",toLandscape);
            if (controller.HasBackgroundAnimator())
                controller.backgroundAnimator.SetBool("FadeIn",toLandscape); 
            headerBar.GetController().animator.SetBool("FadeIn",toLandscape); 

            // The bool is set first so it matches the clip that is then played directly. For
            // example, landscape plays "MainMenuLandscapeUI", "MainMenuLandscape" and
            // "HeaderBarFadedIn" instead of fading.
            if (toLandscape)
            {
                controller.animator.Play("MainMenuLandscapeUI");
                if (controller.HasBackgroundAnimator())
                    controller.backgroundAnimator.Play("MainMenuLandscape");
                headerBar.GetController().animator.Play("HeaderBarFadedIn");
            }
            else
            {
                controller.animator.Play("MainMenuCityUI");
                if (controller.HasBackgroundAnimator())
                    controller.backgroundAnimator.Play("MainMenuCity");
                headerBar.GetController().animator.Play("HeaderBarFadedOut");
            }
        }
    }
}
