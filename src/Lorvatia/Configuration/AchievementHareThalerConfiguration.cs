/*
 * Per-module hare thaler time limits, serialized as a list of difficulty and time pairs and turned
 * into a dictionary on request.
 */
using System.Collections.Generic;

namespace Lorvatia.Configuration
{
    [System.Serializable]
    public class ModuleHareThalerConfiguration
    {
        [UnityEngine.SerializeField]
        private List<DifficultyTimeMapping> timeLimitsForHareThaler = new List<DifficultyTimeMapping>();
        private Dictionary<Difficulty, float> timeLimitsDictionary = new Dictionary<Difficulty, float>();

        /// <summary>
        /// Rebuilds the same cached dictionary on every call and returns it, so a dictionary kept
        /// by a caller changes on the next call; a difficulty listed twice makes Add throw an
        /// ArgumentException.
        /// </summary>
        public Dictionary<Difficulty, float> GetTimeLimits()
        {
            timeLimitsDictionary.Clear();
            
            foreach (DifficultyTimeMapping mapping in timeLimitsForHareThaler)
                timeLimitsDictionary.Add(mapping.difficulty, mapping.timeLimit);

            return timeLimitsDictionary;
        }
    }

    [System.Serializable]
    public class DifficultyTimeMapping
    {
        public Difficulty difficulty;
        public float timeLimit = -1;
    }
}
