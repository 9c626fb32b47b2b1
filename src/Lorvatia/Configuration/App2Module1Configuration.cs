/*
 * A Unity asset, created from the editor menu, that stores the scene to load after this module and
 * the round settings handed to the module base class.
 */
using Lorvatia;
using System.Collections.Generic;
using UnityEngine;
using Lorvatia.Module;

	namespace Lorvatia.Configuration
	{
		[CreateAssetMenu(menuName="App2/Module1Configuration")]
		public class App2Module1Configuration : ModuleConfiguration
		{
			[SerializeField] protected string NextSceneName;
			[SerializeField] protected List<ModuleRoundConfiguration> RoundConfigurations = new List<ModuleRoundConfiguration>();

			public string GetNextSceneName()
			{
				return NextSceneName;
			}

			public override List<ModuleRoundConfiguration> GetBaseRoundConfigurations()
			{
				return RoundConfigurations;
			}
		}
	}
