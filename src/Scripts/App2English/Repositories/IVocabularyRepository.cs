 /*
  * Vocabulary data repository contract that extends the generic repository with a GetAll
  * enumeration.
  */
 using Lorvatia.App2English.Configuration;
using System.Collections.Generic;

namespace Scripts.App2English.Repositories
{
    public interface IVocabularyRepository : IRepository<VocabularyData>
    {
        // Liefert alle Vokabeln
        IEnumerable<VocabularyData> GetAll();
    }
}
