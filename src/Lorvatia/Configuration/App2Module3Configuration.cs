/*
 * A Unity asset that holds two feedback clips, the round settings passed to the module base class,
 * and an array of starting scene names read by index.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorvatia.Module;

namespace Lorvatia.Configuration
{
    [CreateAssetMenu(menuName = "App2/Module3Configuration")]
    public class App2Module3Configuration : ModuleConfiguration
    {
        [SerializeField] private AudioClip _wellDoneAudio;
        [SerializeField] private AudioClip _notRightAudio;
        [SerializeField] protected List<ModuleRoundConfiguration> RoundConfigurations = new List<ModuleRoundConfiguration>();
        /// <summary>
        /// It starts with three entries. GetFirstSceneName indexes it directly, so an index outside
        /// the array's current length throws IndexOutOfRangeException.
        /// </summary>
        [SerializeField] private string[] _firstSceneNames = new string[3];

        public AudioClip WellDoneAudio { get { return _wellDoneAudio; } }
        public AudioClip NotRightAudio { get { return _notRightAudio; } }

        public override List<ModuleRoundConfiguration> GetBaseRoundConfigurations()
        {
            return RoundConfigurations;
        }

        public string GetFirstSceneName(int topicIndex)
        {
            return _firstSceneNames[topicIndex];
        }
    }
}
