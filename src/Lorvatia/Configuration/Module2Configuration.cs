/*
 * A module-2 settings asset with one round configuration per round; each round lists the clock
 * cards that may be shown and the rubber clocks that may be offered as choices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Configuration
{
	[CreateAssetMenu(menuName="App1/Module2Configuration")]
	public class Module2Configuration : ModuleConfiguration {

		#region protected fields

		/// <summary>
		/// The round configurations with a list of possible cards to choose from.
		/// </summary>
		[SerializeField]
		protected List<Module2RoundConfiguration> roundConfigurations = new List<Module2RoundConfiguration> ();

		#endregion


		#region public methods

		public List<Module2RoundConfiguration> GetRoundConfigurations()
		{
			return roundConfigurations;
		}


		public override List<ModuleRoundConfiguration> GetBaseRoundConfigurations ()
		{
			// A new list is built because List<Module2RoundConfiguration> cannot be returned as
			// List<ModuleRoundConfiguration>; changing the returned list leaves
			// roundConfigurations untouched.
			var retVal = new List<ModuleRoundConfiguration>();

			foreach (var rc in GetRoundConfigurations()) {
				retVal.Add (rc);
			}

			return retVal;
		}

		#endregion
	}


	[Serializable]
	public class Module2RoundConfiguration : ModuleRoundConfiguration
	{
		
		public List<ClockCardConfiguration> possibleClockCards = new List<ClockCardConfiguration> ();

		public List<ClockConfiguration> possibleClocks = new List<ClockConfiguration> ();

	}
}
