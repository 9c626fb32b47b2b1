/*
 * A Unity asset for the image-choice module that stores the next scene name, three feedback audio
 * clips exposed read-only, and the round settings returned to the module base class.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorvatia.Module;

namespace Lorvatia.Configuration
{
    [CreateAssetMenu(menuName = "App2/Module2Configuration")]
    public class App2Module2Configuration : ModuleConfiguration
    {
        [SerializeField] protected string NextSceneName;
        [SerializeField] private AudioClip _findTheAudio;
        [SerializeField] private AudioClip _thatsRightAudio;
        [SerializeField] private AudioClip _thatsWrongAudio;
        [SerializeField] protected List<ModuleRoundConfiguration> RoundConfigurations = new List<ModuleRoundConfiguration>();

        /// <summary>
        /// These are read-only wrappers over the clips assigned in the inspector.
        /// </summary>
        public AudioClip FindTheAudio { get { return _findTheAudio; } }
        public AudioClip ThatsRightAudio { get { return _thatsRightAudio; } }
        public AudioClip ThatsWrongAudio { get { return _thatsWrongAudio; } }

        /// <summary>
        /// ModuleChoseImage loads this scene once its last round is done.
        /// </summary>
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
