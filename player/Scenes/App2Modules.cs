// The App2 exercise module scenes: per topic the find-items scene, then the shared choose-image and
// place-letters scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvatia;
using Lorvatia.App2English.Configuration;
using Lorvatia.Configuration;
using Lorvatia.Module;
using Lorvatia.Util;
using Lorvitra.Util;
using Scripts.App2English.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Player.Kit;

namespace Player.Scenes
{
    public static class App2Modules
    {
        /// <summary>The module configurations the ConfigurationManager loads, by id, and their Resources paths.</summary>
        public static readonly ModuleConfigId[] ConfigIds = { ModuleConfigId.Module1, ModuleConfigId.Module2, ModuleConfigId.Module3 };
        public static readonly string[] ConfigPaths = { "App2/App2Module1Configuration", "App2/App2Module2Configuration", "App2/App2Module3Configuration" };

        static readonly Type VocabularyCard = Type.GetType("Lorvatia.VocabularyCard, LearningApps");
        static readonly Type VocabularyLetterCard = Type.GetType("Lorvitra.VocabularyLetterCard, LearningApps");
        /// <summary>The longest word's letters, and the words of a game: one per group of a topic.</summary>
        const int LetterCards = 9, WordsPerGame = 8;

        /// <summary>Registers the builders of the module scenes.</summary>
        public static void Register(GameManager.App app)
        {
            foreach (VocabularyTopic topic in Enum.GetValues(typeof(VocabularyTopic)))
                SceneManager.Register("SceneApp2" + topic + "Module1", () => FindItems(topic));
            SceneManager.Register("SceneApp2Module2", ChooseImage);
            SceneManager.Register("SceneApp2Module3", PlaceLetters);
        }

        /// <summary>The topic's picture with a hidden item per word, at its group's place, and the zoom
        /// that shows a found item with its word.</summary>
        static void FindItems(VocabularyTopic topic)
        {
            GameObject module = Obj("Module");
            GameObject zoom = Obj("ZoomDisplay", module, false);
            var zoomed = Obj("ZoomedItem", zoom).At(0, 1).Add<InteractableObject>();
            zoomed.gameObject.Add<SpriteRenderer>();
            zoomed.transform.localScale = new Vector3(3, 3, 1);
            GameObject close = SpriteObj("CloseZoom", zoom).At(5, 3);
            close.Add<ClickHandler>();
            module.Add<ZoomingController>("CardZoomDisplay", zoom, "DeactivateZoomObject", close, "ZoomedInObject", zoomed);

            GameObject items = Obj("Items", module);
            var groups = Vocabulary().Where(v => v.topic == topic).Select(v => v.group).Distinct().ToList();
            foreach (VocabularyData word in Vocabulary().Where(v => v.topic == topic))
            {
                int place = groups.IndexOf(word.group);
                GameObject item = SpriteObj(word.id.ToString(), items, word.id.ToString()).At(-4.5f + 3 * (place % 4), 2 - 3 * (place / 4));
                item.Add<ClickHandler>();
                item.Add<HiddenItem>("_id", word.id);
            }
            module.Add<ModuleFindItems>("ModuleConfigId", ModuleConfigId.Module1, "Topic", topic, "ItemsContainer", items,
                "CardBackground", Obj("ZoomCard", zoom).At(0, -2).Add<SpriteRenderer>(), "CardText", Obj("ZoomWord", zoom).At(0, -2).Add<TextMesh>());
        }

        /// <summary>The topic's background and, per difficulty, a container with a picture card per word
        /// of the topic.</summary>
        static void ChooseImage()
        {
            GameObject module = Obj("Module");
            var containers = new[] { "Easy", "Medium", "Hard" }.Select(d => Obj(d + "Cards", module)).ToArray();
            foreach (GameObject container in containers)
                for (int i = 0; i < WordsPerGame; i++)
                {
                    GameObject card = SpriteObj(container.name.Replace("Cards", "Card") + (i + 1), container).At(-4.5f + 3 * (i % 4), 1.5f - 3 * (i / 4));
                    card.Add<ClickHandler>();
                    card.Add(VocabularyCard, "_image", Obj("Image", card).Add<SpriteRenderer>(), "_frameRoom", Sprite("FrameRoom"),
                        "_frameFood", Sprite("FrameFood"), "_frameAnimals", Sprite("FrameAnimals"));
                }
            module.Add<ModuleChoseImage>("ModuleConfigId", ModuleConfigId.Module2, "_background", Obj("Background").Add<SpriteRenderer>(),
                "_easyCardsContainer", containers[0], "_mediumCardsContainer", containers[1], "_hardCardsContainer", containers[2]);
        }

