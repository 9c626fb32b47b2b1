/*
 * Inspector-editable asset holding achievement rules: a list of per-module hare thaler time limits
 * and one bee thaler configuration. The bee configuration holds thresholds for finished modules,
 * consecutive play days and unlocked vocabularies, plus a thaler-to-amount list and the game
 * completions required per difficulty. The list getters return the serialized lists themselves, so
 * a caller that changes them changes the asset's data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Configuration
{
    [CreateAssetMenu(menuName = "General/AchievementConfiguration")]
    public class AchievementConfiguration : ScriptableObject
    {
        [SerializeField]
        private List<ModuleHareThalerConfiguration> hareThalerConfigurations = new List<ModuleHareThalerConfiguration>();

        [SerializeField]
        private BeeThalerConfiguration beeThalerConfiguration = new BeeThalerConfiguration();

        public List<ModuleHareThalerConfiguration> GetHareThalerAchievementConfigurations() { return hareThalerConfigurations; }
        public BeeThalerConfiguration GetBeeThalerAchievementConfiguration() { return beeThalerConfiguration; }
    }

    [System.Serializable]
    public class BeeThalerConfiguration
    {
        [SerializeField]
        private int modulesFinished;

        [SerializeField]
        private int consecutiveDaysPlayed;

        [SerializeField]
        private int vocabulariesUnlocked;

        [SerializeField]
        private List<ThalerMapping> thalerAmounts = new List<ThalerMapping>();

        [SerializeField]
        private List<DifficultyCompletionsMapping> gamesCompleted = new List<DifficultyCompletionsMapping>();

        public List<ThalerMapping> GetThalerAmountMappings() { return thalerAmounts; }
        /// <summary>
        /// Returns the amount from the first mapping for that thaler; -1 means no mapping exists,
        /// so callers must treat it as missing rather than as an amount.
        /// </summary>
        public int GetThalerAmount(AchievementThaler thaler)
        {
            foreach (ThalerMapping mapping in thalerAmounts)
            {
                if (mapping.thaler == thaler)
                    return mapping.amount;
            }

            return -1;
        }

        public int GetModulesFinished() { return modulesFinished; }
        public int GetConsecutiveDaysPlayed() { return consecutiveDaysPlayed; }
        public List<DifficultyCompletionsMapping> GetGamesCompletedPerDifficultyMapping() { return gamesCompleted; }
        /// <summary>
        /// Returns the completions of the first mapping for the difficulty, or 0 when none is
        /// listed, so an unlisted difficulty reads as a requirement of zero.
        /// </summary>
        public int GetGameCompletionsRequiredByDifficulty(Difficulty difficulty)
        {
            foreach (DifficultyCompletionsMapping mapping in gamesCompleted)
            {
                if (mapping.Difficulty == difficulty)
                    return mapping.CompletedGames;
            }

            return 0;
        }

        public int GetVocabulariesUnlocked() { return vocabulariesUnlocked; }
    }

    [System.Serializable]
    public class DifficultyCompletionsMapping
    {
        public Difficulty Difficulty;
        public int CompletedGames;
    }
}
