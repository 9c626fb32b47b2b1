/*
 * Read-only source exposing the list of vocabulary data entries.
 */
using System.Collections.Generic;

namespace Lorvatia.App2English.Configuration
{
    public interface IVocabularyDatabase
    {
        List<VocabularyData> Vocabularies { get; }
    }
}
