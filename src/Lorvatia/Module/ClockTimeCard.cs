/*
 * A module-3 card that shows a ClockTimeCardConfiguration's time on either an analog or a digital
 * face and speaks it. SetSpecialConfiguration must run before PlayAudioForCardValue, since it
 * stores both the configuration and the interactive clock mode that picks the spoken format.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorvatia.Audio;
using Lorvatia.Configuration;

namespace Lorvatia.Module
{
	/// <summary>
	/// This class is used for the clock time cards in Module 3
	/// </summary>
	public class ClockTimeCard : BaseCard 
	{

		#region Protected fields

		[SerializeField]
		protected SetTimeForAnalogueClock analogueClock;

		[SerializeField]
		protected DigitalBackgroundClock digitalClock;

		protected ClockTimeCardConfiguration specialConfiguration;
		/// <summary>
		/// backgroundClockMode picks the face drawn on the card; interactiveClockMode only picks
		/// the spoken format.
		/// </summary>
		protected ClockMode backgroundClockMode;
		protected ClockMode interactiveClockMode;

		#endregion

		#region public methods

		public void SetSpecialConfiguration(ClockTimeCardConfiguration newConfig, ClockMode newBackgroundClockMode, ClockMode newInteractiveClockMode)
		{
			specialConfiguration = newConfig;
			SetConfiguration(GetSpecialConfiguration());

			backgroundClockMode = newBackgroundClockMode;
			interactiveClockMode = newInteractiveClockMode;

			// A face is shown only if its mode matches, a configuration is set and that face is
			// assigned; Unity's bool check on the config also fails for a destroyed asset.
			// Otherwise both faces are hidden.
			if(backgroundClockMode == ClockMode.Digital && GetSpecialConfiguration() && digitalClock) {
				if (analogueClock) {
					analogueClock.gameObject.SetActive(false);
				}

				digitalClock.SetTime (GetSpecialConfiguration ().GetHour (), GetSpecialConfiguration ().GetMinutes ());
				digitalClock.SetEnable(true);
			}
			else if (backgroundClockMode == ClockMode.Analogue && GetSpecialConfiguration() && analogueClock) {
				analogueClock.SetTimeByHourAndMinutes (GetSpecialConfiguration ().GetHour (), GetSpecialConfiguration ().GetMinutes ());
				analogueClock.gameObject.SetActive(true);

				if (digitalClock) {
					digitalClock.SetEnable(false);
				}
			}
			else {
				if (analogueClock) {
					analogueClock.gameObject.SetActive (false);
				}
				
				if (digitalClock) {
					digitalClock.SetEnable(false);
				}
			}
		}


		public ClockTimeCardConfiguration GetSpecialConfiguration()
		{
			return specialConfiguration;
		}
        
		public override void PlayAudioForCardValue(bool ignoreExisitingCallbacks = false)
		{
			// -1 is the default timeValue, so a card without a time set stays silent.
			if (specialConfiguration.GetTimeValue() != -1) {
				bool useDigitalFormat = false;

				if (interactiveClockMode == ClockMode.Digital) {
					useDigitalFormat = true;
				}
				
				var timeAudioController = GameManager.audioController as ITimeValuesAudioController;
				
				if (timeAudioController != null) {
					timeAudioController.PlayAudioForTimeValue (specialConfiguration.GetTimeValue (), useDigitalFormat, AudioCategory.Voice, null, ignoreExisitingCallbacks);
				}
			}
		}
		#endregion
	}
}
