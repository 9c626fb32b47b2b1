/*
 * Holds a card's ClockCardConfiguration, hands it to the base card as its configuration, and
 * speaks the card's value as a time through the audio controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorvatia.Audio;
using Lorvatia.Configuration;

namespace Lorvatia
{
	/// <summary>
	/// The rubber clock card in game and card selector.
	/// </summary>
	public class ClockCard : BaseCard 
	{

		#region protected fields

		protected ClockCardConfiguration specialConfiguration;


		#endregion


		#region public methods

		public void SetSpecialConfiguration(ClockCardConfiguration newConfig)
		{
			specialConfiguration = newConfig;
			SetConfiguration(GetSpecialConfiguration());
		}

		public ClockCardConfiguration GetSpecialConfiguration()
		{
			return specialConfiguration;
		}

		public override void PlayAudioForCardValue(bool ignoreExisitingCallbacks = false)
		{
			// -1 is the default cardValue of a ClockCardConfiguration, so a card without a value
			// stays silent, as it does when the controller is not an ITimeValuesAudioController.
			if (specialConfiguration.GetCardValue () != -1) {
				var timeAudioController = GameManager.audioController as ITimeValuesAudioController;

				if (timeAudioController != null) {
					timeAudioController.PlayAudioForTimeValue (specialConfiguration.GetCardValue (), false, AudioCategory.Voice, null, ignoreExisitingCallbacks);
				}
			}
		}
		#endregion
	}
}
