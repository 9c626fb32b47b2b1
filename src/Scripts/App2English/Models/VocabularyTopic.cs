 /*
  * Three vocabulary topics numbered 0 to 2; TopicState reuses these values.
  */
 namespace Scripts.App2English.Models
{
    public enum VocabularyTopic
    {
        Room,
        Kitchen,
        Garden
    }
}
