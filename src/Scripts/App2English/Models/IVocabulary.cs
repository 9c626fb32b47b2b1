 /*
  * Contract for one vocabulary entry: its name, identifier, topic, group, article pronunciation,
  * image and audio clip, plus cloze text and settable per-game mistake and knowledge-point values.
  */
 using Scripts.App2English.Models.Collision;
using Scripts.App2English.Services;
using UnityEngine;

namespace Scripts.App2English.Models
{
public interface IVocabulary
{
    #region Properties

    string Name { get; set; }

    VocabularyIdentifier Id { get; set; }

    VocabularyTopic Topic { get; set; }

    VocabularyGroup Group { get; set; }

    VocabularyArticlePronunciation ArticlePronunciation { get; set; }

    Sprite Image { get; set; }

    AudioClip AudioClip { get; set; }

    string Cloze { get; set; }
    bool MistakeInCurrentGame { get; set; }
    float KnowledgePoints { get; set; } 

    #endregion Properties
}
}
