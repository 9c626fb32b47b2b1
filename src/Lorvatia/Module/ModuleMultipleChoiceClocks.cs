/*
 * Runs the module where a clock card is shown and the player picks the matching rubber clock,
 * either by clicking it or by dropping an object on its magnet. Each round, InitializeModule draws
 * a card without repeats, gives the scene clocks distinct random configurations and may play the
 * task audio. EvaluateResult then checks the pick against the card's task. A correct pick plays
 * feedback and starts the next round; a wrong one rejects the dropped object and records a
 * mistake.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorvatia.Configuration;
using Lorvatia.Audio;

namespace Lorvatia.Module
{
	/// <summary>
	/// Module chooising a rubber clock with the correct time.
	/// </summary>
	public class ModuleMultipleChoiceClocks : ModuleController
	{
		#region public unity inspector fields

		[Header ("Scene Objects:")]

		public GameObject cardObject;

		public List<GameObject> clockObjects = new List<GameObject>();
		#endregion
		#region private fields

		private ClockCard clockCardComponent;

		/// <summary>
		/// Keyed by the clock GameObject, which is what ClockClickHandler and Magnet report; each
		/// clockObjects entry must be distinct, since Dictionary.Add throws on a duplicate key.
		/// </summary>
		private Dictionary<GameObject, Clock> clockComponentsMap = new Dictionary<GameObject, Clock>();

		/// <summary>
		/// Cards not yet shown; refilled from the round configuration only when empty, and cleared
		/// on module reset.
		/// </summary>
		protected List<ClockCardConfiguration> possibleClockCards = new List<ClockCardConfiguration> ();

		/// <summary>
		/// Values of the clocks chosen this round, each held once; EvaluateResult compares against
		/// them for the smallest and biggest tasks.
		/// </summary>
		private List<float> clockValues = new List<float>();

		#endregion


		#region protected properties
		protected Module2Configuration specialConfiguration {
			get {
				return (Module2Configuration)Configuration;
			}
		}

		protected Module2RoundConfiguration specialRoundConfiguration {
			get {
				return (Module2RoundConfiguration)RoundConfiguration;
			}
		}

		#endregion

		#region MonoBehaviour methods

		protected override void Awake()
		{
			base.Awake();

			clockCardComponent = cardObject.GetComponent<ClockCard> ();

			foreach (var clockObject in clockObjects) {
				Clock clockComp = clockObject.GetComponent<Clock> ();
				clockComponentsMap.Add (clockObject, clockComp);
			}
			ClockClickHandler.OnClockClicked += OnClockClicked;
			Magnet.OnMagnetizedObject += OnMagnetizedObject;
		}


		protected override void Update()
		{
			// Waits until no voice is playing, then plays the difficulty intro once.
			if (PlayAudioDifficultyIntro) {
				if (!GameManager.audioController.IsPlaying (AudioCategory.Voice)) {
					PlayAudioDifficultyIntro = false;
					GameManager.audioController.Play(AudioFile.Module2_IntroDifficulty, AudioCategory.Voice);
				}
			}
			base.Update ();
		}


		protected override void OnDestroy()
		{
			ClockClickHandler.OnClockClicked -= OnClockClicked;
			Magnet.OnMagnetizedObject -= OnMagnetizedObject;
			base.OnDestroy ();
		}


		#endregion


		#region protected methods

		protected override void InitializeModule(ModuleState state, bool forceAudioTask = false)
		{
			//create list of cards for unique mechanism (each card appears only once)
			if (possibleClockCards.Count == 0) {
				foreach (var card in specialRoundConfiguration.possibleClockCards) {
					possibleClockCards.Add (card);
				}
			}

			//select a configuration for the shown clock card in this round
			int index = UnityEngine.Random.Range (0, possibleClockCards.Count);

			ClockCardConfiguration randomCardConfiguration = possibleClockCards [index];
			possibleClockCards.RemoveAt (index);

			// Also drops the remaining cards with the same value, so that value is not asked for
			// again before the pool refills.
			RemoveAllCardsWithSimilarValue (randomCardConfiguration);


			//set config and sprite
			clockCardComponent.SetSpecialConfiguration (randomCardConfiguration);

			//hide or show cards mechanism
			if (RoundConfiguration.showCards) {
				// With cards hidden, the task is conveyed by audio alone.
				cardObject.SetActive (true);
			} else {
				Debug.Log ("Card value (only audio): " + randomCardConfiguration.GetCardValue ());
				cardObject.SetActive (false);
			}
			//random rotation
			float randomAngle = UnityEngine.Random.Range (-RandomAngleDegrees, RandomAngleDegrees);

			// Random.Range for floats includes both ends, so the tilt about z lies within plus or
			// minus RandomAngleDegrees.
			Vector3 euler = new Vector3 (0, 0, randomAngle);
			cardObject.transform.localEulerAngles = euler;

			//randomly select configurations for rubber clocks, first clock config must match card config if its a task of value
			bool oneClockValueIsEqualToCard = randomCardConfiguration.GetCardTask () == ClockCardChoice.ValueEqualsClock;
			ChooseRandomClockConfigurations (oneClockValueIsEqualToCard, randomCardConfiguration);

			// In round 1, PlayIntroOnModuleStarted chains the task audio after the intro, so it is
			// only played here from round 2 on.
			if (RoundCounter > 1) { //play task audio at start right after the intro, then when the card is clicked
				PlayAudioForCurrentTask ();
			}
		}


		private void RemoveAllCardsWithSimilarValue(ClockCardConfiguration randomCardConfiguration)
		{
			if (possibleClockCards.Count > 0) {
				// Iterates backward so RemoveAt does not shift indices still to be visited.
				for (int i = possibleClockCards.Count - 1; i >= 0; i--) {
					if (possibleClockCards [i].GetCardValue () == randomCardConfiguration.GetCardValue ()) {
						possibleClockCards.RemoveAt (i);
					}
				}
			}
		}


		protected override void ResetModule(bool showDifficultySelection = true)
		{
			possibleClockCards.Clear ();

			base.ResetModule (showDifficultySelection);
		}


		protected override void StartWithIntro ()
		{
			base.StartWithIntro ();
			BeginTimeTrackingForAchievement ();
		}

		protected void OnClockClicked(GameObject clockGameObject)
		{
			EvaluateResult (clockGameObject);
		}


		/// <summary>
		/// Chooses the random clock configurations for the current round.
		/// </summary>
		/// <param name="oneClockValueHasToMatchCardValue">If set to <c>true</c> one clock value has to match card value.</param>
		/// <param name="randomCardConfig">Random card config.</param>
		private void ChooseRandomClockConfigurations(bool oneClockValueHasToMatchCardValue, ClockCardConfiguration randomCardConfig)
		{
			List<ClockConfiguration> randomClockConfigs = new List<ClockConfiguration> ();

			//vlaues are unique, cant be chosen twice
			clockValues.Clear();

			//create list for choice of rubber clocks
			List<ClockConfiguration> possibleClocks = new List<ClockConfiguration> ();

			foreach (var config in specialRoundConfiguration.possibleClocks) {
				possibleClocks.Add (config);
			}

			//randomly select one clock that has the same value as the card
			if (oneClockValueHasToMatchCardValue) {

				// Starting at a random index and wrapping with modulo visits every clock once, so
				// among several clocks with the card's value a random one is taken; with 4 clocks
				// and a start of 2, the order is 2, 3, 0, 1.
				int startIndex = UnityEngine.Random.Range (0, possibleClocks.Count);
				for (int i=0; i<possibleClocks.Count; i++) {

					//this way we fully traverse  the list (modulo)
					int index = (i + startIndex) % possibleClocks.Count;
					ClockConfiguration clockConfig = possibleClocks [index];

					if (clockConfig.clockValue == randomCardConfig.GetCardValue()) {
						randomClockConfigs.Add (clockConfig);
						clockValues.Add (clockConfig.clockValue);
						possibleClocks.RemoveAt (index);
						break;
					}
				}
			}

			//randomly select clocks until we have as many as there are clockComponentsMap
			for (int j= possibleClocks.Count-1; j>=0; j--) {

				// j only caps the draws at the pool size; each draw removes a clock, and clocks
				// whose value is already used are skipped, so all shown values differ.
				if (randomClockConfigs.Count >= clockComponentsMap.Count) {
					break;
				}

				int configIndex = UnityEngine.Random.Range (0, possibleClocks.Count);
				ClockConfiguration randomclockConfig = possibleClocks [configIndex];
				possibleClocks.RemoveAt (configIndex);
				if (clockValues.Contains (randomclockConfig.clockValue) == false) {
					randomClockConfigs.Add (randomclockConfig);
					clockValues.Add (randomclockConfig.clockValue);
				}
			}

			//assure we have enough
			if (randomClockConfigs.Count == clockComponentsMap.Count) {

				//assign configs to the actual rubber clocks in scene
				foreach (var keyValuePair in clockComponentsMap) {

					Clock clockComponent = keyValuePair.Value;
					// A second random draw places the matching clock at a random scene position.
					int index = UnityEngine.Random.Range (0, randomClockConfigs.Count);
					ClockConfiguration drawnClockConfig = randomClockConfigs [index];
					randomClockConfigs.RemoveAt (index);

					clockComponent.SetRoundDifficulty (Difficulty);
					clockComponent.SetConfig (drawnClockConfig);
				}
			}
			else {
				// In this case the scene clocks keep their previous configurations.
				Debug.LogError ("Not enough clock configurations to pick from!");
			}
		}


		private void OnMagnetizedObject(GameObject magnetObject, GameObject draggedObject, GameObject priorMagnetizedObject)
		{
			EvaluateResult (magnetObject);
		}


		private void EvaluateResult(GameObject magnetObject)
		{
			GameManager.PauseCountingForLockDown = false;

			Clock clickedClockComponent = null;
			// Objects that are not one of the mapped clocks, such as another magnet, are ignored.
			if (clockComponentsMap.ContainsKey (magnetObject)) {
				clickedClockComponent = clockComponentsMap [magnetObject];
			} else { //no clock clicked
				return;
			}

			ClockConfiguration clickedClockConfig = clickedClockComponent.GetConfig ();

			var cardConfig = clockCardComponent.GetSpecialConfiguration ();

			// Starts true, so a task other than the three below counts as correct.
			bool isCorrect = true;

			if (cardConfig.GetCardTask () == ClockCardChoice.ValueEqualsClock) {
				if (cardConfig.GetCardValue () != clickedClockConfig.clockValue) {
					isCorrect = false;
				}
			} else if (cardConfig.GetCardTask () == ClockCardChoice.SmallestClock) {
				// The pick is correct when no shown clock has a smaller value; with 3, 7 and 11,
				// only 3 passes.
				foreach (float val in clockValues) {
					if (clickedClockConfig.clockValue > val) {
						isCorrect = false;
					}
				}
			} else if (cardConfig.GetCardTask () == ClockCardChoice.BiggestClock) {
				// The mirror of the smallest case: with 3, 7 and 11, only 11 passes.
				foreach (float val in clockValues) {
					if (clickedClockConfig.clockValue < val) {
						isCorrect = false;
					}
				}
			}


			if (isCorrect) {

				Debug.Log ("Gut gemacht!");

				// Input stays blocked during feedback; the next round starts from the callback of
				// the voice clip that follows the effect.
				DisableInputScreen.Show(null);

				GameManager.audioController.StopPlayback(AudioCategory.Voice);

				//play pos. feeback first
				GameManager.audioController.Play(AudioFile.Effect_Feedback_Positiv, AudioCategory.Effect, () => { 

					// Read by PlayAudioForCurrentTask when the next round plays its task audio.
					PlayingPositivRoundFeedback = true;
					GameManager.audioController.Play(AudioFile.Module_Generic_CorrectResult, AudioCategory.Voice, () => { 
						StartNewRound (false);
					}, true);

				});


			} else {
				
				Debug.Log ("Das ist leider nicht richtig...");

				GameManager.audioController.Play(AudioFile.Module_Generic_WrongResult, AudioCategory.Voice, null, true);

				// Needs a Magnet on the object or one of its children, including when the pick
				// came from a click.
				Magnet magnetComponent = magnetObject.GetComponentInChildren<Magnet> ();
				magnetComponent.RejectMagnetziedObject ();

				MistakeMadeInCurrentRound ();

			}

		}


		protected override void OnObjectClicked(GameObject clickedObject)
		{
			// Any click clears PauseCountingForLockDown, which the first-time intro sets.
			GameManager.PauseCountingForLockDown = false;
		}


		protected override void OnShowTutorial ()
		{
			base.OnShowTutorial ();
			GameManager.audioController.Play(AudioFile.Module2_Task, AudioCategory.Voice);
		}


		protected override void OnShowTask ()
		{
			base.OnShowTask ();
			PlayAudioForCurrentTask ();
		}


		protected void PlayAudioForCurrentTask()
		{
			GameManager.PauseCountingForLockDown = false;

			if (clockCardComponent != null) {
				// On Easy, the card's own audio is tried first and the value is spoken only if
				// that returns false; on other difficulties the generic task clip plays and the
				// value follows in its callback.
				if (Difficulty == Difficulty.Easy) {
					if (!clockCardComponent.PlayAudio (!PlayingPositivRoundFeedback)) {
						clockCardComponent.PlayAudioForCardValue (!PlayingPositivRoundFeedback);
					}
				}
				else {
					GameManager.audioController.Play (AudioFile.Module2_Task_2, AudioCategory.Voice, 
						() => { 
							clockCardComponent.PlayAudioForCardValue (true);
						},
						!PlayingPositivRoundFeedback);
				}
			}
		}


		protected override void PlayIntroOnModuleStarted()
		{
			if (WasModuleOpenendFirstTime ()) {
				// Cleared again by PlayAudioForCurrentTask, which runs when the intro clip ends.
				GameManager.PauseCountingForLockDown = true;
				GameManager.audioController.Play (AudioFile.Module2_IntroTutorial, AudioCategory.Voice, PlayAudioForCurrentTask);
			} else {
				GameManager.audioController.Play (AudioFile.Module2_Return, AudioCategory.Voice, PlayAudioForCurrentTask);
			}
		}

		#endregion

	}
}
