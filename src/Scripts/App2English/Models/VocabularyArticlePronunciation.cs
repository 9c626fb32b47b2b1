 /*
  * Two article pronunciations; Thuh is zero and so the default.
  */
 namespace Scripts.App2English.Models
{
    public enum VocabularyArticlePronunciation
    {
        Thuh,
        Thee
    }
}
