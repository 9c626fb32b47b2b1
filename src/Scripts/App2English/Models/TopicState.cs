 /*
  * Reuses the VocabularyTopic values 0 to 2, so casts between the two keep the topic; None adds 3.
  */
 namespace Scripts.App2English.Models
{
public enum TopicState
{
    Room = VocabularyTopic.Room,
    Kitchen = VocabularyTopic.Kitchen,
    Garden = VocabularyTopic.Garden,
    None = 3
}
}
