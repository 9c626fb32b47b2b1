/*
 * A card that takes its id, picture, audio and article pronunciation from a vocabulary, and picks
 * a frame sprite based on the vocabulary's topic.
 */
using Scripts.App2English.Models;
using UnityEngine;

namespace Lorvatia
{
    internal class VocabularyCard : VocabularyItem
    {
        [SerializeField] private SpriteRenderer _image;
        [SerializeField] private Sprite _frameRoom;
        [SerializeField] private Sprite _frameFood;
        [SerializeField] private Sprite _frameAnimals;

        public VocabularyIdentifier Id { get; private set; }
        public VocabularyArticlePronunciation ArticlePronunciation { get; private set; }

        public override void SetVocabulary(IVocabulary vocabulary)
        {
            Id = vocabulary.Id;
            _image.sprite = vocabulary.Image;
            AudioClip = vocabulary.AudioClip;
            ArticlePronunciation = vocabulary.ArticlePronunciation;

            // Room uses the room frame, Kitchen the food frame, and any other topic the animals
            // frame; the chosen frame goes into the inherited Sprite property.
            Sprite frame = vocabulary.Topic == VocabularyTopic.Room
                ? _frameRoom
                : vocabulary.Topic == VocabularyTopic.Kitchen ? _frameFood : _frameAnimals;

            Sprite = frame;
        }
    }
}
