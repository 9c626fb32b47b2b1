/*
 * Holds a ScriptableObject's list of per-round settings, created from the editor menu. The list is
 * returned either as its own type or, through GetBaseRoundConfigurations, as the base round type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lorvatia.Configuration
{
	[CreateAssetMenu(menuName = "App1/Module3Configuration")]
	public class Module3Configuration : ModuleConfiguration
	{
		[SerializeField]
		protected List<Module3RoundConfiguration> roundConfigurations = new List<Module3RoundConfiguration>();

		public List<Module3RoundConfiguration> GetRoundConfigurations()
		{
			return this.roundConfigurations;
		}

		/// <summary>
		/// Builds a new list on every call, so callers may add or remove entries without changing
		/// the serialized list. The round objects in it are the same instances, because they are
		/// class references.
		/// </summary>
		public override List<ModuleRoundConfiguration> GetBaseRoundConfigurations()
		{
			List<ModuleRoundConfiguration> result = new List<ModuleRoundConfiguration>();
			foreach (Module3RoundConfiguration item in this.GetRoundConfigurations())
			{
				result.Add(item);
			}
			return result;
		}
    }

	[System.Serializable]
	public class Module3RoundConfiguration : ModuleRoundConfiguration
	{
		[Header("The first round is 1 (not 0)")]
		public int analogueClockStartAtRound = -1;
        public List<ClockTimeCardConfiguration> possibleClockTimeCards = new List<ClockTimeCardConfiguration>();
	}
}