        /// <summary>The word's picture in its frame, a row of letter slots for odd and one for even word
        /// lengths, the letter cards, the places they are scattered to and the start button.</summary>
        static void PlaceLetters()
        {
            GameObject module = Obj("Module");
            module.Add<DraggingController>();
            GameObject picture = SpriteObj("Picture", null).At(0, 2.5f);
            picture.Add<ClickHandler>();
            GameObject frame = Obj("PictureFrame").At(0, 2.5f);
            frame.Add<SpriteRenderer>();
            frame.Add<SpriteSetter>("_sprites", new[] { Sprite("FrameRoom"), Sprite("FrameFood"), Sprite("FrameAnimals") });
            GameObject odd = Obj("OddSlots"), even = Obj("EvenSlots"), places = Obj("ScatterPlaces");
            for (int i = 0; i < LetterCards; i++)
            {
                LetterTile("OddSlot" + (i + 1), odd, -6 + 1.5f * i, 0, false);
                if (i < LetterCards - 1) LetterTile("EvenSlot" + (i + 1), even, -5.25f + 1.5f * i, 0, false);
                Obj("Place" + (i + 1), places).At(-6 + 1.5f * i, -2.5f);
            }
            GameObject cards = Obj("LetterCards");
            var letterCards = Array.CreateInstance(VocabularyLetterCard, LetterCards);
            for (int i = 0; i < LetterCards; i++)
                letterCards.SetValue(LetterTile("Card" + (i + 1), cards, -6 + 1.5f * i, -2.5f, true), i);
            GameObject start = SpriteObj("LetterStartButton", null).At(5, 2.5f);
            start.Add<ClickHandler>();
            module.Add<ModulePlaceLetters>("ModuleConfigId", ModuleConfigId.Module3, "_background", Obj("Background").Add<SpriteRenderer>(),
                "_image", picture.GetComponent<SpriteRenderer>(), "_imageFrame", frame.GetComponent<SpriteSetter>(), "_evenSlots", even, "_oddSlots", odd,
                "_distributedSlotsContainer", places.transform, "_cards", letterCards, "_startButton", start);
        }

        /// <summary>A letter tile with its text and fail highlight: a slot is a magnet for the cards, a card
        /// is dragged and snaps to the slots.</summary>
        static Component LetterTile(string name, GameObject parent, float x, float y, bool card)
        {
            GameObject tile = SpriteObj(name, parent, card ? "LetterCard" : "LetterSlot").At(x, y);
            GameObject letter = Obj("Letter", tile, card);
            var text = letter.Add<TextMesh>();
            GameObject fail = Obj("FailHighlight", tile, false);
            fail.Add<SpriteRenderer>().sprite = Sprite("FailHighlight");
            tile.Add<DragAndDropHandler>("snapToMagnets", card, "dropToOriginWhenNotSnapped", card);
            if (card)
            {
                letter.Add<MeshRenderer>();
                letter.Add<Mesh2DSorting>();
                tile.Add<Rigidbody2D>("isKinematic", true);
            }
            else
            {
                tile.Add<Magnet>("parentGameObject", tile);
                tile.GetComponent<BoxCollider2D>().isTrigger = true;
            }
            return tile.Add(VocabularyLetterCard, "_text", text, "_failHighlight", fail, "_downSprite", Sprite(card ? "LetterCardDown" : "LetterSlotDown"));
        }

        static List<VocabularyData> Vocabulary()
        {
            return Resources.Load<VocabularyDatabase>("App2/VocabularyDatabase").Vocabularies;
        }
    }
}
