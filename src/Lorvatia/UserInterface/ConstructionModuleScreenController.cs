/*
 * Measures time spent in the construction module and turns header-bar buttons into scene loads.
 * OnEnable subscribes to three static HeaderBarScreenController events, sets the mode to Construct
 * and sends area enter and start tracking. Update adds frame time while the module is in Construct
 * mode and the application has focus. Leaving through GoToShop or OnDisable sends an area exit
 * with the collected seconds; the mode then becomes INVALID so the exit is sent only once.
 * ClearConstruction forwards to the static OnClearConstruction event.
 */
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.XUI;
using Lorvatia.Configuration;
using Lorvatia.Tracking;
using Lorvatia.Audio;

namespace Lorvatia.UserInterface
{
    public class ConstructionModuleScreenController : GameComponent<SoltadorLearningApps>
    {
        public delegate void DisplayModeEvent(Configuration.ConstructionModuleDisplayMode displayMode);
        public static event DisplayModeEvent OnDisplayModeChanged;
        public delegate void ClearConstructionEvent();
        public static event ClearConstructionEvent OnClearConstruction;

        /// <summary>
        /// Construct while time is being counted; INVALID once an exit has been sent, which blocks
        /// a second exit in OnDisable.
        /// </summary>
        ConstructionModuleDisplayMode _currentMode;
        /// <summary>
        /// Seconds counted in Construct mode since the last enter or exit; reset to zero whenever
        /// an exit is sent or the construct scene is reloaded.
        /// </summary>
        float _playedSeconds;

        void OnEnable ()
        {
            HeaderBarScreenController.OnShowShop += GoToShop;
            HeaderBarScreenController.OnGoBack += GoToBack;
            HeaderBarScreenController.OnShowConstruct += GoToConstruct;

            _currentMode = ConstructionModuleDisplayMode.Construct;
            GameManager.TrackingController.TrackAreaEnter(TrackingEventPart.ConstructionModule, TrackingEventPart.INVALID, TrackingEventPart.INVALID);
            GameManager.TrackingController.TrackAreaStart(TrackingEventPart.ConstructionModule);
        }

        void OnDisable ()
        {
            // Skipped when GoToShop has already sent the exit and cleared the mode.
            if (_currentMode == ConstructionModuleDisplayMode.Construct)
            {
                GameManager.TrackingController.TrackAreaExit(TrackingEventPart.ConstructionModule, TrackingEventPart.INVALID, _playedSeconds);
                _playedSeconds = 0f;
            }
            _currentMode = ConstructionModuleDisplayMode.INVALID;

            HeaderBarScreenController.OnShowShop -= GoToShop;
            HeaderBarScreenController.OnGoBack -= GoToBack;
            HeaderBarScreenController.OnShowConstruct -= GoToConstruct;
        }

        void Update()
        {
            // Stops adding just below float.MaxValue so the sum can't overflow, and pauses
            // counting while the application lacks focus.
            if (isActiveAndEnabled && _currentMode == ConstructionModuleDisplayMode.Construct && GameManager.ApplicationHasFocus() && _playedSeconds < (float.MaxValue - Time.deltaTime))
            {
                _playedSeconds += Time.deltaTime;
            }
        }

        protected void HideScreen()
        {
            GetMyScreen().Hide();
        }

        protected UserInterface.ConstructionModuleScreen GetMyScreen()
        {
            return ScreenManager.Instance.GetScreen<ConstructionModuleScreen>("ScreenConstructionModule");
        }

		/// <summary>
		/// Ignored during a running scene transition. It sends no tracking itself; an exit is sent
		/// only if OnDisable later runs while the mode is still Construct.
		/// </summary>
		protected void GoToBack()
		{
			if (Game.Instance.sceneTransition.IsInTransition)
				return;
			
			Game.Instance.sceneTransition.LoadScene( "MainMenu");
		}
	
		/// <summary>
		/// Reloads the construction scene and starts a fresh tracking period. The mode is not
		/// changed here; OnEnable sets it when the component is enabled.
		/// </summary>
		protected void GoToConstruct()
		{
			if (Game.Instance.sceneTransition.IsInTransition)
				return;
			
			GameManager.audioController.StopPlayback(AudioCategory.Voice);
			Game.Instance.sceneTransition.LoadScene("ConstructionModule");
            
            _playedSeconds = 0f;
            GameManager.TrackingController.TrackAreaEnter(TrackingEventPart.ConstructionModule, TrackingEventPart.INVALID, TrackingEventPart.INVALID);
            GameManager.TrackingController.TrackAreaStart(TrackingEventPart.ConstructionModule);
        }
	
		protected void GoToShop()
        {
            if (Game.Instance.sceneTransition.IsInTransition)
                return;

			GameManager.audioController.StopPlayback(AudioCategory.Voice);
            Game.Instance.sceneTransition.LoadScene("ShopScene");
            
            // Sends the exit before leaving and sets the mode to INVALID, so OnDisable won't
            // report the same time again.
            if (_currentMode == ConstructionModuleDisplayMode.Construct)
            {
                GameManager.TrackingController.TrackAreaExit(TrackingEventPart.ConstructionModule, TrackingEventPart.INVALID, _playedSeconds);
                _playedSeconds = 0f;
                _currentMode = ConstructionModuleDisplayMode.INVALID;
            }
        }

        public void ClearConstruction()
        {
            if (OnClearConstruction != null)
                OnClearConstruction();
        }
    }
}
