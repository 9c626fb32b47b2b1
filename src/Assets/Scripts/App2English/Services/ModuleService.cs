using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.EventMessages;
using Assets.Scripts.Services;
using Assets.UnityLib.EventAggregator;
using Lorvatia;
using Lorvatia.Configuration;
using Scripts.App2English.Game;
using Scripts.App2English.Models;
using Scripts.App2English.Services;
using UnityEngine;

namespace Assets.Scripts.App2English.Services
{
    /// <summary>
    /// Keeps the difficulty, the topic and its words across the topic's three scenes, and the
    /// words' knowledge points and the topic modules' play counts in the save game. A topic opened
    /// from the menu is tracked as entered.
    /// </summary>
    public class ModuleService : IModuleService, ISubscriber<GotoModuleMessage>
    {
        private readonly IVocabularyService _vocabularyService;
        private readonly ISaveGameService _saveGameService;
        private List<Vocabulary> _vocabularies;
        private ModuleConfigId _module;

        public Difficulty Difficulty { get; private set; }
        public TopicState TopicState { get; private set; }
        public bool IsActive { get { return true; } }

        public ModuleService(IVocabularyService vocabularyService, ISaveGameService saveGameService)
        {
            _vocabularyService = vocabularyService;
            _saveGameService = saveGameService;
            TopicState = TopicState.None;
            EventAggregator.Instance.Subscribe(this);
        }

        public void HandleMessage(GotoModuleMessage message)
        {
            GameManager.TrackingController.TrackTopicEnter((TopicState)message.ModuleIndex);
        }

        /// <summary>
        /// The words chosen when the topic was set; the list is a copy, so callers may shuffle it.
        /// </summary>
        public List<Vocabulary> GetVocabularies()
        {
            return new List<Vocabulary>(_vocabularies);
        }

        /// <summary>
        /// A group is a place in the scene, so one word of each group is kept, chosen at random.
        /// </summary>
        public List<Vocabulary> FilterDuplicateVocabularyGroups(List<Vocabulary> vocabularies)
        {
            return vocabularies.GroupBy(v => v.Group).Select(g => g.ElementAt(Random.Range(0, g.Count()))).ToList();
        }

        /// <summary>
        /// A right answer gives a point, a wrong one takes one, down to 0; a word with points is
        /// active.
        /// </summary>
        public void UpdateVocabularyProgress(VocabularyIdentifier id, bool correct)
        {
            Vocabulary vocabulary = _vocabularies.Find(v => v.Id == id);
            if (vocabulary == null)
            {
                return;
            }

            if (correct && vocabulary.KnowledgePoints <= 0f)
            {
                GameManager.TrackingController.TrackVocabularyActivated(id);
            }
            vocabulary.KnowledgePoints = Mathf.Max(0f, vocabulary.KnowledgePoints + (correct ? 1f : -1f));
            _vocabularyService.Update(vocabulary);
        }

        public void UpdateVocabulariesTracking()
        {
            List<Vocabulary> vocabularies = _vocabularyService.GetAll();
            int activeWords = vocabularies.Count(v => v.KnowledgePoints > 0f);
            GameManager.TrackingController.TrackActiveWords(activeWords);
            GameManager.TrackingController.TrackInactiveWords(vocabularies.Count - activeWords);
        }

        public void ChangeDifficulty(Difficulty difficulty)
        {
            Difficulty = difficulty;
        }

        public void SetTopic(VocabularyTopic topic)
        {
            TopicState = (TopicState)topic;
            _vocabularies = FilterDuplicateVocabularyGroups(_vocabularyService.GetAll().FindAll(v => v.Topic == topic));
        }

        /// <summary>
        /// Counts a play of the module in the current topic.
        /// </summary>
        public void SetModule(ModuleConfigId module)
        {
            _module = module;
            GetCurrentTopicModulePlays().plays++;
        }

        public bool WasCurrentTopicModulePlayedBefore()
        {
            return GetCurrentTopicModulePlays().plays > 1;
        }

        public bool WasCurrentTopicModulePlayedBeforeOnlyOnce()
        {
            return GetCurrentTopicModulePlays().plays == 2;
        }

        public Sprite LoadBackgroundImage(int index)
        {
            return Resources.Load<Sprite>("App2/Background" + (TopicState)index);
        }

        private TopicModulePlays GetCurrentTopicModulePlays()
        {
            List<TopicModulePlays> saved = _saveGameService.Get<App2SaveGame>().topicModulePlays;
            TopicModulePlays plays = saved.Find(p => p.topic == TopicState && p.module == _module);
            if (plays == null)
            {
                plays = new TopicModulePlays { topic = TopicState, module = _module };
                saved.Add(plays);
            }
            return plays;
        }
    }
}
