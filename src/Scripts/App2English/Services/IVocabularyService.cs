 /*
  * Service contract for listing Vocabulary objects, updating a single one, and reading the
  * knowledge points saved for a given vocabulary.
  */
 using Assets.Scripts.Services;
using Scripts.App2English.Models;
using Scripts.App2English.Models.Collision;
using System.Collections.Generic;

namespace Scripts.App2English.Services
{
    public interface IVocabularyService : IService
    {
        List<Vocabulary> GetAll();

        void Update(Vocabulary vocabulary);
        float GetSavedKnowledgePointsOfVocabulary(Vocabulary vocabulary);
    }
}
