/*
 * Drives the main menu's behavior on top of MainMenuScreen's city and landscape states. In the
 * city state, clicks on the start collider or the character move the menu into landscape module
 * selection. In landscape, header bar events and LoadSceneMessage load the chosen module, shop or
 * construction scene. A parental-control overlay, opened on request or when the game manager
 * reports lock-down, blocks these and is left only after ParentalControlPasswordController accepts
 * an answer. The module, shop, construction and message-driven loads are skipped while a scene
 * transition is running.
 */
using Assets.UnityLib.EventAggregator;
using Assets.Scripts.App2English.Audio;
using UnityEngine;
using System.Collections;
using Assets.Scripts.EventMessages;
using Lorvatia.Audio;
using Lorvatia.Tracking;
using UnityGameBase;
using UnityGameBase.Core.XUI;
using Assets.Scripts.Services;
using Scripts.App2English.Game;
using UnityEngine.SceneManagement;
using Image = UnityEngine.UI.Image;

namespace Lorvatia.UserInterface
{
    /// <summary>
    /// Controls the main menu with module selection
    /// </summary>
    public class MainMenuScreenController : GameComponent<SoltadorLearningApps>, ISubscriber<LoadSceneMessage>
    {
        [SerializeField]
        private ParentalControlPasswordController parentalControlPasswordController;
        [SerializeField]
        private GameObject parentalControlPasswordOverlay;
        [SerializeField]
        private GameObject parentalControlButton;
        public Animator animator;
        public Animator backgroundAnimator;

        /// <summary>
        /// True while the password overlay is up. It blocks city clicks and entering module
        /// selection, and it makes the next GoToParentalControlArea call check the password instead
        /// of opening the overlay.
        /// </summary>
        private bool showParentalControlPasswordOverlay;
        /// <summary>
        /// Whether the first-visit overview audio is still due; reloaded from the save game on each
        /// enable.
        /// </summary>
        private bool openedFirstTime = true;
        /// <summary>
        /// Set by the game manager's lock-down event and cleared only after a correct password.
        /// While it is set, the overlay can't be dismissed and the password dialog hides its back
        /// button.
        /// </summary>
        private bool appIsInLockDown;

        public bool AppIsInLockDown
        {
            get { return appIsInLockDown; }
        }

        private void Awake()
        {
            if (parentalControlPasswordOverlay)
            {
                parentalControlPasswordOverlay.SetActive(false);
            }

            // Registers for LoadSceneMessage so that published scene requests reach HandleMessage.
            EventAggregator.Instance.Subscribe(this);

            // These static events outlive this object, so OnDestroy removes the handlers again.
            GameManager.OnAppLockDown += OnAppLockDown;
            MainMenuButton.OnButtonClicked += OnButtonClicked;
        }

        private void OnDestroy()
        {

            GameManager.OnAppLockDown -= OnAppLockDown;
            MainMenuButton.OnButtonClicked -= OnButtonClicked;
        }

        private void OnEnable()
        {
            // Enabling the menu outside the MainMenu scene loads that scene first.
            if (SceneManager.GetActiveScene().name != "MainMenu")
                Game.Instance.sceneTransition.LoadScene("MainMenu");

            // The background animator is a scene object and may not exist yet, so it is searched
            // for every frame until found.
            StartCoroutine(TryToGetBackgroundAnimator());

            // Added on enable and removed on disable, so a disabled menu ignores header bar
            // buttons.
            HeaderBarScreenController.OnGoBack += GoToBack;
            HeaderBarScreenController.OnShowConstruct += GoToConstructionModule;
            HeaderBarScreenController.OnShowShop += GoToShop;
            HeaderBarScreenController.OnShowTutorial += ShowTutorial;

            var saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
            // Example: if the save game records that the overview audio was played,
            // openedFirstTime becomes false and PlayAudio uses the return clip.
            openedFirstTime = !saveGameService.Get<App2SaveGame>().ModuleOverviewAudioPlayed;
        }

        private void OnDisable()
        {
            HeaderBarScreenController.OnGoBack -= GoToBack;
            HeaderBarScreenController.OnShowConstruct -= GoToConstructionModule;
            HeaderBarScreenController.OnShowShop -= GoToShop;
            HeaderBarScreenController.OnShowTutorial -= ShowTutorial;
        }

        private void HideScreen()
        {
            GetMyScreen().Hide();
        }

        private MainMenuScreen GetMyScreen()
        {
            return ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
        }

