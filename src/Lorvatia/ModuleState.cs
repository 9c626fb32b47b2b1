/*
 * Plain data holder for one module's progress. ModuleController copies its fields into it and
 * restores them from it through GameManager.moduleStates, where the state is keyed by module id.
 * Each property simply reads and writes its backing field.
 */
using Lorvatia.Configuration;

namespace Lorvatia
{
    public class ModuleState
    {
        /// <summary>
        /// Defaults to INVALID. ModuleController neither sets nor reads this field, because it
        /// finds the state by its dictionary key.
        /// </summary>
        protected ModuleConfigId moduleId = ModuleConfigId.INVALID;
        protected Difficulty difficulty;
        protected Difficulty lastDifficulty;
        protected ModuleConfiguration configuration;
        protected ModuleRoundConfiguration roundConfiguration;
        /// <summary>
        /// A value of 0 means no round has started, and LoadModuleState then begins with the intro
        /// instead of resuming a round.
        /// </summary>
        protected int roundCounter;
        protected bool playAudioDifficultyIntro;
        /// <summary>
        /// Restored on load so the time tracked on exit includes the time played before the
        /// restart.
        /// </summary>
        protected float playedSeconds;
        protected bool finishedModule;
        protected bool playingPositivRoundFeedback;

        public ModuleConfigId ModuleId
        {
            get { return moduleId; }
            set { moduleId = value; }
        }

        public Difficulty Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }

        public Difficulty LastDifficulty
        {
            get { return lastDifficulty; }
            set { lastDifficulty = value; }
        }

        public ModuleConfiguration Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        public ModuleRoundConfiguration RoundConfiguration
        {
            get { return roundConfiguration; }
            set { roundConfiguration = value; }
        }

        public int RoundCounter
        {
            get { return roundCounter; }
            set { roundCounter = value; }
        }

        public bool PlayAudioDifficultyIntro
        {
            get { return playAudioDifficultyIntro; }
            set { playAudioDifficultyIntro = value; }
        }

        public float PlayedSeconds
        {
            get { return playedSeconds; }
            set { playedSeconds = value; }
        }

        public bool FinishedModule
        {
            get { return finishedModule; }
            set { finishedModule = value; }
        }

        public bool PlayingPositivRoundFeedback
        {
            get { return playingPositivRoundFeedback; }
            set { playingPositivRoundFeedback = value; }
        }
    }
}
