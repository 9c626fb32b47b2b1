/*
 * Boots the app and holds app-wide state in static fields that other scripts reach without an
 * instance. Awake publishes the inspector references through static properties and may swap in a
 * game-service prefab. Start shows the splash screen, then, after two seconds and once the
 * configuration manager is ready, loads or creates the save game and publishes
 * GameLoadingCompletedMessage. Each frame Update runs the inactivity check and then the lockdown
 * countdown, both gated by the moduleActive flag that StartModule, AbortModule, FinishModule and
 * SetAppInLockDown set. Once the game has started, losing focus, pausing or quitting saves the
 * game and sends session tracking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.EventMessages;
using Assets.Scripts.Services;
using Assets.UnityLib.EventAggregator;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using Lorvatia.Module;
using Lorvatia.Tracking;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGameBase;
using UnityGameBase.Core.Assets;
using UnityGameBase.Core.XUI;
using UnityGameBase.Utilities;

namespace Lorvatia
{
    public class GameManager : GameComponent<SoltadorLearningApps>
    {
        /// <summary>
        /// Which app this build is; set in the inspector and read through AppId.
        /// </summary>
        public enum App
        {
            App1Clock = 0,
            App2English = 1
        }
        
        [SerializeField]
        private App _id;
        
        /// <summary>
        /// The events are static so listeners need no reference to the instance; every method that
        /// raises them checks for null first, so having no subscribers is fine.
        /// </summary>
        public delegate void ModuleEvent();
        public static event ModuleEvent OnResetModule;
        public static event ModuleEvent OnStartModule;
        public static event ModuleEvent OnAbortModule;

        public delegate void ModuleFinishedEvent(int moduleIndex, Difficulty difficulty, ModuleConfigId moduleConfigId);
        public static event ModuleFinishedEvent OnFinishModule;

        public delegate void GameStarted();
        public static event GameStarted OnGameStarted;

        public delegate void ApplicationEvent();
        public static event ApplicationEvent OnAppLockDown;
        public static event ApplicationEvent OnNotifyUserInactivity;
        public static event ApplicationEvent OnChangedCountingForLockdown;

        public GameObject GameServicePrefab;
        private ISaveGameService _saveGameService;
        public static IAudioController audioController;
        [SerializeField] protected TrackingController trackingController;
        [SerializeField] public RatingManager ratingManagerInstance;
        [SerializeField] private ConfigurationManager configManagerInstance;
        /// <summary>
        /// Stays INVALID until StartGame picks either the return clip or the first-time opening
        /// clip.
        /// </summary>
        public static AudioFile introAudioFile = AudioFile.INVALID;

        /// <summary>
        /// Goes through the lazy instance lookup, so a GameManager must exist in a loaded scene or
        /// reading _id throws a NullReferenceException.
        /// </summary>
        public static GameManager.App AppId
        {
            get { return _instance._id; }
        }

        public static Dictionary<ModuleConfigId, ModuleState> moduleStates = new Dictionary<ModuleConfigId, ModuleState>();
        protected static bool gameStarted = false;
        protected static bool applicationHasFocus = true;

        private static bool appIsInLockDown = false;
        private static bool appIsCountingForLockDown = false;
        /// <summary>
        /// Counts down in seconds; it is -1 until SetTimeLimitForLockDown sets a limit, and it
        /// keeps falling below zero while a running module holds off the lockdown.
        /// </summary>
        private static float timeLeftUntilAppLockDown = -1f;
        protected static bool pauseCountingForLockDown = false;
        private static bool moduleActive = false;
        private static bool wasModuleActive = false;

        public static Dictionary<ModuleConfigId, List<Difficulty>> modulesAlreadyOpened = new Dictionary<ModuleConfigId, List<Difficulty>>();

        public static bool AppIsInLockDown
        {
            get { return appIsInLockDown; }
        }

        public static bool PauseCountingForLockDown
        {
            get { return pauseCountingForLockDown; }
            set { pauseCountingForLockDown = value; }
        }

        public static TrackingController TrackingController { get; set; }

        public static RatingManager RatingManager { get; set; }

        public static ConfigurationManager ConfigManager { get; set; }

        private IGameService _gameService;

        private static GameManager _instanceRef;

        /// <summary>
        /// Caches the first GameManager found in the scene and searches again whenever the cached
        /// one is null or destroyed, since Unity's null check also covers destroyed objects.
        /// </summary>
        private static GameManager _instance
        {
            get
            {
                if (_instanceRef == null)
                {
                    _instanceRef = FindObjectOfType(typeof(GameManager)) as GameManager;
                }
                return _instanceRef;
            }
        }

        /// <summary>
        /// Turns off multi-touch and caps the frame rate at 30 before publishing the serialized
        /// references through the static properties that other scripts read.
        /// </summary>
        private void Awake()
        {
            Input.multiTouchEnabled = false;
            Application.targetFrameRate = 30;
            audioController = GetComponent<IAudioController>();
            TrackingController = trackingController;
            RatingManager = ratingManagerInstance;
            ConfigManager = configManagerInstance;

            // Subscribed here and removed in OnDestroy, so the shared scene transition keeps no
            // handler from a destroyed manager.
            Game.Instance.sceneTransition.SceneTransitionIsDone += OnUgbSceneTransitionIsDone;

            // When a game-service prefab is set, it is parented under this object and its audio
            // controller replaces the one found on this object.
            if (GameServicePrefab != null)
            {
                GameObject gameService = Instantiate(GameServicePrefab);
                gameService.transform.parent = this.transform;
                _gameService = gameService.GetComponent<IGameService>();
                audioController = gameService.GetComponent<IAudioController>();
            }
        }

        private void OnDestroy()
        {
            Game.Instance.sceneTransition.SceneTransitionIsDone -= OnUgbSceneTransitionIsDone;
        }

        private void Start()
        {
            // All later save, load and session tracking calls go through this reference.
            _saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
            SplashScreen splashScreen = ScreenManager.Instance.GetScreen<SplashScreen>("SplashScreen");
            splashScreen.Show(() => Debug.Log("Go to splash screen"));
            StartCoroutine(StartGameAfterWait(2));
        }

        /// <summary>
        /// Waits the given seconds, then polls the configuration manager once a frame, so StartGame
        /// never runs before the module configurations are loaded.
        /// </summary>
        private IEnumerator StartGameAfterWait(float waitingDuration)
        {
            yield return new WaitForSeconds(waitingDuration);
            while (!ConfigManager.IsReady()) yield return null;
            StartGame();
        }

        private IEnumerator HideSplashscreen()
        {
            yield return new WaitForEndOfFrame();
            SplashScreen splashScreen = ScreenManager.Instance.GetScreen<SplashScreen>("SplashScreen");
            splashScreen.Hide();
        }

        private void StartGame()
        {
            // Set first so the focus, pause and quit handlers save from here on; OnGameStarted
            // listeners run before the save game is loaded or created.
            gameStarted = true;
            ThrowGameStarted();
            // An existing save is loaded and greeted with the return clip; otherwise a new save is
            // created and paired with the first-time clip.
            if(_saveGameService.SaveGameExists())
            {
                StartGameLoading();

                introAudioFile = AudioFile.OpeningOnAppstart_Return;
            }
            else
            {
                StartGameNew();

                introAudioFile = AudioFile.OpeningOnAppstart_FirstTime;
            }
            // The game service is optional and is only present when the prefab was set in Awake.
            if(_gameService != null)
            {
                _gameService.OnGameStartCompleted();
            }

            EventAggregator.Instance.Publish(new GameLoadingCompletedMessage());
        }

        protected void ThrowGameStarted()
        {
            if(OnGameStarted != null)
            {
                OnGameStarted();
            }
        }

        /// <summary>
        /// The inactivity check runs before the lockdown countdown each frame; both read
        /// moduleActive and the focus flag.
        /// </summary>
        public void Update()
        {
            CheckUserinactivity();
            CheckForAppLockDown();
        }

        /// <summary>
        /// Counts only while the app has focus and a module runs. Trace: counting starts at 15
        /// seconds; at zero the first notification fires and, because it was the first, the counter
        /// restarts at 30; at zero again a second notification fires and counting stops until the
        /// next touch, which restarts it at 30.
        /// </summary>
        private void CheckUserinactivity()
        {
            if(ApplicationHasFocus() && moduleActive)
            {
                // The loop stops at the first finger that has not ended or been cancelled, so the
                // count is only ever 0 or 1 and acts as a flag.
                int howManyFingersAreTouchingTheScreen = 0;
                foreach(Touch t in Input.touches)
                {
                    if(t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                    {
                        howManyFingersAreTouchingTheScreen++;
                        break;
                    }
                }
                // Any held finger or the left mouse button turns counting back on and refills the
                // counter on every frame it is held.
                if(howManyFingersAreTouchingTheScreen > 0 || Input.GetKey(KeyCode.Mouse0))
                {
                    inactivityCountingActive = true;
                    ResetInactivityCounter();
                }

                if(inactivityCountingActive)
                {
                    // Time only runs down while no voice or effect audio plays, so time spent
                    // listening to a clip does not count as idle time.
                    if(!audioController.IsPlaying(AudioCategory.Voice) && !audioController.IsPlaying(AudioCategory.Effect))
                    {
                        currentSecondsOfInactivity -= Time.deltaTime;
                        if(currentSecondsOfInactivity <= 0)
                        {
                            // The flag is read before it is cleared, so ResetInactivityCounter,
                            // called next, already picks the 30-second repeat value.
                            bool doNotDeactivateCounting = inactiveForTheFirstTime;
                            inactiveForTheFirstTime = false;
                            if(doNotDeactivateCounting)
                            {
                                ResetInactivityCounter();
                            }
                            else
                            {
                                inactivityCountingActive = false;
                            }

                            if(OnNotifyUserInactivity != null)
                            {
                                OnNotifyUserInactivity();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Seconds of idle time before the first notification and before each later one.
        /// </summary>
        private const float secondsToNotifyInactivity = 15f;
        private const float secondsToNotifyInactivityRepeated = 30f;

        private static bool inactiveForTheFirstTime = true;
        private static bool inactivityCountingActive = true;
        private static float currentSecondsOfInactivity = secondsToNotifyInactivity;

        /// <summary>
        /// Refills the counter without touching the first-time flag or turning counting on: 15
        /// seconds before the first notification, 30 after it.
        /// </summary>
        private static void ResetInactivityCounter()
        {
            if(inactiveForTheFirstTime)
            {
                currentSecondsOfInactivity = secondsToNotifyInactivity;
            }
            else
            {
                currentSecondsOfInactivity = secondsToNotifyInactivityRepeated;
            }
        }

        /// <summary>
        /// Returns to the starting state: counting on, first-time flag set, 15 seconds on the
        /// counter.
        /// </summary>
        public static void ResetInactivityCounting()
        {
            inactiveForTheFirstTime = true;
            inactivityCountingActive = true;
            currentSecondsOfInactivity = secondsToNotifyInactivity;
        }

        /// <summary>
        /// Runs only with focus, counting switched on and no pause. Outside a module, reaching zero
        /// locks the app at once; inside one, the lockdown waits, and the first frame after the
        /// module ends with the time still at or below zero triggers it.
        /// </summary>
        private static void CheckForAppLockDown()
        {
            if(applicationHasFocus && appIsCountingForLockDown && !PauseCountingForLockDown)
            {
                // The previous value lets later checks act only on the frame a boundary is
                // crossed.
                float prevTimeLeft = timeLeftUntilAppLockDown;
                timeLeftUntilAppLockDown -= Time.deltaTime;

                if(timeLeftUntilAppLockDown <= 0f)
                {
                    if(!moduleActive)
                    {
                        SetAppInLockDown();
                    }
                    else
                    {
                        // prevTimeLeft is non-negative only on the frame the countdown reaches
                        // zero, so the delayed clip and wave animation play once; later frames do
                        // nothing until the module ends. The clip is skipped if a voice is already
                        // playing, but wasModuleActive is still set, so SetAppInLockDown picks the
                        // module-end clip.
                        if(prevTimeLeft >= 0f)
                        {
                            if(!audioController.IsPlaying(AudioCategory.Voice))
                            {
                                audioController.Play(AudioFile.AppLockDown_Delayed, AudioCategory.Voice);
                            }
                            wasModuleActive = true;
                            SoltadorTimerAnimator.Instance.ShowWaveAnimation(false);
                        }
                    }
                }
                else
                {
                    NotifyTimeLeftUntilAppLockDown(timeLeftUntilAppLockDown, prevTimeLeft);
                }
            }
        }

        /// <summary>
        /// Warns at 15, 10 and 5 minutes left (900, 600 and 300 seconds), each on the frame the
        /// value steps across the boundary: 900.02 before and 899.99 now plays the 15-minute
        /// warning. Only the first matching branch runs in a frame, and a limit set below a
        /// boundary never triggers that boundary's warning.
        /// </summary>
        private static void NotifyTimeLeftUntilAppLockDown(float secondsLeftNow, float secondsLeftBefore)
        {
            if(secondsLeftNow <= 900f && secondsLeftBefore >= 900f)
            {
                if(!audioController.IsPlaying(AudioCategory.Voice))
                {
                    audioController.Play(AudioFile.AppLockDown_15, AudioCategory.Voice);
                }
                // The timer animation shows even when the spoken warning is skipped because a
                // voice is already playing.
                SoltadorTimerAnimator.Instance.ShowTimerAnimation(15);
            }
            else if(secondsLeftNow <= 600f && secondsLeftBefore >= 600f)
            {
                if(!audioController.IsPlaying(AudioCategory.Voice))
                {
                    audioController.Play(AudioFile.AppLockDown_10, AudioCategory.Voice);
                }
                SoltadorTimerAnimator.Instance.ShowTimerAnimation(10);
            }
            else if(secondsLeftNow <= 300f && secondsLeftBefore >= 300f)
            {
                if(!audioController.IsPlaying(AudioCategory.Voice))
                {
                    audioController.Play(AudioFile.AppLockDown_5, AudioCategory.Voice);
                }
                SoltadorTimerAnimator.Instance.ShowTimerAnimation(5);
            }
        }

        /// <summary>
        /// The focus flag is stored even before the game starts, which pauses the inactivity and
        /// lockdown counters; saving and session tracking wait until StartGame has loaded or
        /// created the save.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            applicationHasFocus = hasFocus;            

            if(!gameStarted)
            {
                return;
            }

            if(!applicationHasFocus)
            {
                Debug.Log("Serializing save game (on focus lost).");
                _saveGameService.Save();
                SendSessionEndTrackingCalls();                
            }
        }

        public static bool ApplicationHasFocus()
        {
            return applicationHasFocus;
        }

        private void OnApplicationQuit()
        {
            if(!gameStarted)
            {
                return;
            }

            Debug.Log("Serializing save game (on quit).");
            _saveGameService.Save();
            SendSessionEndTrackingCalls();            
        }

        /// <summary>
        /// Only pausing saves; resuming does nothing here.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if(!gameStarted)
            {
                return;
            }

            if(paused)
            {
                Debug.Log("Serializing save game (on paused).");
                _saveGameService.Save();
                SendSessionEndTrackingCalls();                
            }
        }

        /// <summary>
        /// Reads the current save game and reports the number of buildings and decorations on the
        /// grid and the number of inventory elements.
        /// </summary>
        protected void SendSessionEndTrackingCalls()
        {            
            SaveGameBase saveGame = _saveGameService.Get<SaveGameBase>();
            TrackingController.TrackGridElementAmount(ConstructElementType.Building, saveGame.GetNumberOfBuildingsOnGrid());
            TrackingController.TrackGridElementAmount(ConstructElementType.Decoration, saveGame.GetNumberOfDecorationsOnGrid());
            TrackingController.TrackInventoryElements(saveGame.GetNumberOfElementsInInventory());
        }

        protected void StartGameNew()
        {
            Debug.Log("Create new save game.");
            _saveGameService.New();
        }

        protected void StartGameLoading()
        {
            Debug.Log("Loading save game.");
            _saveGameService.Load();
        }

        /// <summary>
        /// Listeners hear about the start before moduleActive turns on; the flag enables the
        /// inactivity checks and holds off the lockdown.
        /// </summary>
        public static void StartModule()
        {
            if(OnStartModule != null)
            {
                OnStartModule();
            }

            moduleActive = true;
        }

        /// <summary>
        /// Both ending paths clear moduleActive and refill the inactivity counter, but the
        /// first-time flag keeps its value; ResetInactivityCounting is the call that restores the
        /// 15-second first warning.
        /// </summary>
        public static void AbortModule()
        {
            if(OnAbortModule != null)
            {
                OnAbortModule();
            }

            moduleActive = false;
            ResetInactivityCounter();
        }

        public static void FinishModule(int moduleIndex, Difficulty difficulty, ModuleConfigId moduleConfigId)
        {
            if(OnFinishModule != null)
            {
                OnFinishModule(moduleIndex, difficulty, moduleConfigId);
            }

            moduleActive = false;
            ResetInactivityCounter();
        }

        public static void ResetModule()
        {
            if(OnResetModule != null)
            {
                OnResetModule();
            }
        }

        /// <summary>
        /// Returns early on null, since the transform is read from the object.
        /// </summary>
        public static void KillTweensForGameObject(GameObject affectedObject)
        {
            if (affectedObject == null)
                return;
            Go.killAllTweensWithTarget(affectedObject.transform);
        }

        public static bool IsCountingForLockdown()
        {
            return appIsCountingForLockDown;
        }

        /// <summary>
        /// Listeners are notified on every call, even when the value does not change.
        /// </summary>
        public static void ActivateCountingForLockdown(bool isActive)
        {
            appIsCountingForLockDown = isActive;

            if(OnChangedCountingForLockdown != null)
            {
                OnChangedCountingForLockdown();
            }
        }

        /// <summary>
        /// Clears the lockdown flag and sets the countdown but does not start it;
        /// ActivateCountingForLockdown(true) does that.
        /// </summary>
        public static void SetTimeLimitForLockDown(float seconds)
        {
            appIsInLockDown = false;
            timeLeftUntilAppLockDown = seconds;
        }

        public static float GetTimeLeftUntilAppLockDown()
        {
            return timeLeftUntilAppLockDown;
        }

        /// <summary>
        /// The value is whole minutes, floored: 119 seconds gives 1. A
        /// negative time gives -1.
        /// </summary>
        public static float GetTimeLeftUntilAppLockDownInMinutes()
        {
            int leftMinutes = Mathf.FloorToInt(timeLeftUntilAppLockDown / 60f);
            if(leftMinutes < 0)
            {
                leftMinutes = -1;
            }
            return leftMinutes;
        }

        /// <summary>
        /// Stops the countdown (which also raises OnChangedCountingForLockdown), raises
        /// OnAppLockDown, plays the clip that matches whether the limit ran out during a module,
        /// and clears both module flags.
        /// </summary>
        public static void SetAppInLockDown()
        {
            Debug.Log("Setting application into lockdown mode!");
            appIsInLockDown = true;
            ActivateCountingForLockdown(false);

            if(OnAppLockDown != null)
            {
                OnAppLockDown();
            }

            if(wasModuleActive)
            {
                audioController.Play(AudioFile.AppLockDown_ActivatedModuleEnd, AudioCategory.Voice);
            }
            else
            {
                audioController.Play(AudioFile.AppLockDown_Activated, AudioCategory.Voice);
            }
            wasModuleActive = false;
            moduleActive = false;

            // Outside the MainMenu scene, every screen is hidden and MainMenu is loaded through
            // the scene transition; inside it, the current screens stay.
            if(!SceneManager.GetActiveScene().name.Equals("MainMenu"))
            {
                DeactivateAllScreens();
                Game.Instance.sceneTransition.LoadScene("MainMenu");
            }
        }

        public static void DeactivateAllScreens()
        {
            foreach(KeyValuePair<string, BaseScreen> screen in ScreenManager.Instance.GetScreens())
            {
                screen.Value.Hide();
            }
        }

        /// <summary>
        /// Lifts the lockdown and leaves the countdown off; a new limit and a new activation are
        /// needed to count again.
        /// </summary>
        public static void DeactivateAppLockDown()
        {
            appIsInLockDown = false;
            ActivateCountingForLockdown(false);
        }

        /// <summary>
        /// Children are destroyed from the last index down. Unity only destroys objects at the end
        /// of the frame, so DetachChildren makes the child count zero at once. A null object only
        /// logs an error.
        /// </summary>
        public static void DestroyAllChildren(GameObject gObj)
        {
            if(gObj != null)
            {
                for(int childIndex = (gObj.transform.childCount - 1); childIndex >= 0; --childIndex)
                {
                    Destroy(gObj.transform.GetChild(childIndex).gameObject);
                }
                gObj.transform.DetachChildren();
            }
            else
            {
                Debug.LogError("GameObject does not exist anymore!");
            }
        }

        /// <summary>
        /// Searches the save game's grid cells one by one and returns the first with matching
        /// coordinates, or null if none match.
        /// </summary>
        public static Cell GetCell(int x, int y)
        {            
            SaveGameBase saveGame = ServiceLocator.Instance.Resolve<ISaveGameService>().Get<SaveGameBase>();
            Cell target = null;
            foreach(Cell cell in saveGame.grid.cells)
            {
                if(cell.x == x && cell.y == y)
                {
                    target = cell;
                    break;
                }
            }
            return target;
        }

        private void OnUgbSceneTransitionIsDone(NextScene scene)
        {
            
        }
    }
}
