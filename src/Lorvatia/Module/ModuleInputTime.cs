/*
 * Runs the set-the-time exercise. Each round it draws a card with a target time from the round
 * configuration, the child sets the interactive clock, and pressing the finish button compares the
 * clock with the card. Difficulty decides which clock is interactive and which format the card
 * shows; on Hard that choice also depends on the round number. Clock time arrives through the
 * static ClockManager.OnTimeChanged event and is cached in clockHour and clockMinutes, which
 * evaluation, card drawing and saved state all read. ShowTutorial writes the remaining pool,
 * current card and clock time to a ModuleStateInputTime before loading the tutorial scene, so
 * InitializeModule can resume the same task later.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Assets.Scripts.Services;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Lorvatia.Module {
	public class ModuleInputTime : ModuleController {
		// -------------------------------------------------------------------
		// -    Public Events
		// -------------------------------------------------------------------
		public delegate void ChangeClockModeEvent(ClockMode clockMode);
		/// <summary>
		/// Raised in InitializeModule with clockModeForCardDisplay, the format the card is shown
		/// in, not the format the child edits.
		/// </summary>
		public static event ChangeClockModeEvent OnSetClockMode;

		// -------------------------------------------------------------------
		// -    Variables
		// -------------------------------------------------------------------
		[Header("Scene Objects:")]
		[SerializeField]
		protected GameObject cardObject;

		[SerializeField]
		protected GameObject finishedButtonObject;

		[SerializeField]
		protected AnalogClock analogClock;

		[SerializeField]
		protected DigitalClock digitalClock;

		[SerializeField]
		protected Animator finishButtonAnimator;

		[SerializeField]
		protected Animator bearGlowAnimator;

		/// <summary>
		/// Taken from cardObject in Awake; it holds the current card configuration, which
		/// EvaluateInput and SaveModuleState read back.
		/// </summary>
		protected ClockTimeCard clockTimeCardComponent;

		/// <summary>
		/// In every branch that sets a real mode, this is the opposite of interactiveClockMode;
		/// both are INVALID when Difficulty is none of Easy, Medium or Hard.
		/// </summary>
		protected ClockMode       clockModeForCardDisplay;

		protected ClockMode       interactiveClockMode;

		/// <summary>
		/// Cards still available in the current pass. Each draw removes the chosen card and every
		/// card with the same time; the list is refilled from the round configuration only once it
		/// is empty.
		/// </summary>
		protected List<ClockTimeCardConfiguration>        possibleClockTimeCards = new List<ClockTimeCardConfiguration>();

		/// <summary>
		/// Holds -99 until ClockManager reports a time or LoadModuleState restores one.
		/// </summary>
		protected                   int               clockHour = -99;

		protected                   int               clockMinutes = -99;

		/// <summary>
		/// Makes the glow play on the first drag only; ResetModule clears it.
		/// </summary>
		protected                   bool            firstDragEndDone;

		/// <summary>
		/// Hard cast, so a configuration of any other type throws here.
		/// </summary>
		protected Module3Configuration   specialConfiguration          { get { return (Module3Configuration)Configuration; } }

		protected Module3RoundConfiguration   specialRoundConfiguration          { get { return (Module3RoundConfiguration)RoundConfiguration; } }

		protected override ModuleState GetNewModuleState() {
			return new ModuleStateInputTime();
		}

		/// <summary>
		/// The pool list is stored by reference, so later draws from possibleClockTimeCards also
		/// change the list held by the saved state.
		/// </summary>
		protected override void SaveModuleState() {
			ModuleStateInputTime state = (ModuleStateInputTime)GetModuleState();
			state.CurrentClockTimeCardConfiguration = clockTimeCardComponent.GetSpecialConfiguration();
			state.PossibleClockTimeCards = possibleClockTimeCards;
			state.ClockHour = clockHour;
			state.ClockMinutes = clockMinutes;

			base.SaveModuleState();
		}

		/// <summary>
		/// Restores only when a valid id has a stored state; the current card is not taken here but
		/// read by InitializeModule from the state it is given.
		/// </summary>
		protected override bool LoadModuleState() {
			if (ModuleConfigId != ModuleConfigId.INVALID && GameManager.moduleStates.ContainsKey(ModuleConfigId)) {
				ModuleStateInputTime state = (ModuleStateInputTime)GameManager.moduleStates[ModuleConfigId];
				possibleClockTimeCards = state.PossibleClockTimeCards;
				clockHour = state.ClockHour;
				clockMinutes = state.ClockMinutes;

				return base.LoadModuleState();
			}

			return false;
		}

		/// <summary>
		/// The four static subscriptions are undone in OnDestroy, because static events would
		/// otherwise keep calling into a destroyed instance.
		/// </summary>
		protected override void Awake() {
			base.Awake();

			// Setup component references
			clockTimeCardComponent = cardObject.GetComponent<ClockTimeCard>();

			ClockManager.OnTimeChanged += OnTimeChanged;
			DragAndDropBigHandHandler.OnDragEnded += OnDragEnded;
			DragAndDropLittleHandHandler.OnDragEnded += OnDragEnded;
			DigitalClockPlace.OnDragEnded += OnDragEnded;
		}

		protected override void Update() {
			// The difficulty intro waits until no voice clip is playing, and clearing the flag
			// first makes it play once.
			if (PlayAudioDifficultyIntro && !GameManager.audioController.IsPlaying(AudioCategory.Voice)) {
				PlayAudioDifficultyIntro = false;
				GameManager.audioController.Play(AudioFile.Module3_IntroDifficulty, AudioCategory.Voice);
			}

			base.Update();
		}

		protected override void OnDestroy() {
			ClockManager.OnTimeChanged -= OnTimeChanged;
			DragAndDropBigHandHandler.OnDragEnded -= OnDragEnded;
			DragAndDropLittleHandHandler.OnDragEnded -= OnDragEnded;
			DigitalClockPlace.OnDragEnded -= OnDragEnded;

			base.OnDestroy();
		}

		/// <summary>
		/// Emptying the pool forces InitializeModule to refill it. The card is cleared with a null
		/// configuration, and the big hand is unfrozen so no Easy setting carries over.
		/// </summary>
		protected override void ResetModule(bool showDifficultySelection = true) {
			possibleClockTimeCards.Clear();
			firstDragEndDone = false;

			analogClock.SetEnable(false);
			analogClock.FreezeBigHand(false);
			digitalClock.SetEnable(false);
			clockTimeCardComponent.SetSpecialConfiguration(null, clockModeForCardDisplay, interactiveClockMode);

			base.ResetModule(showDifficultySelection);
		}

		/// <summary>
		/// A module already opened still counts as new when the current difficulty is not yet
		/// recorded, e.g. opened before on Easy only and now on Medium gives true.
		/// </summary>
		protected override bool WasModuleOpenendFirstTime() {
			bool firstTimeThisModuleWasOpened = base.WasModuleOpenendFirstTime();
			if (Difficulty != Lorvatia.Configuration.Difficulty.NotSet && !firstTimeThisModuleWasOpened) {
				// YesNo module has no difficulty selection, the rest has - so it is only needed in this case
				List<Difficulty> difficultyList = GameManager.modulesAlreadyOpened[ModuleConfigId];
				firstTimeThisModuleWasOpened = !difficultyList.Contains(Difficulty);
			}
			return firstTimeThisModuleWasOpened;
		}

		/// <summary>
		/// Records each difficulty once, which lets WasModuleOpenendFirstTime treat the next
		/// opening at the same difficulty as a return.
		/// </summary>
		protected override void ModuleOpened() {
			base.ModuleOpened();

			// YesNo module has no difficulty selection, the rest has - so we need to do more than just mark the module as opened in this case
			if (Difficulty != Lorvatia.Configuration.Difficulty.NotSet) {
				List<Difficulty> difficultyList = GameManager.modulesAlreadyOpened[ModuleConfigId];
				if (!difficultyList.Contains(Difficulty)) {
					difficultyList.Add(Difficulty);
				}
			}
		}

		/// <summary>
		/// Sets the clock modes and raises OnSetClockMode, refills the pool if empty, tilts the
		/// card, then either draws a fresh card or restores the saved card and clock time.
		/// </summary>
		protected override void InitializeModule(ModuleState state, bool forceAudioTask = false) {
			bearGlowAnimator.gameObject.SetActive(true);
			ModuleStateInputTime stateInputTime = null;
			if (state != null) {
				stateInputTime = (ModuleStateInputTime)state;
			}

			// on Easy start with an Analog clock
			if (Difficulty == Difficulty.Easy) {
				interactiveClockMode   = ClockMode.Analogue;
				clockModeForCardDisplay = ClockMode.Digital;
				analogClock.SetEnable(true);
				analogClock.FreezeBigHand(true);
				digitalClock.SetEnable(false);
			}
			// on Medium use the Analog clock with a movable big hand
			else if (Difficulty == Difficulty.Medium) {
				interactiveClockMode = ClockMode.Analogue;
				clockModeForCardDisplay = ClockMode.Digital;
				analogClock.SetEnable(true);
				analogClock.FreezeBigHand(false);
				digitalClock.SetEnable(false);
			}
			// on Hard it depends the Round you have
			else if (Difficulty == Difficulty.Hard) {
				int roundNumber = GetRoundNumber();
				// A negative analogueClockStartAtRound keeps Hard digital for every round; with 4,
				// rounds 1 to 3 are digital with an analogue card and round 4 onward is analogue.
				if (specialRoundConfiguration.analogueClockStartAtRound >= 0 && roundNumber >= specialRoundConfiguration.analogueClockStartAtRound) {
					interactiveClockMode    = ClockMode.Analogue;
					clockModeForCardDisplay = ClockMode.Digital;
					analogClock.SetEnable(true);
					analogClock.FreezeBigHand(false);
					digitalClock.SetEnable(false);
				}
				else {
					interactiveClockMode    = ClockMode.Digital;
					clockModeForCardDisplay = ClockMode.Analogue;
					analogClock.SetEnable(false);
					digitalClock.SetEnable(true);
				}
			}
			else {
				interactiveClockMode    = ClockMode.INVALID;
				clockModeForCardDisplay = ClockMode.INVALID;
				analogClock.SetEnable(false);
				digitalClock.SetEnable(false);
			}

			if (OnSetClockMode != null) {
				OnSetClockMode(clockModeForCardDisplay);
			}

			// refill list
			if (possibleClockTimeCards.Count == 0) {
				foreach (ClockTimeCardConfiguration clockTimeCardConfiguration in specialRoundConfiguration.possibleClockTimeCards) {
					possibleClockTimeCards.Add(clockTimeCardConfiguration);
				}
			}

			// Tilts the card by a random angle about the z axis, up to RandomAngleDegrees either
			// way.
			float randomAngle = UnityEngine.Random.Range(-RandomAngleDegrees, RandomAngleDegrees);
			Vector3 rotationVector = new Vector3(0, 0, randomAngle);
			cardObject.transform.localEulerAngles = rotationVector;

			// Removing the drawn card and all cards with the same time keeps that time from coming
			// up again until the pool is refilled.
			if (stateInputTime == null || stateInputTime.CurrentClockTimeCardConfiguration == null) {
				int cardIndex = GetRandomCardConfigIndex();
				ClockTimeCardConfiguration cardConfiguration = possibleClockTimeCards[cardIndex];
				possibleClockTimeCards.RemoveAt(cardIndex);

				RemoveAllCardsWithSimilarValue(cardConfiguration);

				clockTimeCardComponent.SetSpecialConfiguration(cardConfiguration, clockModeForCardDisplay, interactiveClockMode);

				if (RoundCounter > 1 || forceAudioTask) {
					// don't play it at the first round here, as it is played be the intro of this module
					PlayAudioForCurrentTask(forceAudioTask);
				}
			}
			else {
				// Restore path: the saved clock time is pushed into the ClockManager on this
				// object so the hands match what was cached before leaving.
				clockTimeCardComponent.SetSpecialConfiguration(stateInputTime.CurrentClockTimeCardConfiguration, clockModeForCardDisplay, interactiveClockMode);

				ClockManager clockManager = gameObject.GetComponent<ClockManager>();
				clockManager.SetTime(clockHour, clockMinutes);

				// Positive feedback was already running when the state was saved, so that round
				// was solved and the next one starts instead of repeating the task.
				if (PlayingPositivRoundFeedback) {
					StartNewRound(PlayingPositivRoundFeedback);
				}
				else {
					PlayAudioForCurrentTask(true);
				}
			}
		}

		protected override void StartNewRound(bool forceAudioTask = false) {
			// On the last round the glow object is deactivated, which also stops OnDragEnded from
			// playing the glow.
			if (RoundCounter >= RoundConfiguration.numberOfRounds) {
				bearGlowAnimator.gameObject.SetActive(false);
			}
			base.StartNewRound(forceAudioTask);
		}

		protected override void StartWithIntro() {
			base.StartWithIntro();
			BeginTimeTrackingForAchievement();
		}

		/// <summary>
		/// Starts at a random index and walks the list circularly, e.g. with 4 cards and start 2 it
		/// tests 2, 3, 0, 1, returning the first card whose time differs from the clock. Hours are
		/// compared modulo 12, so a 15:30 card counts as equal to a clock at 3:30.
		/// </summary>
		private int GetRandomCardConfigIndex() {
			// try to find configuration with different clock value
			int cardIndex = UnityEngine.Random.Range(0, possibleClockTimeCards.Count);
			for (int i = 0; i < possibleClockTimeCards.Count; i++) {
				int currentTestCardIndex = (cardIndex + i) % possibleClockTimeCards.Count;
				ClockTimeCardConfiguration cardConfiguration = possibleClockTimeCards[currentTestCardIndex];

				int clockTimeCardHour = cardConfiguration.GetHour() % 12;
				int clockTimeCardMinutes = cardConfiguration.GetMinutes();
				int clockManagerHour = clockHour % 12;
				int clockManagerMinutes = clockMinutes;
				if (clockTimeCardHour == clockManagerHour && clockTimeCardMinutes == clockManagerMinutes) {
					// Continue on equal clock types and values
					continue;
				}
				return currentTestCardIndex;
			}
			// all have the same value - so use the first one
			return 0;
		}

		private void RemoveAllCardsWithSimilarValue(ClockTimeCardConfiguration randomCardConfiguration) {
			if (possibleClockTimeCards.Count <= 0) {
				return;
			}

			// Walks backwards so RemoveAt does not shift items not yet visited. A card is removed
			// when its hour is equal or exactly 12 apart and its minutes match, so drawing 15:30
			// removes remaining 3:30 and 15:30 cards.
			for (int i = possibleClockTimeCards.Count - 1; i >= 0; i--) {
				if (possibleClockTimeCards[i].GetHour() == randomCardConfiguration.GetHour() || possibleClockTimeCards[i].GetHour() == randomCardConfiguration.GetHour() - 12 || possibleClockTimeCards[i].GetHour() == randomCardConfiguration.GetHour() + 12) {
					if (possibleClockTimeCards[i].GetMinutes() == randomCardConfiguration.GetMinutes()) {
						possibleClockTimeCards.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Shows the finish button animation and resets its flag one second later through the
		/// coroutine.
		/// </summary>
		private void SetFinishAnimation() {
			finishButtonAnimator.SetBool("Show", true);
			StartCoroutine(ResetFinishAnimationAfterSeconds(1.0f));
		}

		private IEnumerator ResetFinishAnimationAfterSeconds(float seconds) {
			yield return new WaitForSeconds(seconds);

			finishButtonAnimator.SetBool("Show", false);
		}

		/// <summary>
		/// Keeps the latest clock time that EvaluateInput, GetRandomCardConfigIndex and
		/// SaveModuleState read.
		/// </summary>
		protected void OnTimeChanged(int hour, int minutes) {
			clockHour = hour;
			clockMinutes = minutes;
		}

		protected void OnDragEnded() {
			// Plays only while the glow object is active, so once StartNewRound hides it on the
			// last round, drags no longer trigger it.
			if(!firstDragEndDone && bearGlowAnimator.gameObject.activeInHierarchy) {
				firstDragEndDone = true;
				bearGlowAnimator.Play("TeddyGlow");
			}
		}

		/// <summary>
		/// Compares hours modulo 12 and minutes exactly, so a 14:45 card accepts a clock at 2:45.
		/// </summary>
		protected void EvaluateInput() {
			if (clockTimeCardComponent == null) {
				return;
			}

			try {
				ClockTimeCardConfiguration clockTimeCardConfiguration = clockTimeCardComponent.GetSpecialConfiguration();

				int currentHour = clockHour%12;
				int shouldHaveHour = clockTimeCardConfiguration.GetHour()%12;

				if (currentHour == shouldHaveHour && clockMinutes == clockTimeCardConfiguration.GetMinutes()) {
					Debug.Log("Gut gemacht!");

					// On success input is blocked, and PlayingPositivRoundFeedback is set before
					// the voice line, so a state saved during the feedback makes InitializeModule
					// skip to the next round. The next round starts only when the voice clip
					// finishes.
					DisableInputScreen.Show(null);

					GameManager.audioController.StopPlayback(AudioCategory.Voice);
					GameManager.audioController.Play(AudioFile.Effect_Feedback_Positiv, AudioCategory.Effect, delegate {
						PlayingPositivRoundFeedback = true;
						GameManager.audioController.Play(AudioFile.Module_Generic_CorrectResult, AudioCategory.Voice, delegate {
							StartNewRound();
						}, true);
					});
				}
				else {
					Debug.Log("Das ist leider nicht richtig...");
					GameManager.audioController.Play(AudioFile.Module_Generic_WrongResult, AudioCategory.Voice, null, true);
					// A wrong answer only plays feedback and records the mistake; the card stays
					// so the child can retry.
					MistakeMadeInCurrentRound();
				}
			}
			catch (NullReferenceException ex) {
				Debug.LogError("ModuleInputTime::EvaluateInput: NullReferenceException with message " + ex.Message);
			}
		}

		protected override void OnObjectClicked(GameObject clickedObject) {
			try {
				// Only the finish button counts. Its animation plays before evaluation, for right
				// and wrong answers alike.
				if (finishedButtonObject == clickedObject) {
					SetFinishAnimation();
					EvaluateInput();
				}
			}
			catch (NullReferenceException ex) {
				Debug.LogError("ModuleInputTime::OnObjectClicked: NullReferenceException with message " + ex.Message);
			}
		}

		protected override void ShowTutorial() {
			// Does nothing during a scene transition. Otherwise it saves the state before loading
			// so the module can resume the same card and clock time on return.
			if (!Game.Instance.sceneTransition.IsInTransition) {
				SaveModuleState();
				GameManager.audioController.StopPlayback(AudioCategory.Voice);
				Game.Instance.sceneTransition.LoadScene("Module3TutorialScene");
			}
		}

		protected override void OnShowTutorial() {
			base.OnShowTutorial();
			ShowTutorial();
		}

		protected override void OnShowTask() {
			base.OnShowTask();
			// Forced, so Hard also repeats its task line outside the rounds where it would
			// normally play.
			PlayAudioForCurrentTask(true);
		}

		// -------------------------------------------------------------------
		// -    Audio with Callbacks
		// -------------------------------------------------------------------
		protected override void PlayIntroOnModuleStarted() {
			// A returning player hears the return clip first, and its completion callback then
			// runs PlayIntro.
			if(!WasModuleOpenendFirstTime()) {
				GameManager.audioController.Play(AudioFile.Module3_Intro_Return, AudioCategory.Voice, PlayIntro);
			}
			else {
				PlayIntro();
			}
		}

		/// <summary>
		/// Easy and Medium play their intro and then the task through the callback; Hard goes
		/// straight to the task.
		/// </summary>
		protected void PlayIntro() {
			if (Difficulty == Difficulty.Easy) {
				GameManager.audioController.Play(AudioFile.Module3_Intro_Easy, AudioCategory.Voice, PlayAudioForCurrentTaskCallbackHandler);
			}
			else if (Difficulty == Difficulty.Medium) {
				GameManager.audioController.Play(AudioFile.Module3_Intro_Medium, AudioCategory.Voice, PlayAudioForCurrentTaskCallbackHandler);
			}
			// else Hard -> no additional intro for hard
			else {
				PlayAudioForCurrentTask();
			}
		}

		/// <summary>
		/// Parameterless adapter used as a completion callback, because a method with an optional
		/// parameter does not convert to a parameterless delegate.
		/// </summary>
		protected void PlayAudioForCurrentTaskCallbackHandler() {
			PlayAudioForCurrentTask();
		}

		protected void PlayAudioForCurrentTask(bool force = false) {
			if (clockTimeCardComponent == null) {
				return;
			}

			// Play Audio for Easy and Module: It uses the built in clock type like CuckooClock or WristWatch
			if (Difficulty == Difficulty.Easy) {
				// we have no easy audio task, so just play time audio with queue if no effect is playing as postrive effect
				if(!clockTimeCardComponent.PlayAudio(!PlayingPositivRoundFeedback)) {
					GameManager.audioController.Play(AudioFile.Module3_Task, AudioCategory.Voice, PlayAudioForTimeValue, !PlayingPositivRoundFeedback);
				}
			}
			else if (Difficulty == Difficulty.Medium) {
				GameManager.audioController.Play(AudioFile.Module3_Task, AudioCategory.Voice, PlayAudioForTimeValue, !PlayingPositivRoundFeedback);
			}

			// Play Audio for Hard: It depends on the used clock type via StartRound
			else {
				int roundNumber = GetRoundNumber();
				// Hard speaks its task only when forced, in round 1, or in the round where the
				// analogue clock takes over; Task_1 goes with the digital input and Task_2 with
				// the analogue input.
				if(force || roundNumber == 1 || roundNumber == specialRoundConfiguration.analogueClockStartAtRound) {
					if (interactiveClockMode == ClockMode.Digital) {
						// for Round 1 play voice without queue - for all other round with queue
						GameManager.audioController.Play(AudioFile.Module3_Task_1, AudioCategory.Voice, PlayAudioForTimeValue, !PlayingPositivRoundFeedback);
					}
					else {
						// for Round 1 play voice without queue - for all other round with queue
						GameManager.audioController.Play(AudioFile.Module3_Task_2, AudioCategory.Voice, PlayAudioForTimeValue, !PlayingPositivRoundFeedback);
					}
				}
			}
		}

		protected void PlayAudioForTimeValue() {
			// Hard never speaks the card's time value, so the child must read it from the card.
			if (Difficulty == Difficulty.Hard) {
				return;
			}

			if (clockTimeCardComponent == null) {
				return;
			}

			clockTimeCardComponent.PlayAudioForCardValue(true);
		}
	}
}