        public void GoToBack()
        {
            // Back only leaves landscape for city, and setting State starts the animated fade; in
            // the city state it does nothing.
            if (GetMyScreen().State != MainMenuState.Landscape)
                return;
            
            GetMyScreen().State = MainMenuState.City;
        }

        public void ShowFullVersionOverlay()
        {
            var overlayScreen = ScreenManager.Instance.GetScreen<FullVersionOverlay>("FullVersionOverlay");
            overlayScreen.Show();
        }

        /// <summary>
        /// Switch to module 2
        /// </summary>
       
        public void GoToModule2()
        {
            GoToModule(1, Audio.AudioFile.ModuleInfo_2);
        }

        /// <summary>
        /// Switch to the specified module and play its audio.
        /// </summary>
        /// <param name="index">The module index.</param>
        /// <param name="audioFile">the module audio file</param>
        protected void GoToModule(int index, Audio.AudioFile audioFile)
        {
            // Ignored unless the menu is in landscape and no scene transition is running.
            if(GetMyScreen().State != MainMenuState.Landscape)
                return;

            if (Game.Instance.sceneTransition.IsInTransition)
            {
                return;
            }

            // Plays the module's voice clip and announces the index via GotoModuleMessage. It then
            // looks up the module's configured scene name and loads that scene.
            GameManager.audioController.Play(audioFile, Audio.AudioCategory.Voice);
            EventAggregator.Instance.Publish(new GotoModuleMessage(index));

            var configurationService = ServiceLocator.Instance.Resolve<IMenuConfigurationService>();
            var currentModule = configurationService.GetModuleByIndex(index);

            Game.Instance.sceneTransition.LoadScene(currentModule.SceneName);

        }

        protected void GoToConstructionModule()
        {
            if(GetMyScreen().State != MainMenuState.Landscape)
                return;

            if (Game.Instance.sceneTransition.IsInTransition)
            {
                return;
            }

            // Stops any voice playback before the scene load starts.
            GameManager.audioController.StopPlayback(AudioCategory.Voice);

            Game.Instance.sceneTransition.LoadScene("ConstructionModule");
        }

        protected void GoToShop()
        {
            if (GetMyScreen().State != MainMenuState.Landscape)
                return;

            if (Game.Instance.sceneTransition.IsInTransition)
            {
                return;
            }

            GameManager.audioController.StopPlayback(AudioCategory.Voice);

            Game.Instance.sceneTransition.LoadScene("ShopScene");
        }

        /// <summary>
        /// Handles scene requests from the event aggregator under the same landscape and transition
        /// guards as the direct navigation methods.
        /// </summary>
        public void HandleMessage(LoadSceneMessage message)
        {
            if (GetMyScreen().State != MainMenuState.Landscape)
                return;

            if (Game.Instance.sceneTransition.IsInTransition)
            {
                return;
            }
            GameManager.audioController.StopPlayback(AudioCategory.Voice);
            Game.Instance.sceneTransition.LoadScene(message.SceneName);
        }

        public bool IsActive
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        public void GoToModuleSelection()
        {
            if (showParentalControlPasswordOverlay)
            {
                return;
            }

            // Module selection waits until TryToGetBackgroundAnimator has found the background
            // animator, which the state switch drives.
            if (!HasBackgroundAnimator())
            {
                return;
            }

            GetMyScreen().State = MainMenuState.Landscape;
            // Invoke finds PlayAudio by its name, so renaming that method breaks this call; it
            // runs 1.2 seconds later.
            Invoke("PlayAudio", 1.2f);
        }

        public bool HasBackgroundAnimator()
        {
            return backgroundAnimator != null;
        }

        private IEnumerator TryToGetBackgroundAnimator()
        {
            // Tries again one frame later; the coroutine ends as soon as the field is set.
            while(!HasBackgroundAnimator())
            {
                GetBackgroundAnimator();
                yield return null;
            }
        }

        private void OnButtonClicked(string colliderName)
        {
            // Collider clicks count only in the city state and while the password overlay is
            // hidden.
            if (GetMyScreen().State != MainMenuState.City || showParentalControlPasswordOverlay)
            {
                return;
            }

            // make connie clickable as well
            if (colliderName == "Soltador" || colliderName == "StartButton")
            {
                GoToModuleSelection();
            }
        }

