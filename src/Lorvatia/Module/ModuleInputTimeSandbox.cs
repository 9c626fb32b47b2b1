/*
 * Free play for the time exercise, with no card and no checking. The child moves clock hands or
 * digital places and hears the resulting time, while a background clock in the other format
 * mirrors it. Initialize reads the difficulty from the saved module 3 state and picks the
 * interactive clock, the background clock and the intro clips from it. Static clock and drag
 * events drive UpdateBackgroundClocks and PlayTimeAudio; Awake subscribes them and OnDestroy
 * removes them. The finish button or the header back action loads the module 3 scene, and time
 * spent is summed each frame and reported on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Assets.Scripts.Services;
using Assets.Scripts.Services.Models;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using Lorvatia.Tracking;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Lorvatia.Module {
	public class ModuleInputTimeSandbox : MonoBehaviour, IGameView {
		// -------------------------------------------------------------------
		// -    IGameView
		// -------------------------------------------------------------------
		public string ViewName {
			get { return "ModuleInputTimeSandboxView"; }
		}

		// -------------------------------------------------------------------
		// -    Variables
		// -------------------------------------------------------------------
		[Header("Scene Objects:")]
		[SerializeField]
		protected ClockManager clockManager;

		[SerializeField]
		protected GameObject finishedButtonObject;

		[SerializeField]
		protected AnalogClock analogClock;

		[SerializeField]
		protected DragAndDropLittleHandHandler littleHandHandler;

		[SerializeField]
		protected DigitalClock digitalClock;

		[SerializeField]
		protected SetTimeForAnalogueClock analogueBackgroundClock;

		[SerializeField]
		protected DigitalBackgroundClock digitalBackgroundClock;

		[Header("Intro Audios:")]
		[SerializeField]
		protected List<AudioFile> easyIntroAudios = new List<AudioFile>();

		[SerializeField]
		protected List<AudioFile> mediumIntroAudios = new List<AudioFile>();

		[SerializeField]
		protected List<AudioFile> hardIntroAudios = new List<AudioFile>();

		[SerializeField]
		protected Animator finishButtonAnimator;

		[SerializeField]
		protected Animator bearGlowAnimator;

		// -------------------------------------------------------------------
		// -    Variables private
		// -------------------------------------------------------------------
		[SerializeField]
		protected BackgroundAnimationController backgroundAnimationController;

		protected Difficulty difficulty;

		protected bool isSkipRunning;

		/// <summary>
		/// Starts at -1 because PlayNextIntroAudio increments before indexing, so the first clip
		/// played is index 0.
		/// </summary>
		protected                   int                                                   audioIndex   = -1;

		/// <summary>
		/// Filled in Awake from the three inspector lists; PlayNextIntroAudio looks up the current
		/// difficulty here.
		/// </summary>
		protected                   Dictionary<Difficulty, List<AudioFile>>               introAudiosMapping  = new Dictionary<Difficulty, List<AudioFile>>();

		protected                   Difficulty                                            Difficulty {
			get { return difficulty; }
			set { difficulty = value; }
		}


		/// <summary>
		/// Last hour reported by the little-hand handler. Easy and Medium show it on the background
		/// clock in place of ClockManager.ClockHour; Initialize seeds it from ClockManager.
		/// </summary>
		protected                   int                                                   hour24;

		protected                   bool                                                  firstDragEndDone;

		/// <summary>
		/// Focused time in this scene, reported through tracking in OnDestroy.
		/// </summary>
		protected                   float                                                 playedSeconds;

		// -------------------------------------------------------------------
		// -    Methods: 
		// -------------------------------------------------------------------
		protected void OnDragEnded() {
			// Besides the one-time glow, every finished drag refreshes the background clock and
			// speaks the new time one frame later.
			if (!firstDragEndDone && bearGlowAnimator.gameObject.activeInHierarchy) {
				firstDragEndDone = true;
				bearGlowAnimator.Play("TeddyGlow");
			}
			UpdateBackgroundClocks();
			StartCoroutine(PlayTimeAudioNextFrame());
		}

		private void Awake() {
			audioIndex    = -1;
			isSkipRunning = false;

			introAudiosMapping.Add(Difficulty.Easy, easyIntroAudios);
			introAudiosMapping.Add(Difficulty.Medium, mediumIntroAudios);
			introAudiosMapping.Add(Difficulty.Hard, hardIntroAudios);

			// Tracked with Difficulty.NotSet because the difficulty is only read in Initialize,
			// which Start runs after Awake.
			GameManager.TrackingController.TrackAreaEnter(ModuleConfigId.Module3, TrackingEventPart.Sandbox, Difficulty.NotSet);

			ClockManager.OnTimeChanged += OnTimeChanged;
			ClickHandler.OnClick += OnObjectClicked;

			HeaderBarScreenController.OnGoBack += GoToModule3;

			DragAndDropBigHandHandler.OnDragEnded += OnDragEnded;
			DragAndDropLittleHandHandler.OnDragEnded += OnDragEnded;
			DragAndDropLittleHandHandler.OnChangedAnalogue24 += OnChangedAnalogue24;
			DigitalClockPlace.OnDragEnded += OnDragEnded;

			bearGlowAnimator.gameObject.SetActive(true);
		}

		private void Start() {
			backgroundAnimationController.ActivateAnimations();

			GameManager.DeactivateAllScreens();
			IViewService viewService = ServiceLocator.Instance.Resolve<IViewService>();
			viewService.UpdateHeaderBarElements(this);

			Initialize();
		}

		protected void Update() {
			// Counts only while enabled and focused, and stops adding before the float would
			// overflow.
			if (this.isActiveAndEnabled && GameManager.ApplicationHasFocus() && playedSeconds < float.MaxValue - Time.deltaTime) {
				playedSeconds += Time.deltaTime;
			}
		}
		
		private void OnDestroy() {
			// Reports the time before resetting it and unsubscribing from the same events Awake
			// added.
			GameManager.TrackingController.TrackAreaExit(ModuleConfigId.Module3, TrackingEventPart.Sandbox, playedSeconds);
			playedSeconds = 0;

			ClockManager.OnTimeChanged -= OnTimeChanged;
			ClickHandler.OnClick -= OnObjectClicked;
			HeaderBarScreenController.OnGoBack -= GoToModule3;
			DragAndDropBigHandHandler.OnDragEnded -= OnDragEnded;
			DragAndDropLittleHandHandler.OnDragEnded -= OnDragEnded;
			DragAndDropLittleHandHandler.OnChangedAnalogue24 -= OnChangedAnalogue24;
			DigitalClockPlace.OnDragEnded -= OnDragEnded;
		}

		protected void OnChangedAnalogue24(int hour) {
			hour24 = hour;
		}

		protected void OnTimeChanged(int hour, int minutes) {
			UpdateBackgroundClocks();
		}

		protected void UpdateBackgroundClocks() {
			// Minutes always come from ClockManager. The hour comes from hour24 on Easy and Medium
			// and from ClockManager on Hard or any other difficulty.
			int currentHour = clockManager.ClockHour;
			switch (Difficulty) {
				case Difficulty.Easy:
					currentHour = hour24;
					break;
				case Difficulty.Medium:
					currentHour = hour24;
					break;
			}

			analogueBackgroundClock.SetTimeByHourAndMinutes(currentHour, clockManager.ClockMinutes);
			digitalBackgroundClock.SetTime(currentHour, clockManager.ClockMinutes);
		}

		private IEnumerator PlayTimeAudioNextFrame() {
			// We need to wait a bit until the AngleCalculation is complete
			yield return "wait for next frame";
			PlayTimeAudio();
		}

		protected void PlayTimeAudio() {
			bool playTimeIn24 = false;
			if (Difficulty == Difficulty.Hard) {
				playTimeIn24 = true;
			}

			// Builds hours plus a fraction of an hour, with hour 0 mapped to 24: 14:30 gives 14.5
			// and 0:45 gives 24.75. The 24-hour reading is used only on Hard.
			float hour = clockManager.ClockHour;
			float minutes = clockManager.ClockMinutes / 60.0f;
			if (hour == 0) {
				hour = 24;
			}
			float value = hour + minutes;

			// Stopping the current voice first keeps quick drags from stacking clips. Nothing is
			// spoken if the audio controller lacks ITimeValuesAudioController.
			GameManager.audioController.StopPlayback(AudioCategory.Voice);
			ITimeValuesAudioController timeValuesAudioController = GameManager.audioController as ITimeValuesAudioController;
			if (timeValuesAudioController != null)
				timeValuesAudioController.PlayAudioForTimeValue(value, playTimeIn24, AudioCategory.Voice);
		}

		protected void OnObjectClicked(GameObject clickedObject) {
			// isSkipRunning ignores further presses during the one-second wait; GoToModule3 clears
			// it.
			if (finishedButtonObject == clickedObject && !isSkipRunning) {
				isSkipRunning = true;
				finishButtonAnimator.SetBool("Show", true);
				StartCoroutine(GoToModule3AfterSeconds(1.0f));
			}
		}

		protected void Initialize() {
			audioIndex = -1;
			// The little-hand handler mode always matches the background clock format: Digital on
			// Easy and Medium, Analogue on Hard, INVALID when the difficulty is none of these.
			Difficulty = GameManager.moduleStates[ModuleConfigId.Module3].Difficulty;
			hour24     = clockManager.ClockHour;
			switch (Difficulty) {
				case Difficulty.Easy:
					analogClock.SetEnable(true);
					analogClock.FreezeBigHand(true);

					littleHandHandler.ClockMode = ClockMode.Digital;

					digitalClock.SetEnable(false);

					analogueBackgroundClock.gameObject.SetActive(false);
					digitalBackgroundClock.SetEnable(true);
					break;

				case Difficulty.Medium:
					analogClock.SetEnable(true);
					analogClock.FreezeBigHand(false);

					littleHandHandler.ClockMode = ClockMode.Digital;

					digitalClock.SetEnable(false);

					analogueBackgroundClock.gameObject.SetActive(false);
					digitalBackgroundClock.SetEnable(true);
					break;

				case Difficulty.Hard:
					analogClock.SetEnable(false);
					digitalClock.SetEnable(true);

					littleHandHandler.ClockMode = ClockMode.Analogue;

					analogueBackgroundClock.gameObject.SetActive(true);
					digitalBackgroundClock.SetEnable(false);
					break;

				default:
					analogClock.SetEnable(false);
					digitalClock.SetEnable(false);
					littleHandHandler.ClockMode = ClockMode.INVALID;

					analogueBackgroundClock.gameObject.SetActive(false);
					digitalBackgroundClock.SetEnable(false);
					break;
			}

			PlayNextIntroAudio();
			UpdateBackgroundClocks();
		}

		protected IEnumerator GoToModule3AfterSeconds(float seconds) {
			yield return new WaitForSeconds(seconds);
			finishButtonAnimator.SetBool("Show", false);
			GoToModule3();
		}

		/// <summary>
		/// Also subscribed directly to the header back action. It does nothing while a scene
		/// transition is running.
		/// </summary>
		protected void GoToModule3() {
			if (!Game.Instance.sceneTransition.IsInTransition) {
				isSkipRunning = false;
				GameManager.audioController.StopPlayback(AudioCategory.Voice);
				Game.Instance.sceneTransition.LoadScene("SceneApp1Module3");
			}
		}

		protected void PlayNextIntroAudio() {
			// Each clip's completion callback plays the next clip in the list. The chain ends past
			// the last clip, and a difficulty with no entry plays nothing.
			audioIndex++;

			if (introAudiosMapping.ContainsKey(Difficulty) && audioIndex < introAudiosMapping[Difficulty].Count) {
				AudioFile audioFile = introAudiosMapping[Difficulty][audioIndex];
				GameManager.audioController.Play(audioFile, AudioCategory.Voice, PlayNextIntroAudio);
			}
		}
	}
}
