/*
 * Runs one letter-placing round per vocabulary word. The word's letters go onto letter cards that
 * sit in centred magnet slots of the even or odd slot row, the cards are then scattered to
 * shuffled positions, and the player drags them back. Each magnetization reported by the
 * DraggingController triggers EvaluateResult, which compares the cards on the active slots, in
 * order, with the word minus its spaces. A correct word chains three audio callbacks that end in
 * StartNewRound, and only the first wrong attempt in a round is recorded as a mistake.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.App2English.Audio;
using Assets.Scripts.App2English.Services;
using Assets.Scripts.Services;
using Lorvatia.Configuration;
using Lorvatia.Module;
using Lorvatia.Util;
using Lorvitra;
using Lorvatia.Audio;
using UnityEngine;
using Scripts.App2English.Models;

namespace Lorvatia.Module
{
    [RequireComponent(typeof(DraggingController))]
    public class ModulePlaceLetters : ModuleController
    {
        /// <summary>
        /// This is an explicit cast, so it throws if the assigned configuration is not an
        /// App2Module3Configuration.
        /// </summary>
        protected App2Module3Configuration SpecialConfiguration
        {
            get { return (App2Module3Configuration) Configuration; }
        }

        [Header("Scene:")] 
        [SerializeField]
        private SpriteRenderer _background;
        [SerializeField] 
        private SpriteRenderer _image;
        [SerializeField]
        private SpriteSetter _imageFrame;
        [SerializeField] 
        private GameObject _evenSlots;
        [SerializeField] 
        private GameObject _oddSlots;
        [SerializeField]
        private Transform _distributedSlotsContainer;
        [SerializeField] 
        private VocabularyLetterCard[] _cards;
        [SerializeField]
        private GameObject _startButton;

        /// <summary>
        /// Collected once in Awake from the children of the two slot rows; the row lengths decide
        /// how a word is centred.
        /// </summary>
        private Magnet[] _letteringSlotsEven;
        private Magnet[] _letteringSlotsOdd;
        private GameObject[] _distributedSlots;

        private Queue<Vocabulary> _vocabularies; 
        private Vocabulary _currentVocabulary;
        /// <summary>
        /// Set on the first wrong full attempt of a round so later wrong attempts are not recorded
        /// again; cleared in StartNewRound.
        /// </summary>
        private bool _resultWasWrongBefore;
        
        private DraggingController _draggingController;
        private IModuleService _moduleService;
        private Assets.Scripts.Services.IAudioService _audioService;

        /// <summary>
        /// Blocks clicks once the word is solved, until the next InitializeModule clears it.
        /// </summary>
        private bool _freeze;

        protected override void Awake()
        {
            base.Awake();

            _draggingController = this.GetComponent<DraggingController>();
            // Both handlers are removed again in OnDestroy.
            _draggingController.OnObjectMagnetized += EvaluateResult;
            _draggingController.OnSwappedObjectReturning += HandleReturnOfSwappedObject;

            _letteringSlotsEven = _evenSlots.GetComponentsInChildren<Magnet>();
            _letteringSlotsOdd = _oddSlots.GetComponentsInChildren<Magnet>();
            
            int distributedSlotsCount = _distributedSlotsContainer.childCount;
            _distributedSlots = new GameObject[distributedSlotsCount];
            for (int i = 0; i < distributedSlotsCount; i++)
            {
                _distributedSlots[i] = _distributedSlotsContainer.GetChild(i).gameObject;
            }
            
            _moduleService = ServiceLocator.Instance.Resolve<IModuleService>();
            _audioService = ServiceLocator.Instance.Resolve<Assets.Scripts.Services.IAudioService>();
        }

        protected override void Start()
        {
            var moduleService = ServiceLocator.Instance.Resolve<IModuleService>();
            Difficulty = moduleService.Difficulty;
            moduleService.SetModule(ModuleConfigId.Module3);
            // The topic enum's integer value selects both the background image and the frame
            // sprite.
            int topicIndex = (int) moduleService.TopicState;
            _background.sprite = moduleService.LoadBackgroundImage(topicIndex);
            _imageFrame.SetSprite(topicIndex);

            base.Start();
        }

        protected override void OnDestroy()
        {
            ClickHandler.OnClick -= OnObjectClicked;
            _draggingController.OnObjectMagnetized -= EvaluateResult;
            _draggingController.OnSwappedObjectReturning -= HandleReturnOfSwappedObject;
            
            base.OnDestroy();
        }

        /// <summary>
        /// Sets up one word. For example, "CAT" has 3 letters, so the odd row is used; with 9 odd
        /// slots, lettersCountDiff is (9 - 3) / 2 = 3. Cards 0 to 2 then get C, A and T and sit on
        /// slots 3 to 5, those slots stay active, and every other slot is switched off. Cards past
        /// the word's length get a space and are frozen and hidden.
        /// </summary>
        protected override void InitializeModule(ModuleState state, bool forceAudioTask = false)
        {
            // With no vocabulary left, the previous word's state is left untouched.
            if (GetRemainingVocabularies().Count == 0)
            {
                return;
            }
            
            _freeze = false;
            
            _currentVocabulary = GetRemainingVocabularies().Dequeue();
            _image.sprite = _currentVocabulary.Image;
            int letterCount = _currentVocabulary.Name.Length;
            bool isEvenNumberOfLetters = letterCount % 2 == 0;

            _evenSlots.SetActive(isEvenNumberOfLetters);
            _oddSlots.SetActive(!isEvenNumberOfLetters);
            _startButton.SetActive(true);
            
            Magnet[] activeSlots = isEvenNumberOfLetters ? _letteringSlotsEven : _letteringSlotsOdd;

            int activeSlotsCount = activeSlots.Length;
            int lettersCountDiff = (activeSlotsCount - letterCount) / 2;
            int lettersCounter = lettersCountDiff;
            int activeCardsCount = _cards.Length;

            for (int i = 0; i < activeCardsCount; i++)
            {
                string letter = " ";
                if (i < letterCount)
                {
                    letter = _currentVocabulary.Name[i].ToString();

                    VocabularyLetterCard slotCard =
                        activeSlots[lettersCounter].GetComponent<VocabularyLetterCard>();
                    Magnet magnet = slotCard.GetComponent<Magnet>();
                
                    slotCard.Text = letter;
                
                    _cards[i].Text = letter;
                    _cards[i].ApplyTransformAndUpdateOrigin(slotCard.transform);
                    // The magnet is told it already holds this card, so the solved word is the
                    // starting state before the cards are scattered.
                    magnet.SetMagnetizedObject(_cards[i].gameObject);
                
                    lettersCounter++;
                }

                // A space inside the word, such as in "ICE CREAM", produces a frozen, hidden card.
                bool freeze = letter == " ";
                _cards[i].Freeze = freeze;
                _cards[i].gameObject.SetActive(i < letterCount && !freeze);
                
                // For even-length words, slot indices 8 and above keep whatever active state they
                // already had.
                if (i >= 8 && isEvenNumberOfLetters)
                {
                    continue;
                }
                
                if (i >= lettersCountDiff && i < lettersCountDiff + letterCount)
                {
                    int j = i - lettersCountDiff;
                    freeze = _currentVocabulary.Name[j].ToString() == " ";
                    // The slot for a space is deactivated, so GetMagnets skips it and the active
                    // magnets line up with the word's letters without spaces.
                    activeSlots[i].gameObject.SetActive(!freeze);
                    
                    if (Difficulty == Difficulty.Easy)
                    {
                        // On Easy the slot shows its letter as a hint.
                        activeSlots[i].GetComponent<VocabularyLetterCard>().ShowText();
                    }
                }
                else
                {
                    activeSlots[i].gameObject.SetActive(false);
                }
            }
            
            // Only the slots switched on above are handed to the dragging controller.
            _draggingController.UpdateMagnets(GetMagnets());

            if (Difficulty == Difficulty.Easy)
            {
                // Easy scatters the cards at once, without a tween, and hides the start button, so
                // the round begins unsolved.
                DistributeCardsToRandomSlotsAndDeactivateStartButton(true);
            }
        }

        protected override void PlayIntroOnModuleStarted()
        {
            bool isFirstTime = _moduleService.WasCurrentTopicModulePlayedBefore() == false;

            // A first visit plays the first-time intro and then the tutorial through the callback;
            // later visits play a return message chosen by difficulty.
            if (isFirstTime)
            {
                _audioService.Get<IApp2AudioController>()
                    .Play(App2AudioFile.Module3_FirstTime, AudioCategory.Voice, OnShowTutorial);
            }
            else if (Difficulty == Difficulty.Easy)
            {
                _audioService.Get<IApp2AudioController>()
                    .Play(App2AudioFile.Module3_Return_Difficulty1, AudioCategory.Voice);
            }
            else
            {
                _audioService.Get<IApp2AudioController>()
                    .Play(App2AudioFile.Module3_Return_Difficulty2And3, AudioCategory.Voice);
            }
        }

        protected override void OnShowTutorial()
        {
            base.OnShowTutorial();

            // Easy, Medium and any other difficulty map to tutorials 1, 2 and 3.
            App2AudioFile audioFileId = Difficulty == Difficulty.Easy ? App2AudioFile.Module3_Tutorial_Difficulty1 :
                Difficulty == Difficulty.Medium ? App2AudioFile.Module3_Tutorial_Difficulty2 : App2AudioFile.Module3_Tutorial_Difficulty3;
            
            _audioService.Get<IApp2AudioController>().Play(audioFileId, AudioCategory.Voice);
        }

        protected override void OnShowTask()
        {
            base.OnShowTask();
                    
            _audioService.Get<IApp2AudioController>().Play(App2AudioFile.Module3_Task, AudioCategory.Voice);
        }

        protected override void OnObjectClicked(GameObject clickedObject)
        {
            if (_freeze)
            {
                return;
            }
            
            // Tapping the image both plays the word and scatters the cards; the scatter does
            // nothing once the start button is hidden.
            if (clickedObject == _image.gameObject)
            {
                PlayAudio(_currentVocabulary.AudioClip, false, null, true);
                DistributeCardsToRandomSlotsAndDeactivateStartButton();
            }
            else if (clickedObject == _startButton)
            {
                DistributeCardsToRandomSlotsAndDeactivateStartButton();
            }
        }

        /// <summary>
        /// Runs at most once per round, because the start button guards entry and is hidden at the
        /// end. On Medium, the vocabulary's cloze string keeps every letter not marked '_' frozen
        /// in its slot; for example, "C_T" scatters only the A. The cloze is read at each index of
        /// the word, so it must be at least as long as the name.
        /// </summary>
        private void DistributeCardsToRandomSlotsAndDeactivateStartButton(bool instantly = false)
        {
            if (_startButton.activeSelf == false)
            {
                return;
            }
            
            _distributedSlots.Shuffle();
            string cloze = Difficulty != Difficulty.Medium ? null : _currentVocabulary.Cloze;
            int count = _currentVocabulary.Name.Length;

            for (int i = 0; i < count; i++)
            {
                bool freeze = cloze != null && cloze[i] != '_';

                // Space cards are frozen instead of moved.
                if (freeze == false && _cards[i].Text != " ")
                {
                    _cards[i].ApplyTransformAndUpdateOrigin(_distributedSlots[i].transform, instantly);
                }
                else
                {
                    _cards[i].Freeze = true;
                }
            }
            
            var magnets = GetMagnets(); 
            count = magnets.Count;
            for (var i = 0; i < count; i++)
            {
                if (!magnets[i].GetMagnetizedObject())
                    continue;
                
                // A scattered card has already left its slot by this point, either by being placed
                // instantly or by the upward nudge applied when its tween starts, so its magnet is
                // released. Cards kept by the cloze still match their slot and stay attached.
                if (magnets[i].GetMagnetizedObject().transform.position != magnets[i].transform.position)
                {
                    magnets[i].ResetMagnetizedObject();
                }
            }

            _startButton.SetActive(false);
        }


        private void HandleReturnOfSwappedObject(DragAndDropHandler returningObject)
        {
            // A card pushed out of a slot by a swap loses its wrong-letter highlight.
            returningObject.GetComponent<VocabularyLetterCard>().ShowFailHighlight(false);
        }

        /// <summary>
        /// Does nothing until every active magnet holds an object. Then the card on magnet i is
        /// compared with character i of the word without spaces; mismatches get the fail highlight
        /// and matches lose it.
        /// </summary>
        private void EvaluateResult()
        {
            string actualWord = _currentVocabulary.Name;
            // "ICE CREAM" becomes "ICECREAM", which matches the 8 active magnets because the space
            // slot is inactive.
            actualWord = actualWord.Replace(" ", string.Empty);
            int anagramLength = GetMagnets().Count;
            var allLettersCorrect = true;

            for (int i = 0; i < anagramLength; i++)
            {
                GameObject magnetizedObject = GetMagnets()[i].GetMagnetizedObject();
                if (magnetizedObject == null)
                {
                    return;
                }
            }

            for (int i = 0; i < anagramLength; i++)
            {
                GameObject magnetizedObject = GetMagnets()[i].GetMagnetizedObject();
                VocabularyLetterCard magnetizedCard = magnetizedObject.GetComponent<VocabularyLetterCard>();
                if (magnetizedCard == null)
                {
                    return;
                }

                if (magnetizedCard.Text != actualWord[i].ToString())
                {
                    magnetizedCard.ShowFailHighlight(true);
                    allLettersCorrect = false;
                }
                else
                {
                    magnetizedCard.ShowFailHighlight(false);
                }
            }

            // On success the word is played, then the positive effect, then the correct-result
            // voice, and only that last callback starts the next round. Freezing every card and
            // the module in the meantime stops further moves and clicks.
            if (allLettersCorrect)
            {
                _audioService.Get<IApp2AudioController>()
                    .PlayAudioClip(_currentVocabulary.AudioClip, 1f, AudioCategory.Voice, 
                        PlayPlingSoundAndContinue);
                
                _moduleService.UpdateVocabularyProgress(_currentVocabulary.Id, true);
                
                _freeze = true;
                
                int cardsCount = _cards.Length;
                for (int i = 0; i < cardsCount; i++)
                {
                    _cards[i].Freeze = true;
                }
            }
            else if (_resultWasWrongBefore == false)
            {
                // Only the first wrong full attempt in a round gives voice feedback, records the
                // vocabulary as failed and counts a mistake; later wrong attempts only update the
                // highlights.
                _audioService.Get<IApp2AudioController>()
                    .Play(App2AudioFile.General_Feedback_WrongResult, AudioCategory.Voice);
                    
                _moduleService.UpdateVocabularyProgress(_currentVocabulary.Id, false);
                    
                _resultWasWrongBefore = true;
                MistakeMadeInCurrentRound();
            }
        }

        private void PlayPlingSoundAndContinue()
        {
            _audioService.Get<IApp2AudioController>()
                .Play(App2AudioFile.Effect_Feedback_Positiv, AudioCategory.Voice,
                    PlayPositiveFeedbackAndStartNewRound);
        }

        private void PlayPositiveFeedbackAndStartNewRound()
        {
            _audioService.Get<IApp2AudioController>()
                .Play(App2AudioFile.General_Feedback_CorrectResult, AudioCategory.Voice,
                    StartNewRound);
        }

        /// <summary>
        /// Resets the wrong-attempt flag before calling the inherited overload that takes a bool.
        /// </summary>
        protected void StartNewRound()
        {
            // Last round: update the origin of the cards explicitly.
            if (RoundCounter == RoundConfiguration.numberOfRounds)
            {
                int cardsCount = _cards.Length;
                for (int i = 0; i < cardsCount; i++)
                {
                    _cards[i].UpdateOrigin();
                }
            }
         
            _resultWasWrongBefore = false;
            
            StartNewRound(false);
        }

        /// <summary>
        /// Vocabulary tracking is flushed before the base handling; afterwards the topic exit is
        /// tracked and the tracked topic is reset.
        /// </summary>
        protected override void HandleGameFinished()
        {
            _moduleService.UpdateVocabulariesTracking();
            
            base.HandleGameFinished();
            
            GameManager.TrackingController.TrackTopicExit();
            GameManager.TrackingController.TrackTopicDifficultyExit(true);
            GameManager.TrackingController.ResetTopicToNone();
        }

        /// <summary>
        /// Repeating reloads the topic's first scene and tracks a fresh entry into the topic and
        /// difficulty.
        /// </summary>
        protected override void OnResultScreenRepeat()
        {
            int topicIndex = (int) _moduleService.TopicState;
            string sceneName = SpecialConfiguration.GetFirstSceneName(topicIndex);
            UnityGameBase.Game.Instance.sceneTransition.LoadScene(sceneName);
            
            GameManager.TrackingController.TrackTopicEnter((TopicState) topicIndex);
            GameManager.TrackingController.TrackTopicDifficultyEnter((TopicState) topicIndex,
                Difficulty, true);
        }

        private List<Magnet> GetMagnets()
        {
            // The even row is used whenever it is active; otherwise the odd row is used.
            Magnet[] slots = (_evenSlots != null && _evenSlots.activeSelf) ? _letteringSlotsEven : _letteringSlotsOdd;
            
            // A new list is built on every call, in child order, holding only active slots;
            // EvaluateResult relies on that order matching the letter order.
            List<Magnet> magnets = new List<Magnet>();

            int slotsCount = slots.Length;
            for (int i = 0; i < slotsCount; i++)
            {
                if (slots[i].gameObject.activeSelf)
                {
                    magnets.Add(slots[i]);
                }
            }

            return magnets;
        }

        /// <summary>
        /// The queue is built once per module instance from the service's list, shuffled, and
        /// drained by one word per InitializeModule; it is never refilled.
        /// </summary>
        private Queue<Vocabulary> GetRemainingVocabularies()
        {
            if (_vocabularies != null)
            {
                return _vocabularies;
            }

            List<Vocabulary> vocabularies = _moduleService.GetVocabularies();
            vocabularies.Shuffle();
            _vocabularies = new Queue<Vocabulary>(vocabularies);
            
            return _vocabularies;
        }
    }
}
