/*
 * Runs the module 3 tutorial. Each time it is enabled, it resets the clock face to a base pose.
 * When the scene transition finishes, it plays an animation and audio chain chosen by the module's
 * saved difficulty; for medium difficulty the saved pronunciation setting picks one of two chains.
 * When the chain ends, or the skip button is pressed, it waits half a second and loads the module
 * 3 sandbox scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.XUI;
using UnityEngine.UI;
using Lorvatia.Configuration;
using UnityGameBase.Core;
using Assets.Scripts.Services;
using Scripts.App1Uhrzeit.Game;
using Lorvatia.Audio;
using System.Collections;
using Image = UnityGameBase.Core.XUI.Image;

namespace Lorvatia.UserInterface
{
    public class Module3TutorialScreenController : MonoBehaviour
    {
        [Header("Scene Objects:")]
        [SerializeField]
        protected List<GameObject> numberObjects = new List<GameObject>();
        [SerializeField]
        protected List<GameObject> circleObjects = new List<GameObject>();
        [SerializeField]
        protected List<Image> handleObjects = new List<Image>();
        [SerializeField]
        protected GameObject fullHour;
        [SerializeField]
        protected GameObject halfAnHour;

        [Header("General Objects:")]
        [SerializeField]
        protected AnimationAndAudioChain animationAndAudioChain;
        [SerializeField]
        protected Animator finishButtonAnimator;

        [SerializeField]
        protected List<AnimationAndAudioData> easyChainData = new List<AnimationAndAudioData>();
        [SerializeField]
        protected List<AnimationAndAudioData> mediumEastGermanyChainData = new List<AnimationAndAudioData>();
        [SerializeField]
        protected List<AnimationAndAudioData> mediumWestGermanyChainData = new List<AnimationAndAudioData>();
        [SerializeField]
        protected List<AnimationAndAudioData> hardChainData = new List<AnimationAndAudioData>();
        
        /// <summary>
        /// Guards SkipClicked so that repeated taps start only one delayed load. It is cleared on
        /// enable and when the sandbox load begins.
        /// </summary>
        protected bool isSkipRunning;

        private ISaveGameService _saveGameService;
        
        private void Awake()
        {
            _saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
        }

        protected void GoToBaseState()
        {
            Debug.Log("GoToBaseState");
            var showNumbers = true;

            // Without a saved state for this module the numbers stay shown.
            ModuleState state;
            if (GameManager.moduleStates.TryGetValue(ModuleConfigId.Module3, out state) && state.Difficulty == Difficulty.Easy)
                showNumbers = false;

            // Numbers are reset to full scale as well as shown or hidden. Example: a saved Easy
            // difficulty hides them, while Medium, Hard or no saved state shows them.
            foreach (GameObject number in numberObjects)
            {
                number.SetActive(showNumbers);
                number.transform.localScale = Vector3.one;
            }

            foreach (GameObject circle in circleObjects)
            {
                circle.SetActive(false);
            }

            // Handles stay active but become fully transparent, because only their alpha is set to
            // 0 and the color itself is kept.
            foreach (Image handle in handleObjects)
            {
                Color init_color = handle.color;
                init_color.a = 0;
                handle.color = init_color;
            }

            // fullHour and halfAnHour are optional; when present, they are rotated about the z
            // axis to 360 and 0 degrees.
            if(fullHour)
                fullHour.transform.eulerAngles = new Vector3(0,0,360);

            if(halfAnHour)
                halfAnHour.transform.eulerAngles = new Vector3(0,0,0);
        }

        private void HideScreen()
        {
            GetMyScreen().Hide();
        }

        private Module3TutorialScreen GetMyScreen()
        {
            return UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<Module3TutorialScreen>("Module3TutorialScreen");
        }

        private void OnEnable()
        {
            isSkipRunning = false;
            GoToBaseState();
            // Subscribed on enable and removed on disable, so a chain starts only after a
            // transition that finishes while this controller is active.
            Game.Instance.sceneTransition.SceneTransitionIsDone += StartAfterTransition;
        }

        private void OnDisable()
        {
            Game.Instance.sceneTransition.SceneTransitionIsDone -= StartAfterTransition;
        }

        protected void StartAfterTransition(NextScene scene)
        {
            // Without a saved module 3 state there is no difficulty, so no chain starts and only
            // the skip button leads on to the sandbox.
            if (!GameManager.moduleStates.ContainsKey(ModuleConfigId.Module3))
            {
                return;
            }

            // Starts as an empty list, which stays in use if the difficulty matches no case or a
            // medium-difficulty save game isn't returned.
            List<AnimationAndAudioData> chainData = new List<AnimationAndAudioData>();
            switch (GameManager.moduleStates[ModuleConfigId.Module3].Difficulty)
            {
                case Difficulty.Easy:
                    chainData = easyChainData;
                    break;
                case Difficulty.Medium:
                    var saveGame = _saveGameService.Get<App1SaveGame>();
                    if (saveGame != null)
                    {
                        // Example: medium difficulty with West German pronunciation plays
                        // mediumWestGermanyChainData; any other pronunciation plays the East
                        // German chain.
                        if (saveGame.audioPronounciation == AudioPronounciation.WestGerman)
                        {
                            chainData = mediumWestGermanyChainData;
                        }
                        else
                        {
                            chainData = mediumEastGermanyChainData;
                        }
                    }
                    break;
                case Difficulty.Hard:
                    chainData = hardChainData;
                    break;
            }

            // OnChainFinished is the completion callback that leads on to the sandbox.
            animationAndAudioChain.StartChain(chainData, OnChainFinished);
        }

        protected void OnChainFinished()
        {
            Debug.Log("Chain finished.");
            StartCoroutine(GoToModule3SandboxAfterSeconds(0.5f));
        }

        public void SkipClicked()
        {
            if(isSkipRunning)
                return;

            isSkipRunning = true;
            // Shows the finish button during the half-second wait; the coroutine hides it again
            // before loading.
            finishButtonAnimator.SetBool("Show", true);
            StartCoroutine(GoToModule3SandboxAfterSeconds(0.5f));
        }

        protected IEnumerator GoToModule3SandboxAfterSeconds(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            finishButtonAnimator.SetBool("Show", false);
            GoToModule3Sandbox();
        }

        protected void GoToModule3Sandbox()
        {
            // A call made while a transition is running is dropped and leaves isSkipRunning
            // unchanged.
            if (Game.Instance.sceneTransition.IsInTransition)
            {
                return;
            }

            isSkipRunning = false;
            GameManager.audioController.StopPlayback(AudioCategory.Voice);
            // Counting toward lock-down resumes before the sandbox loads.
            GameManager.PauseCountingForLockDown = false;
            Game.Instance.sceneTransition.LoadScene("SceneApp1Module3Sandbox");
        }
    }
}
