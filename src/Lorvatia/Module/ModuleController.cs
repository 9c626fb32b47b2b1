/*
 * Base class for a game module scene. It drives the flow from difficulty selection through
 * numbered rounds to the result screen, and leaves round setup, intro audio and click handling to
 * subclasses. Awake loads the configuration and subscribes to static UI and game events, and
 * OnDestroy removes those subscriptions. Start either restores a state parked in
 * GameManager.moduleStates, consuming it, or resets the module. Progress, difficulty and played
 * time are copied to and from a ModuleState so a restarted scene can resume, and the played time
 * and finish flag feed tracking when the scene is destroyed.
 */
using System;
using Assets.Scripts.App2English.Services;
using Assets.Scripts.EventMessages;
using Assets.Scripts.Services;
using Assets.UnityLib.EventAggregator;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using Lorvatia.Tracking;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia.Module
{
    public abstract class ModuleController : MonoBehaviour, Assets.Scripts.Services.IGameView, ISubscriber<GoBackMessage>
    {
        [Header("Configuration:")]
        [SerializeField]
        protected ModuleConfigId ModuleConfigId;

        public string ViewName { get { return "ModuleControllerView"; } }
        public bool IsActive { get { return gameObject.activeInHierarchy; } }

        protected ModuleConfiguration Configuration;
        protected ModuleRoundConfiguration RoundConfiguration;
        /// <summary>
        /// The number of the current round, which becomes 1 after the first StartNewRound. A value
        /// of 0 means no round has started yet.
        /// </summary>
        protected int RoundCounter;
        protected Difficulty Difficulty;
        protected Difficulty LastDifficulty;
        protected float PlayedSeconds;
        /// <summary>
        /// Default value used only until Awake replaces it with the configuration's value.
        /// </summary>
        protected float RandomAngleDegrees = 2;
        protected bool FinishedModule;
        protected bool PlayAudioDifficultyIntro;
        protected bool PlayingPositivRoundFeedback;
        private DisableIngameInputScreen _disableInputScreen;
        /// <summary>
        /// Looked up by screen name on first use and then cached.
        /// </summary>
        protected DisableIngameInputScreen DisableInputScreen
        {
            get
            {
                if (_disableInputScreen == null)
                    _disableInputScreen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<DisableIngameInputScreen>("DisableIngameInputScreen");
                return _disableInputScreen;
            }
        }

        private ZoomingController _zoomingController;
        /// <summary>
        /// Caches GetComponent. The Unity bool check repeats the lookup while no ZoomingController
        /// is attached or after it has been destroyed.
        /// </summary>
        protected ZoomingController ZoomingController
        {
            get
            {
                if (_zoomingController) return _zoomingController;
                _zoomingController = GetComponent<ZoomingController>();
                return _zoomingController;
            }
        }

        /// <summary>
        /// The state argument is non-null only when resuming from LoadModuleState; forceAudioTask
        /// is passed through from StartNewRound.
        /// </summary>
        protected abstract void InitializeModule(ModuleState state, bool forceAudioTask = false);
        protected abstract void PlayIntroOnModuleStarted();
        protected abstract void OnObjectClicked(GameObject clickedObject);

        /// <summary>
        /// Gets the module state. Creates a new one if there is no state
        /// for the given config id.
        /// Returns null if no module config id is given or invalid or 
        /// an exiting or new valid state.
        /// </summary>
        /// <returns>Returns existing or new state</returns>
        protected ModuleState GetModuleState()
        {
            // Returns null for INVALID. Any other id always yields a state, because a missing one
            // is created and registered, so a later LoadModuleState finds it.
            ModuleState state = null;
            if (ModuleConfigId != ModuleConfigId.INVALID)
            {
                if (!GameManager.moduleStates.ContainsKey(ModuleConfigId))
                {
                    state = GetNewModuleState();
                    GameManager.moduleStates.Add(ModuleConfigId, state);
                }
                else
                {
                    state = GameManager.moduleStates[ModuleConfigId];
                }
            }
            return state;
        }

        protected virtual ModuleState GetNewModuleState()
        {
            return new ModuleState();
        }

        /// <summary>
        /// Saves the state of the module in a 'ModuleState' class on the game manager.
        /// </summary>
        protected virtual void SaveModuleState()
        {
            // Requires a valid ModuleConfigId, because the returned state is written to directly.
            ModuleState state = GetModuleState();
            state.Configuration = Configuration;
            state.RoundConfiguration = RoundConfiguration;
            state.RoundCounter = RoundCounter;
            state.Difficulty = Difficulty;
            state.LastDifficulty = LastDifficulty;
            state.PlayAudioDifficultyIntro = PlayAudioDifficultyIntro;
            state.PlayedSeconds = PlayedSeconds;
            state.FinishedModule = FinishedModule;
            state.PlayingPositivRoundFeedback = PlayingPositivRoundFeedback;
        }

        /// <summary>
        /// If there is a saved state for this module, it will load the state and continue
        /// to round were configured one.
        /// </summary>
        /// <returns>True if there was a valid state and it was restored.</returns>
        protected virtual bool LoadModuleState()
        {
            bool retVal = false;
            if (ModuleConfigId != ModuleConfigId.INVALID && GameManager.moduleStates.ContainsKey(ModuleConfigId))
            {
                ModuleState state = GameManager.moduleStates[ModuleConfigId];
                Configuration = state.Configuration;
                RoundConfiguration = state.RoundConfiguration;
                RoundCounter = state.RoundCounter;
                Difficulty = state.Difficulty;
                LastDifficulty = state.LastDifficulty;
                PlayAudioDifficultyIntro = state.PlayAudioDifficultyIntro;
                PlayedSeconds = state.PlayedSeconds;
                FinishedModule = state.FinishedModule;
                PlayingPositivRoundFeedback = state.PlayingPositivRoundFeedback;

                // A state saved at round 3 resumes through InitializeModule(state) with
                // RoundCounter 3. A state with RoundCounter 0 holds no started round, so play
                // begins with the intro, which makes it round 1.
                if(RoundCounter > 0)
                {
                    InitializeModule(state);
                }
                else 
                    StartWithIntro();

                //Remove after loading since it is used and the level restarted.
                GameManager.moduleStates.Remove(ModuleConfigId);
                retVal = true;
            }

            return retVal;
        }

        protected virtual void Awake()
        {
            // Needs a ConfigurationManager in the scene. Configuration must be loaded here before
            // RandomAngleDegrees is read from it.
            Configuration = FindObjectOfType<ConfigurationManager>().GetModuleConfiguration(ModuleConfigId);
            EventAggregator.Instance.Subscribe(this);
            RandomAngleDegrees = Configuration.GetRandomAngleDegrees();
            // These static event subscriptions outlive this object, so OnDestroy removes them
            // again.
            DifficultySelectionScreenController.OnSelectDifficulty += OnSelectDifficulty;
            ResultScreenController.OnResultScreenRepeat += OnResultScreenRepeat;
            ClickHandler.OnClick += OnObjectClicked;
            GameManager.OnNotifyUserInactivity += OnNotifyUserInactivity;
            HeaderBarScreenController.OnShowTask += OnShowTask;
            HeaderBarScreenController.OnShowTutorial += OnShowTutorial;
        }

        protected virtual void Start()
        {
            GameManager.DeactivateAllScreens();
            GameManager.ResetInactivityCounting();

            
            IViewService viewService = ServiceLocator.Instance.Resolve<IViewService>();
            viewService.UpdateHeaderBarElements(this);

            IngameModuleScreen screen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<IngameModuleScreen>("ScreenIngameModule");
            screen.Show(() =>
            {
                Debug.Log("Go to module.");
            });

            // A parked state takes priority. Otherwise the difficulty selection is shown only
            // while Difficulty is still NotSet; in any other case play restarts directly with the
            // current difficulty.
            if (!LoadModuleState())
                ResetModule(Difficulty == Difficulty.NotSet);
        }

        protected virtual void Update()
        {
            // Time counts only while the module is active and the app has focus. The upper check
            // keeps the sum below float.MaxValue.
            if (isActiveAndEnabled && GameManager.ApplicationHasFocus() && PlayedSeconds < float.MaxValue - Time.deltaTime)
            {
                PlayedSeconds += Time.deltaTime;
            }
        }

        protected virtual void OnDestroy()
        {
            // Tracking runs only in the App1Clock app and only when no state is parked for this
            // module, because a parked state carries PlayedSeconds forward to the resumed run. A
            // cancel is tracked only when the module was not finished.
            if (!GameManager.moduleStates.ContainsKey(ModuleConfigId) && GameManager.AppId == GameManager.App.App1Clock)
            {
                if (!FinishedModule)
                    GameManager.TrackingController.TrackAreaCancel(ModuleConfigId);
                GameManager.TrackingController.TrackAreaExit(ModuleConfigId, TrackingEventPart.INVALID, PlayedSeconds);
                PlayedSeconds = 0;
            }

            DifficultySelectionScreenController.OnSelectDifficulty -= OnSelectDifficulty;
            ResultScreenController.OnResultScreenRepeat -= OnResultScreenRepeat;
            ClickHandler.OnClick -= OnObjectClicked;
            GameManager.OnNotifyUserInactivity -= OnNotifyUserInactivity;
            HeaderBarScreenController.OnShowTask -= OnShowTask;
            HeaderBarScreenController.OnShowTutorial -= OnShowTutorial;
        }

        public void HandleMessage(GoBackMessage message)
        {
            // Only the App2English app tracks a topic cancel and exit on going back; in other apps
            // the message does nothing here.
            if (GameManager.AppId == GameManager.App.App2English)
            {
                //Track Topic Cancel, Exit and set to None
                GameManager.TrackingController.TrackTopicCancel();
                GameManager.TrackingController.TrackTopicDifficultyExit(true);
                GameManager.TrackingController.ResetTopicToNone();
            }
        }

        protected virtual void OnShowTask()
        {
            // The task and tutorial buttons both clear the lockdown counting pause and then track
            // the press with the current difficulty.
            GameManager.PauseCountingForLockDown = false;

            // Track Assignment pressed
            GameManager.TrackingController.TrackPressed(ModuleConfigId, TrackingEventPart.TaskButton, Difficulty);
        }

        protected virtual void OnShowTutorial()
        {
            GameManager.PauseCountingForLockDown = false;

            // Track Tutorial pressed
            GameManager.TrackingController.TrackPressed(ModuleConfigId, TrackingEventPart.TutorialButton, Difficulty);
        }

        /// <summary>
        /// Clears round progress. When showDifficultySelection is true it also clears Difficulty
        /// and waits for the selection screen to call OnSelectDifficulty. Otherwise it calls
        /// OnSelectDifficulty directly with the kept difficulty, which starts again from round 1.
        /// </summary>
        protected virtual void ResetModule(bool showDifficultySelection = true)
        {
            DisableInputScreen.Hide(null);
            GameManager.ResetModule();
            RoundCounter = 0;
            RoundConfiguration = null;
            // Remembers the difficulty just played in the module state, before Difficulty may be
            // cleared below.
            LastDifficulty = Difficulty;

            if (showDifficultySelection)
            {
                Difficulty = Difficulty.NotSet;
                PlayAudioDifficultyIntroIfAppropriate();
                DifficultySelectionScreen screen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<DifficultySelectionScreen>("ScreenDifficultySelection");
                screen.Show(() =>
                {
                    Debug.Log("Show difficulty selection screen.");
                });
                return;
            }
            OnSelectDifficulty(Difficulty);
        }

        /// <summary>
        /// Rounds count up from 1, and RoundConfiguration must already be set. For example, with 5
        /// rounds the sixth call shows the result screen instead of initializing a round.
        /// </summary>
        protected virtual void StartNewRound(bool forceAudioTask = false)
        {
            DisableInputScreen.Hide(null);
            PlayingPositivRoundFeedback = false;
            RoundCounter++;
            GameManager.ResetModule();
            if (RoundCounter <= RoundConfiguration.numberOfRounds)
                InitializeModule(null, forceAudioTask);
            else
                HandleGameFinished();
        }

        protected virtual void HandleGameFinished()
        {

            // The finished flag is set here so OnDestroy skips the cancel tracking. Completion is
            // then saved for this difficulty, and the result is handed to GameManager.
            FinishedModule = true;
            GameManager.TrackingController.TrackAreaEnter(ModuleConfigId, TrackingEventPart.ResultScreen, Difficulty);

            // Save progress
            SaveGameBase saveGame = ServiceLocator.Instance.Resolve<ISaveGameService>().Get<SaveGameBase>();
            saveGame.SetGameCompletedInDifficulty(Difficulty);

            ResultScreen screen = UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<ResultScreen>("ResultScreen");
            screen.Show(() =>
            {
                Debug.Log("Show result screen.");
            });

            GameManager.FinishModule(GetModuleIndex(), Difficulty, ModuleConfigId);
        }

        protected void OnNotifyUserInactivity()
        {
            GameManager.audioController.Play(AudioFile.Module_Inactivity, AudioCategory.Voice);
        }

        /// <summary>
        /// Takes the first base round configuration whose difficulty matches. If none matches,
        /// RoundConfiguration keeps its previous value, which is null after ResetModule.
        /// </summary>
        protected virtual void OnSelectDifficulty(Difficulty newDifficulty)
        {
            FinishedModule = false;

            Difficulty = newDifficulty;
            //Send tracking for Module/Topic start with difficulty
            if (GameManager.AppId == GameManager.App.App1Clock)
            {
                GameManager.TrackingController.TrackModuleStart(ModuleConfigId, Difficulty);
            }
            else
            {
                GameManager.TrackingController.TrackModuleStart(ServiceLocator.Instance.Resolve<IModuleService>().TopicState, Difficulty, ModuleConfigId);
            }

            foreach (ModuleRoundConfiguration roundConfig in Configuration.GetBaseRoundConfigurations())
            {
                if (roundConfig.difficulty == Difficulty)
                {
                    RoundConfiguration = roundConfig;
                    break;
                }
            }

            // Once a difficulty is chosen, the difficulty intro flag set by ResetModule is
            // cleared.
            PlayAudioDifficultyIntro = false;
            // A first opening goes through ShowTutorial. Its base version only starts with the
            // intro, but subclasses can override it.
            if (WasModuleOpenendFirstTime())
            {
                ShowTutorial();
            }
            else
            {
                StartWithIntro();
            }
        }

        protected virtual void ShowTutorial()
        {
            StartWithIntro();
        }

        protected virtual void StartWithIntro()
        {
            // Order matters here: the round is set up before the intro plays, and the module is
            // marked as opened only after WasModuleOpenendFirstTime has already been checked.
            StartNewRound();
            PlayIntroOnModuleStarted();
            ModuleOpened();
            GameManager.StartModule();
        }

        public delegate void ModuleRoundEvent();
        public delegate void ModuleTimeTrackingEvent();
        public static event ModuleRoundEvent OnMistakeInCurrentRound;
        public static event ModuleTimeTrackingEvent OnBeginTimeTrackingForAchievement;

        protected void BeginTimeTrackingForAchievement()
        {
            if (OnBeginTimeTrackingForAchievement != null)
                OnBeginTimeTrackingForAchievement();
        }

        protected virtual void OnResultScreenRepeat()
        {
            ResetModule(false);
        }

        protected void MistakeMadeInCurrentRound()
        {
            // App2English tracks the failed attempt with the current difficulty; other apps send
            // NotSet.
            Difficulty difficulty = GameManager.AppId == GameManager.App.App2English ? Difficulty : Difficulty.NotSet;
            GameManager.TrackingController.TrackModuleFailAttempt(ModuleConfigId, difficulty);
            if (OnMistakeInCurrentRound != null)
                OnMistakeInCurrentRound();
        }

        public int GetModuleIndex()
        {
            return Configuration.moduleIndex;
        }

        protected int GetRoundNumber()
        {
            return RoundCounter;
        }

        /// <summary>
        /// Tells the module controller, to play the difficulty selection intro audio,
        /// if the module was selected for the first time.
        /// </summary>
        protected virtual void PlayAudioDifficultyIntroIfAppropriate()
        {
            if (WasModuleOpenendFirstTime())
                PlayAudioDifficultyIntro = true;
        }

        /// <summary>
        /// Should be evaluated prior to calling Module Opened.
        /// </summary>
        protected virtual bool WasModuleOpenendFirstTime()
        {
            return !GameManager.modulesAlreadyOpened.ContainsKey(ModuleConfigId);
        }

        /// <summary>
        /// Marks the module as opened.
        /// </summary>
        protected virtual void ModuleOpened()
        {
            // Adds an empty difficulty list only on first opening, so later calls change nothing.
            if (!GameManager.modulesAlreadyOpened.ContainsKey(ModuleConfigId))
            {
                GameManager.modulesAlreadyOpened.Add(ModuleConfigId, new System.Collections.Generic.List<Difficulty>());
            }
        }

        /// <summary>
        /// Play an audio clip. Use the onlyIfNotPlaying attribute to prevent the audio from being
        /// overwritten.
        /// </summary>
        protected void PlayAudio(AudioClip audio, bool onlyIfNotPlaying = false, AudioController.OnAudioFinishedPlaying callback = null, bool ignoreExistingCallbacks = false)
        {
            // With onlyIfNotPlaying set, the clip is skipped while any voice audio is playing.
            // Otherwise it plays on the voice category at full volume.
            if (!onlyIfNotPlaying || !GameManager.audioController.IsPlaying(AudioCategory.Voice))
            {
                GameManager.audioController.PlayAudioClip(audio, 1.0f, AudioCategory.Voice, callback, ignoreExistingCallbacks);
            }
        }
    }
}
