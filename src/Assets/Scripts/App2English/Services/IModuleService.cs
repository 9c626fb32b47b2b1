/*
 * Declares the service that supplies vocabularies, records per-vocabulary answers as correct or
 * not, and holds the current difficulty and topic state. Callers pick the topic and module with
 * SetTopic and SetModule, and the played-before queries ask about the current topic module. It
 * also filters duplicate vocabulary groups and loads background sprites by index.
 */
using System.Collections.Generic;
using Assets.Scripts.Services;
using Lorvatia.Configuration;
using Scripts.App2English.Models;
using UnityEngine;

namespace Assets.Scripts.App2English.Services
{
    public interface IModuleService : IService
    {

        List<Vocabulary> GetVocabularies();

        Difficulty Difficulty { get; }
        TopicState TopicState { get; }

        List<Vocabulary> FilterDuplicateVocabularyGroups(List<Vocabulary> vocabularies);

        void UpdateVocabularyProgress(VocabularyIdentifier id, bool correct);
        void UpdateVocabulariesTracking();
        
        void ChangeDifficulty(Difficulty difficulty);

        void SetTopic(VocabularyTopic topic);

        void SetModule(ModuleConfigId module);

        bool WasCurrentTopicModulePlayedBefore();
        bool WasCurrentTopicModulePlayedBeforeOnlyOnce();

        Sprite LoadBackgroundImage(int index);
    }
}
