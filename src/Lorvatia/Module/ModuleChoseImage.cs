/*
 * Runs a picture-choice round in which one card of the active difficulty is requested by audio and
 * the player clicks cards. InitializeModule shuffles the vocabularies onto the cards and draws the
 * requested id. A correct click locks clicks and chains pling audio, praise audio and a 0.5 second
 * delay into StartNewRound, which starts another round or loads the configured next scene. A wrong
 * click plays that card's name, then wrong-answer audio, and records a mistake. Clicks stay locked
 * until an audio callback or a later round calls AllowClicksAgain.
 */
using Assets.Scripts.App2English.Audio;
using Assets.Scripts.App2English.Services;
using Assets.Scripts.Services;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using System.Collections.Generic;
using Scripts.App2English.Models;
using UnityEngine;
using UnityGameBase;

namespace Lorvatia.Module
{
    public class ModuleChoseImage : ModuleController
    {
        [Header("Scene")]
        [SerializeField] private SpriteRenderer _background;
        [SerializeField] private GameObject _easyCardsContainer;
        [SerializeField] private GameObject _mediumCardsContainer;
        [SerializeField] private GameObject _hardCardsContainer;
        /// <summary>
        /// Holds the cards of the active container, filled in OnSelectDifficulty. InitializeModule
        /// indexes these in step with _vocabularies, so there must be at least as many cards as
        /// vocabularies.
        /// </summary>
        private VocabularyCard[] _cards;
        /// <summary>
        /// Fetched lazily by GetVocabularies and then reordered in place each round.
        /// </summary>
        private List<Vocabulary> _vocabularies;
        /// <summary>
        /// Holds the ids answered correctly since the difficulty was chosen; the draw for the next
        /// request prefers ids not in this list.
        /// </summary>
        private List<VocabularyIdentifier> _vocabulariesAlreadyFound;
        /// <summary>
        /// None means no request is open. It is set to None after a correct click, which makes
        /// PlayFindTheAudio stay silent until the next draw.
        /// </summary>
        private VocabularyIdentifier _currentlyRequestedVocabulary = VocabularyIdentifier.None;
        /// <summary>
        /// Holds the previous correct answer; the draw never requests it twice in a row.
        /// </summary>
        private VocabularyIdentifier _lastVocabularyRequested = VocabularyIdentifier.None;

        private bool _isInTransitionBetweenTwoRounds = false;
        /// <summary>
        /// Starts true, so clicks are ignored until an audio callback, the tutorial or a later
        /// round clears it.
        /// </summary>
        private bool _deactivateClicks = true;
        /// <summary>
        /// Set by a wrong click, so the next correct click replays the card's name before the
        /// pling.
        /// </summary>
        private bool _lastAttemptWasWrong = false;
        private IModuleService _moduleService;
        private IAudioService _audioService;

        /// <summary>
        /// Casts the base configuration; if the asset is of another type, reading this throws
        /// InvalidCastException.
        /// </summary>
        protected App2Module2Configuration SpecialConfiguration { get { return (App2Module2Configuration)Configuration; } }

        protected override void Start()
        {
            _moduleService = ServiceLocator.Instance.Resolve<IModuleService>();
            _audioService = ServiceLocator.Instance.Resolve<IAudioService>();

            Difficulty = _moduleService.Difficulty;
            _moduleService.SetModule(ModuleConfigId.Module2);
            // The numeric value of the topic state selects the background image.
            _background.sprite = _moduleService.LoadBackgroundImage((int)_moduleService.TopicState);

            base.Start();
        }

        protected override void OnSelectDifficulty(Difficulty newDifficulty)
        {
            // Easy picks the easy container, Medium picks the medium one, and any other value
            // picks the hard one.
            GameObject cardsContainer = newDifficulty == Lorvatia.Configuration.Difficulty.Easy
                ? _easyCardsContainer
                : newDifficulty == Lorvatia.Configuration.Difficulty.Medium ? _mediumCardsContainer : _hardCardsContainer;

            // Only the chosen container stays active, which hides the other two card sets.
            _easyCardsContainer.SetActive(cardsContainer == _easyCardsContainer);
            _mediumCardsContainer.SetActive(cardsContainer == _mediumCardsContainer);
            _hardCardsContainer.SetActive(cardsContainer == _hardCardsContainer);

            // The cards are collected after activation because GetComponentsInChildren skips
            // inactive objects by default.
            _cards = cardsContainer.GetComponentsInChildren<VocabularyCard>();

            // Each new difficulty starts with no items found.
            _vocabulariesAlreadyFound = new List<VocabularyIdentifier>();

            base.OnSelectDifficulty(newDifficulty);
        }