        private Animator GetBackgroundAnimator()
        {
            // Outside the MainMenu scene nothing is searched, and the polling coroutine keeps
            // waiting.
            if (SceneManager.GetActiveScene().name != "MainMenu")
            {
                return null;
            }

            if (backgroundAnimator == null)
            {
                // Looks up the scene object named "MainMenuBackground" and caches its Animator, so
                // later calls return the cached one.
                backgroundAnimator = GameObject.Find("MainMenuBackground").GetComponent<Animator>();
            }

            return backgroundAnimator;
        }

        private void ShowTutorial()
        {
            if (GetMyScreen().State != MainMenuState.Landscape)
                return;

            GameManager.audioController.Play(AudioFile.ModuleOverview, AudioCategory.Voice, null, true);
        }

        private void OnAppLockDown()
        {
            appIsInLockDown = true;
            // The flag is set first, because the password dialog reads AppIsInLockDown when it is
            // activated and then hides its back button.
            GoToParentalControlArea();
        }

        public void GoToParentalControlArea()
        {
            // Without both the password controller and the overlay assigned, the parental area
            // can't be reached at all.
            if (parentalControlPasswordController == null || parentalControlPasswordOverlay == null)
            {
                return;
            }

            // Works in two steps. The first call opens the overlay. A later call while it is open
            // enters the parental area only if the password was answered correctly, and otherwise
            // does nothing.
            if (!showParentalControlPasswordOverlay)
            {
                GameManager.audioController.Play(AudioFile.ParentalControl_Info, AudioCategory.Voice);

                // Puts the menu straight into the city pose, without a fade, before the overlay
                // appears.
                GetMyScreen().ResetToCity();

                ActivateParentalControlPasswordOverlay();
            }
            else
            {
                // The unlock check comes before DeActivateParentalControlPasswordOverlay, whose
                // reset of the password controller clears the correct-answer flag.
                if (parentalControlPasswordController.IsUnlocked())
                {
                    DeActivateParentalControlPasswordOverlay();

                    // Lock-down ends only here, after a correct answer, and the game manager is
                    // told to lift it.
                    if (appIsInLockDown)
                    {
                        appIsInLockDown = false;
                        GameManager.DeactivateAppLockDown();
                    }

                    GameManager.DeactivateAllScreens();
                    GameManager.TrackingController.TrackAreaEnter(TrackingEventPart.ParentalControl);

                    var screen = ScreenManager.Instance.GetScreen<ParentalControlScreen>("ParentalControlScreen");
                    // The main menu is hidden only after the parental control screen has finished
                    // showing.
                    screen.Show(() =>
                    {
                        Debug.Log("Go to module selection");
                        HideScreen();
                    });
                }
            }
        }

        public void ShowLegalInformation()
        {
            // Legal information opens only from the city state.
            if (GetMyScreen().State != MainMenuState.City)
                return;

            GameManager.DeactivateAllScreens();

            var legalInformationScreen = ScreenManager.Instance.GetScreen<LegalInformationScreen>("LegalInformationScreen");
            legalInformationScreen.Show(() =>
            {
                Debug.Log("Show legal information.");
            });
        }

        private void ActivateParentalControlPasswordOverlay()
        {
            parentalControlPasswordOverlay.SetActive(true);
            parentalControlPasswordController.Activate();

            GameManager.audioController.ClearVoiceListOnSceneChange(null);

            showParentalControlPasswordOverlay = true;
        }

        public void DeActivateParentalControlPasswordOverlay()
        {
            // During lock-down the overlay stays up until the password is correct, so it can't be
            // dismissed without the answer.
            if (appIsInLockDown && !parentalControlPasswordController.IsUnlocked())
            {
                return;
            }

            parentalControlPasswordOverlay.SetActive(false);
            // Resets the password controller, so the next activation draws a new question.
            parentalControlPasswordController.DeActivate();

            showParentalControlPasswordOverlay = false;
        }

        public void ShowParentalControlButton(bool show = true)
        {
            parentalControlButton.SetActive(show);
        }

        private void PlayAudio()
        {
            // The first play uses the overview clip and records in the save game that it was
            // played; later visits get the return clip.
            if (openedFirstTime)
            {
                GameManager.audioController.Play(AudioFile.ModuleOverview, AudioCategory.Voice);
                openedFirstTime = false;

                var saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
                saveGameService.Get<App2SaveGame>().ModuleOverviewAudioPlayed = true;
            }
            else
            {
                GameManager.audioController.Play(AudioFile.ModuleOverview_Return, AudioCategory.Voice, null, true);
            }
        }
    }
}
