/*
 * Asset holding question and answer pairs for the parental check and handing out one of them at
 * random.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Configuration
{
    [CreateAssetMenu(menuName = "Configuration/ParentalControlPasswordConfiguration")]
    public class ParentalControlPasswordConfiguration : ScriptableObject
    {
        [SerializeField]
        private List<ParentalControlMapping> questions = new List<ParentalControlMapping>();

        /// <summary>
        /// Returns null for an empty list; otherwise the integer Range excludes its maximum, so
        /// with 3 questions the index is 0, 1 or 2.
        /// </summary>
        public ParentalControlMapping GetRandomMapping()
        {
            int maxQuestions = questions.Count;
            if (maxQuestions == 0)
            {
                return null;
            }
            int index = UnityEngine.Random.Range(0, maxQuestions);
            return questions[index];
        }
    }

    [System.Serializable]
    public class ParentalControlMapping
    {
        public string question = string.Empty;
        public string answer = string.Empty;
    }
}