        protected override void InitializeModule(ModuleState state, bool forceAudioTask = false)
        {
            _isInTransitionBetweenTwoRounds = false;

            // This uses the vocabulary count, not the card count, so any extra cards keep whatever
            // they showed before.
            int cardCount = GetVocabularies().Count;
            bool orderWasChanged;

            // From round 2 on, this reshuffles until at least one card would get a different id
            // than it shows now. For example, cards showing A,B,C reject a shuffle of A,B,C and
            // accept A,C,B. In round 1 a single shuffle is kept.
            do
            {
                GetVocabularies().Shuffle();

                if (RoundCounter > 1)
                {
                    orderWasChanged = false;

                    for (int i = 0; i < cardCount; i++)
                    {
                        if (_cards[i].Id != _vocabularies[i].Id)
                        {
                            orderWasChanged = true;
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            } while (!orderWasChanged);

            // split into to loops for an easier debugging process
            bool allItemsAreAlreadyFound = true;
            // Assigns the shuffled vocabularies to the cards in order and tracks whether every one
            // of them is already in the found list.
            for (int i = 0; i < cardCount; i++)
            {
                _cards[i].SetVocabulary(_vocabularies[i]);

                if (_vocabulariesAlreadyFound.IndexOf(_vocabularies[i].Id) == -1)
                {
                    allItemsAreAlreadyFound = false;
                }
            }

            int index;

            // if all items are already found - just take one item
            bool requestedVocabularyWasAlreadyFound;
            // The inner loop redraws until the id differs from the last answer. The outer loop
            // also rejects already found ids while unfound ones remain, and accepts any id once
            // all are found.
            do
            {
                do
                {
                    index = (int)Mathf.Round(Random.Range(-0.5f, _vocabularies.Count - 0.5f));
                    _currentlyRequestedVocabulary = _vocabularies[index].Id;
                    requestedVocabularyWasAlreadyFound = _vocabulariesAlreadyFound.IndexOf(_currentlyRequestedVocabulary) != -1;
                } while (_currentlyRequestedVocabulary == _lastVocabularyRequested);
            } while (!allItemsAreAlreadyFound && requestedVocabularyWasAlreadyFound);

            Debug.Log("Looking for " + _currentlyRequestedVocabulary);

            // From round 2 on, the requested card's name plays at once and clicks reopen. Round 1
            // relies on audio callbacks such as the intro's instead.
            if (RoundCounter > 1)
            {
                _cards[index].PlayAudio();
                AllowClicksAgain();
            }
        }

        protected override void StartWithIntro()
        {
            base.StartWithIntro();

            BeginTimeTrackingForAchievement();
        }

        protected override void PlayIntroOnModuleStarted()
        {
            bool wasPlayedBefore = _moduleService.WasCurrentTopicModulePlayedBefore();
            // The first play of this module gets the first-time intro and later plays get the
            // return intro. When the intro ends, the requested name plays and clicks reopen.
            App2AudioFile audioForCurrentCondition = wasPlayedBefore == false ? App2AudioFile.Module2_FirstTime : App2AudioFile.Module2_Return;

            _audioService.Get<IApp2AudioController>().Play(audioForCurrentCondition, AudioCategory.Voice, PlayCurrentlyRequestedVocabularyName);
        }

        protected override void OnShowTutorial()
        {
            // This is ignored while a correct answer's feedback chain is waiting for the next
            // round.
            if (_isInTransitionBetweenTwoRounds)
            {
                return;
            }

            base.OnShowTutorial();
            
            _audioService.Get<IApp2AudioController>().Play(App2AudioFile.Module2_Tutorial, AudioCategory.Voice, null, true);
            // Clicks reopen as soon as the tutorial starts, not when it ends.
            AllowClicksAgain();
        }

        protected override void OnShowTask()
        {
            if (_isInTransitionBetweenTwoRounds)
            {
                return;
            }

            base.OnShowTask();

            PlayFindTheAudio();
        }

        private void PlayFindTheAudio()
        {
            // The request is None after a correct answer, so the task prompt is skipped until a
            // new id is drawn.
            if (_currentlyRequestedVocabulary == VocabularyIdentifier.None)
            {
                return;
            }

            VocabularyCard card = GetCardById(_currentlyRequestedVocabulary);
            bool isThee = card != null && card.ArticlePronunciation == VocabularyArticlePronunciation.Thee;
            App2AudioFile audioForCurrentCondition = isThee ? App2AudioFile.Module2_Task_FindThee : App2AudioFile.Module2_Task_FindThe;

            // The prompt uses the "thee" clip only for cards marked Thee, so a missing card falls
            // back to the plain clip. After the prompt, the requested name plays and clicks
            // reopen.
            _audioService.Get<IApp2AudioController>().Play(audioForCurrentCondition, AudioCategory.Voice, PlayCurrentlyRequestedVocabularyName, true);
        }

        private void PlayCurrentlyRequestedVocabularyName()
        {
            VocabularyCard card = GetCardById(_currentlyRequestedVocabulary);

            if (card)
            {
                card.PlayAudio();
            }

            AllowClicksAgain();
        }

        protected override void OnObjectClicked(GameObject clickedObject)
        {
            VocabularyCard card = clickedObject.GetComponent<VocabularyCard>();

            // Objects without a card, and any click while clicks are locked, are ignored.
            if (!card || _deactivateClicks)
            {
                return;
            }

            if (card.Id == _currentlyRequestedVocabulary)
            {
                // collect found item
                _lastVocabularyRequested = _currentlyRequestedVocabulary;
                _currentlyRequestedVocabulary = VocabularyIdentifier.None;

                // After a wrong attempt, the card's audio plays first with the pling as its
                // callback; otherwise the pling plays at once. Both paths then continue into the
                // praise audio and the next round.
                if (_lastAttemptWasWrong)
                {
                    card.PlayAudio(true, PlayPlingAudio);
                }
                else
                {
                    PlayPlingAudio();
                }
                
                _vocabulariesAlreadyFound.Add(card.Id);
                _lastAttemptWasWrong = false;

                ServiceLocator.Instance.Resolve<IModuleService>().UpdateVocabularyProgress(card.Id, true);

                // Locking clicks and flagging the transition blocks further clicks and the
                // tutorial and task prompts until InitializeModule clears the flag.
                _deactivateClicks = true;
                _isInTransitionBetweenTwoRounds = true;
            }
            else
            {
                // On a wrong click, the clicked card's audio plays and then the wrong-answer clip.
                // Progress is marked false for the requested id, not the clicked one, and clicks
                // stay open.
                card.PlayAudio(true, PlayThatsWrong);

                ServiceLocator.Instance.Resolve<IModuleService>().UpdateVocabularyProgress(_currentlyRequestedVocabulary, false);

                MistakeMadeInCurrentRound();

                _lastAttemptWasWrong = true;
            }
        }

        private void PlayPlingAudio()
        {
            _audioService.Get<IApp2AudioController>().Play(App2AudioFile.Effect_Feedback_Positiv, AudioCategory.Voice, PlayThatsRightAndStartNewRound, true);
        }

        private void PlayThatsRightAndStartNewRound()
        {
            _audioService.Get<IApp2AudioController>().Play(App2AudioFile.General_Feedback_CorrectResult, AudioCategory.Voice, StartNewRoundWithDelay, true);
        }

        private void StartNewRoundWithDelay()
        {
            // Invoke finds the method by its name string, so renaming StartNewRound would stop
            // rounds from advancing.
            Invoke("StartNewRound", 0.5f);   // delay between two levels
        }

        private void PlayThatsWrong()
        {
            _audioService.Get<IApp2AudioController>().Play(App2AudioFile.General_Feedback_WrongResult, AudioCategory.Voice);
        }

        private void AllowClicksAgain()
        {
            _deactivateClicks = false;
        }

        protected void StartNewRound()
        {
            // Another round starts while RoundCounter is below numberOfRounds. For example, with 5
            // rounds, counters 1 to 4 continue and 5 loads the next scene.
            if (RoundCounter < RoundConfiguration.numberOfRounds)
            {
                StartNewRound(false);
            }
            else
            {
                Game.Instance.sceneTransition.LoadScene(SpecialConfiguration.GetNextSceneName());
            }
        }

        private List<Vocabulary> GetVocabularies()
        {
            // Fetches the list once and caches it, so later calls return the same list that the
            // shuffle reorders.
            return _vocabularies ?? (_vocabularies = ServiceLocator.Instance.Resolve<IModuleService>().GetVocabularies());
        }

        /// <summary>
        /// Matches cards against _currentlyRequestedVocabulary, and every caller passes that field
        /// as id. It returns the first match, or null when no card has that id.
        /// </summary>
        private VocabularyCard GetCardById(VocabularyIdentifier id)
        {
            VocabularyCard card = null;
            int length = _cards.Length;
            for (int i = 0; i < length; i++)
            {
                if (_cards[i].Id == _currentlyRequestedVocabulary)
                {
                    card = _cards[i];
                    break;
                }
            }
            return card;
        }
    }
}
