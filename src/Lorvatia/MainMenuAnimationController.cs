/*
 * Drives the main menu's ambient animations. Clicks from MainMenuButton arrive as the clicked
 * object's name and set the matching animator trigger; the worker and the doorbell also play a
 * voice-category sound effect. Each frame counts down a random 2 to 7 second delay, then plays one
 * of three idle animations. OnTransitionToLandscape only relays to a static event.
 */
using Assets.Scripts.App2English.Audio;
using Assets.Scripts.Services;
using Lorvatia.Audio;
using Lorvatia.UserInterface;
using UnityEngine;

namespace Lorvatia
{
    public class MainMenuAnimationController : MonoBehaviour
    {
        public delegate void MainMenuAnimationEvent();
        public static event MainMenuAnimationEvent OnTransitionToLandscapeEvent;

        /// <summary>
        /// Starting at -1 means the first random pick is never shifted.
        /// </summary>
        private int lastAutoAnimationIndex = -1;
        /// <summary>
        /// Exclusive upper bound for the integer Random.Range, giving indices 0, 1 and 2 for bird,
        /// butterfly and squirrel.
        /// </summary>
        private int maxRandomIndexPlusOne = 3;
        private float autoAniTimer;
        private float minAutoAniDuration = 2f;
        private float maxAutoAniDuration = 7f;

        public Animator bird2Anim;
        public Animator squirrel;
        public Animator worker;
        public Animator butterfly;
        public Animator ballonAnim;

        private IAudioService _audioService;

        private void Awake()
        {
            MainMenuButton.OnButtonClicked += OnButtonClicked;
            ResetAutoAniTimer();
        }
        private void Start()
        {
            // Resolved in Start; only the worker and doorbell cases use it.
            _audioService = ServiceLocator.Instance.Resolve<IAudioService>();
        }

        private void Update()
        {
            AutoAniTimeStep(Time.deltaTime);
        }

        private void OnDestroy()
        {
            MainMenuButton.OnButtonClicked -= OnButtonClicked;
        }

        private void OnButtonClicked(string colliderName)
        {
            switch (colliderName)
            {
                case "Tree2":
                    // While the bird's action state is already playing on layer 0, further clicks
                    // do not set the trigger.
                    if (!bird2Anim.GetCurrentAnimatorStateInfo(0).IsName("MainMenuBird2"))
                        bird2Anim.SetTrigger("Play");
                    break;
                case "Squirrel":
                    if (!squirrel.GetCurrentAnimatorStateInfo(0).IsName("Squirrel-action"))
                        squirrel.SetTrigger("Play");
                    break;
                case "Worker":
                    if (!worker.GetCurrentAnimatorStateInfo(0).IsName("Worker-action"))
                    {
                        worker.SetTrigger("Play");
                        // The worker's sound plays only when its animation is triggered, not on
                        // every click.
                        _audioService.Get<IApp2AudioController>().Play(App2AudioFile.Effect_Worker, AudioCategory.Voice);
                    }
                    break;
                case "Doorbell":
                    // The doorbell has no animation and plays its sound on every click.
                    _audioService.Get<IApp2AudioController>().Play(App2AudioFile.Effect_Doorbell, AudioCategory.Voice);
                    break;
                case "Butterfly":
                    if (!butterfly.GetCurrentAnimatorStateInfo(0).IsName("Butterfly-action"))
                        butterfly.SetTrigger("Play");
                    break;
                case "Balloon":
                    // The balloon animator is optional, and its trigger is set without a state
                    // check.
                    if (ballonAnim != null)
                        ballonAnim.SetTrigger("Play");
                    break;
                default:
                    break;
            }
        }

        public void OnTransitionToLandscape()
        {
            if (OnTransitionToLandscapeEvent != null) OnTransitionToLandscapeEvent();
        }

        private void ResetAutoAniTimer()
        {
            // The float Random.Range includes both ends, so the delay is between 2 and 7 seconds.
            autoAniTimer = Random.Range(minAutoAniDuration, maxAutoAniDuration);
        }

        private void AutoAniTimeStep(float deltaTime)
        {
            autoAniTimer -= deltaTime;
            if (autoAniTimer <= 0)
            {
                ResetAutoAniTimer();
                PlayAutoAnimation();
            }
        }

        private void PlayAutoAnimation()
        {
            // Avoids repeating the previous animation: if the last index was 2 and 2 is drawn
            // again, it wraps to 0.
            int idx = Random.Range(0, maxRandomIndexPlusOne);
            if (idx == lastAutoAnimationIndex)
            {
                idx = ((idx + 1) % maxRandomIndexPlusOne);
            }

            if (idx == 0)
            {
                bird2Anim.SetTrigger("Play");
            }
            else if (idx == 1)
            {
                butterfly.SetTrigger("Play");
            }
            else if (idx == 2)
            {
                squirrel.SetTrigger("Play");
            }
            lastAutoAnimationIndex = idx;
        }
    }
}
