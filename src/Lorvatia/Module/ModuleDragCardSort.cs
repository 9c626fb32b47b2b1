/*
 * Runs rounds in which drag cards must be placed on drop-bar magnets in sorted order. Awake
 * collects the cards and magnets of three difficulty groups and creates a card slot at each card's
 * start position. InitializeModule takes one unused combination of configuration indices from a
 * pool built by CalculateAllPossibleTasks, shuffles it onto the current difficulty's cards, and
 * shows only that difficulty's cards and bars. Every magnetization reported by the
 * DraggingController calls EvaluateResult. Once every magnet holds a card, it highlights misplaced
 * cards and either plays positive feedback and starts a new round after 1.5 seconds, or records a
 * mistake. The Difficulty property selects every per-difficulty collection through the Get
 * switches.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lorvatia.Configuration;
using Lorvatia.Analytics;
using Lorvatia.Audio;
using Lorvatia.UI;

namespace Lorvatia.Module
{
    /// <summary>
    /// Controls the module in which cards are dragged onto drop bars and sorted
    /// </summary>
    [RequireComponent(typeof(ZoomingController))]
    [RequireComponent(typeof(DraggingController))]

    public class ModuleDragCardSort : ModuleController
    {

        //ModuleEvents
        // Events
        public delegate void ModuleDragCardSort_MagnetCollisionEvent(bool collidingMagnetExists);
        public static event ModuleDragCardSort_MagnetCollisionEvent OnCollidingMagnetExists;


        //Scene Objects:------------
        [Header("Scene Objects:")]

        [SerializeField]
        protected GameObject easyDragCardParent;
        [SerializeField]
        protected GameObject mediumDragCardParent;
        [SerializeField]
        protected GameObject hardDragCardParent;

        //Drop Bars
        [SerializeField]
        protected GameObject easyDropBarParent;
        [SerializeField]
        protected GameObject mediumDropBarParent;
        [SerializeField]
        protected GameObject hardDropBarParent;

        //Card Slots
        [SerializeField]
        protected GameObject cardSlotTemplate;


        //Class variables
        private ZoomingController _zoomingController;
        private DraggingController _draggingController;

        //Configuration
        protected Module1Configuration specialConfiguration
        {
            get
            {
                // Direct cast, so an assigned configuration asset of another type throws
                // InvalidCastException on first access.
                return (Module1Configuration)Configuration;
            }
        }

        /// <summary>
        /// Copied by reference from the configuration in Awake; task indices are 1-based positions
        /// into this list.
        /// </summary>
        protected List<DragCardConfiguration> possibleGameCards = new List<DragCardConfiguration>();
        /// <summary>
        /// Pool of remaining index combinations. InitializeModule removes one per round and refills
        /// the pool when it is empty; ResetModule clears it so it is rebuilt for the difficulty
        /// chosen next.
        /// </summary>
        protected List<List<int>> possibleTaksIndices = new List<List<int>>();

        /// <summary>
        /// True means a card's sort value must not be smaller than the value on the previous
        /// magnet; false reverses this.
        /// </summary>
        protected bool useAscendingOrder = true;

        //Result evaluation
        private List<float> resultList = new List<float>();

        //Cached references
        protected List<GameObject> dragCardObjects = new List<GameObject>();

        //Cards
        protected Dictionary<GameObject, DragCard> easyDragCardsMapping = new Dictionary<GameObject, DragCard>();
        /// <summary>
        /// Maps each card object to its component, one dictionary per difficulty; InitializeModule
        /// assigns configurations in this dictionary's enumeration order.
        /// </summary>
        protected Dictionary<GameObject, DragCard> mediumDragCardsMapping = new Dictionary<GameObject, DragCard>();
        protected Dictionary<GameObject, DragCard> hardDragCardsMapping = new Dictionary<GameObject, DragCard>();

        //Magnets
        protected List<Magnet> easyMagnets = new List<Magnet>();
        /// <summary>
        /// The list order is the order in which magnet values are read and compared against the
        /// sorted list, so the first magnet must hold the smallest value in ascending mode.
        /// </summary>
        protected List<Magnet> mediumMagnets = new List<Magnet>();
        protected List<Magnet> hardMagnets = new List<Magnet>();

        //CardSlots
        protected List<CardSlot> easyCardSlots = new List<CardSlot>();
        /// <summary>
        /// One slot per card, positioned where that card starts; used only as return targets in
        /// OnFindReturnPositionApp1Module1.
        /// </summary>
        protected List<CardSlot> mediumCardSlots = new List<CardSlot>();
        protected List<CardSlot> hardCardSlots = new List<CardSlot>();

        //Various
        protected bool feedbackAudioPlayedForWrongResult = false;


        #region "Unity Functions"

        protected override void Awake()
        {
            base.Awake();

            _zoomingController = GetComponent<ZoomingController>();
            _draggingController = GetComponent<DraggingController>();
            // Every magnetization triggers a full evaluation; partial placements return early
            // inside EvaluateResult.
            _draggingController.OnObjectMagnetized += EvaluateResult;

            // specialConfiguration reads Configuration, so this runs only after base.Awake.
            possibleGameCards = specialConfiguration.GetPossibleGameCards();
            useAscendingOrder = specialConfiguration.GetUseAscendingOrder();

            //easy:
            //cards:
            DragCard[] cards = easyDragCardParent.GetComponentsInChildren<DragCard>();
            // Each card is recorded three ways: in dragCardObjects for click handling, in its
            // difficulty mapping, and with a slot created at its scene position.
            foreach (DragCard card in cards)
            {
                GameObject cardObj = card.gameObject;
                dragCardObjects.Add(cardObj);
                easyDragCardsMapping.Add(cardObj, card);

                //Create Card Slot
                GameObject cardSlot = CreateCardSlot(easyDragCardParent);
                // Set after parenting so the slot sits at the card's world start position, giving
                // a displaced card a place to return to.
                cardSlot.transform.position = cardObj.transform.position;
                easyCardSlots.Add(cardSlot.GetComponent<CardSlot>());
            }

            //medium:
            cards = mediumDragCardParent.GetComponentsInChildren<DragCard>();
            foreach (DragCard card in cards)
            {
                GameObject cardObj = card.gameObject;
                dragCardObjects.Add(cardObj);
                mediumDragCardsMapping.Add(cardObj, card);

                //Create Card Slot
                GameObject cardSlot = CreateCardSlot(mediumDragCardParent);
                cardSlot.transform.position = cardObj.transform.position;
                mediumCardSlots.Add(cardSlot.GetComponent<CardSlot>());
            }

            //hard:
            cards = hardDragCardParent.GetComponentsInChildren<DragCard>();
            foreach (DragCard card in cards)
            {
                GameObject cardObj = card.gameObject;
                dragCardObjects.Add(cardObj);
                hardDragCardsMapping.Add(cardObj, card);

                //Create Card Slot
                GameObject cardSlot = CreateCardSlot(hardDragCardParent);
                cardSlot.transform.position = cardObj.transform.position;
                hardCardSlots.Add(cardSlot.GetComponent<CardSlot>());
            }


            //Magnets
            Magnet[] magnets = easyDropBarParent.GetComponentsInChildren<Magnet>();
            foreach (Magnet magnet in magnets)
            {
                easyMagnets.Add(magnet);
            }

            magnets = mediumDropBarParent.GetComponentsInChildren<Magnet>();
            foreach (Magnet magnet in magnets)
            {
                mediumMagnets.Add(magnet);
            }

            magnets = hardDropBarParent.GetComponentsInChildren<Magnet>();
            foreach (Magnet magnet in magnets)
            {
                hardMagnets.Add(magnet);
            }

            // Lets the drag handler ask this module where a released card should go back to.
            DragAndDropHandler.OnFindReturnPositionApp1Module1 += OnFindReturnPositionApp1Module1;
        }

        protected override void OnDestroy()
        {
            // Static events would otherwise keep calling into this destroyed module.
            ClickHandler.OnClick -= OnObjectClicked;
            _draggingController.OnObjectMagnetized -= EvaluateResult;
            DragAndDropHandler.OnFindReturnPositionApp1Module1 -= OnFindReturnPositionApp1Module1;

            base.OnDestroy();
        }

        protected override void Update()
        {
            // The difficulty intro waits until the voice channel is silent, then plays once
            // because the flag is cleared first.
            if (PlayAudioDifficultyIntro)
            {
                if (!GameManager.audioController.IsPlaying(AudioCategory.Voice))
                {
                    PlayAudioDifficultyIntro = false;
                    GameManager.audioController.Play(AudioFile.Module1_IntroDifficulty, AudioCategory.Voice);
                }
            }
            base.Update();
        }

        #endregion

        /// <summary>
        /// Initializes game module with a random task and assigns the card configurations
        /// </summary>
        protected override void InitializeModule(ModuleState state, bool forceAudioTask = false)
        {
             //Start game
            if (possibleTaksIndices.Count == 0)
            {
                // Built lazily on the first round after construction or reset, using the card
                // count of the current difficulty.
                possibleTaksIndices = CalculateAllPossibleTasks();
            }

            // The integer Random.Range excludes its upper bound, so any pool index can be drawn.
            int indexIntoPossibleTasksList = UnityEngine.Random.Range(0, possibleTaksIndices.Count);
            List<int> randomTask = possibleTaksIndices[indexIntoPossibleTasksList];

            // Removing the drawn combination means no combination repeats until the pool is
            // exhausted and rebuilt.
            possibleTaksIndices.RemoveAt(indexIntoPossibleTasksList);

            //Shuffle random task related to configuration indices of cards into the slots
            randomTask.Shuffle();


            //Error handling
            if (GetDragCardsMapping().Count != randomTask.Count)
            {
                Debug.LogError("Did not find enough configuration indices for all drag cards!");
            }


            //Apply the card configurations and display them
            int counter = 0;
            // Walks the current difficulty's cards while counter steps through the shuffled
            // combination in parallel.
            foreach (KeyValuePair<GameObject, DragCard> kvp in GetDragCardsMapping())
            {
                GameObject cardObj = kvp.Key;
                DragCard cardComponent = kvp.Value;

                //We have the indices starting with 1
                int indexForConfiguration = randomTask[counter] - 1;

                
                // Combinations hold 1-based numbers, so a drawn 3 selects possibleGameCards[2].
                DragCardConfiguration config = possibleGameCards[indexForConfiguration];
                // SetSpecialConfiguration also pushes the configuration into the base card through
                // SetConfiguration.
                cardComponent.SetSpecialConfiguration(config);
                
                //Random angle of the card
                float randomAngle = UnityEngine.Random.Range(-RandomAngleDegrees, RandomAngleDegrees);
                // Tilts the card only around the z axis, by a float between minus and plus
                // RandomAngleDegrees.
                Vector3 eulerAngles = new Vector3(0, 0, randomAngle);
                cardObj.transform.localEulerAngles = eulerAngles;

                counter++;
            }

            // Allows the wrong-result voice line to play again, once, in the new round.
            feedbackAudioPlayedForWrongResult = false;

            //Update available interactive objects
            ShowOnlyNeededDragCards();
            ShowOnlyNeededDropBars();

            // Called after the drop bars are switched so the dragging controller only snaps to the
            // current difficulty's magnets.
            _draggingController.UpdateMagnets(GetMagnets());
        }

        /// <summary>
        /// Resets the whole module to its opening state
        /// </summary>
        protected override void ResetModule(bool showDifficultySelection = true)
        {
            // Reset possible task indices
            possibleTaksIndices.Clear();
        
            //mothers job now
            base.ResetModule(showDifficultySelection);

            // Refreshes visibility for whatever Difficulty the base reset leaves; the default case
            // hides every group.
            ShowOnlyNeededDragCards();
            ShowOnlyNeededDropBars();
        }


        /// <summary>
        /// Starts the game with intro sequence which explains the game and plays an audio file
        /// </summary>
        protected override void StartWithIntro()
        {
            base.StartWithIntro();
            // Achievement time tracking begins only after the base intro has started.
            BeginTimeTrackingForAchievement();
        }

        /// <summary>
        /// Computes the expected count C(n, k), where n is the number of possible cards and k is
        /// the number of cards shown, then generates every combination and checks the count.
        /// Example: n = 5 and k = 3 give a numerator of 5·4·3 = 60 and a denominator of 3! = 6, so
        /// 10 tasks.
        /// </summary>
        protected List<List<int>> CalculateAllPossibleTasks()
        {
            //Calculate n! / k! / (n-k)!
            //Solve numerator of division partially
            int numerator = 1;
            // Runs k times, multiplying n down to n − k + 1; this is n!/(n−k)! without computing
            // full factorials.
            for (int i = possibleGameCards.Count; i > (possibleGameCards.Count - GetDragCardsMapping().Count); i--)
            {
                numerator *= i;
            }

            //Solve denominator of division
            int denominator = 1;
            for (int i = 1; i <= GetDragCardsMapping().Count; i++)
            {
                denominator *= i;
            }

            int expectedTaskCount = numerator / denominator;

            List<List<int>> result = new List<List<int>>();

            //Calculate all ascending combinations for given options
            List<int> currentResult = new List<int>();
            // Working buffer of k slots that the helper overwrites position by position.
            for (int i = 0; i < GetDragCardsMapping().Count; i++)
            {
                currentResult.Add(0);
            }


            // A basis of 0 makes the first position start at 1, matching the 1-based indices used
            // in InitializeModule.
            CalculateAllPossibleTasksHelperFunction(0, possibleGameCards.Count, 1, GetDragCardsMapping().Count, currentResult, result);

            //Error handling
            if (expectedTaskCount != result.Count)
            {
                // On a mismatch the generated list is still returned and used.
                Debug.LogError("Number of possible tasks does not match the found combinations!");
            }
            else
            {
                Debug.Log("Found " + result.Count + " possible taks.");
            }

            return result;
        }

        /// <summary>
        /// Fills numbers[depth-1] with each value above basis up to maxNumber, then recurses with
        /// that value as the new basis, so each sequence is strictly increasing and each
        /// combination appears once. Example: maxNumber 4 and maxDepth 2 yield [1,2], [1,3], [1,4],
        /// [2,3], [2,4], [3,4].
        /// </summary>
        protected void CalculateAllPossibleTasksHelperFunction(int basis, int maxNumber, int depth, int maxDepth, List<int> numbers, List<List<int>> results)
        {
            for (int currentNumber = basis + 1; currentNumber < maxNumber + 1; currentNumber++)
            {
                numbers[depth - 1] = currentNumber;
                if (depth == maxDepth)
                {
                    //Add current analysis to results
                    List<int> current = new List<int>();
                    // Copied because the shared buffer is overwritten by the following iterations.
                    foreach (int num in numbers)
                    {
                        current.Add(num);
                    }

                    results.Add(current);
                }
                else
                {
                    //Solve recursively
                    CalculateAllPossibleTasksHelperFunction(currentNumber, maxNumber, depth + 1, maxDepth, numbers, results);
                }
            }
        }

        private GameObject CreateCardSlot(GameObject parentObj)
        {
            GameObject cardSlotInstance = GameObject.Instantiate(cardSlotTemplate);
            cardSlotInstance.transform.SetParent(parentObj.transform);
            // SetParent keeps the world scale by adjusting the local scale; resetting it to 1
            // makes the slot take on the parent's scale instead.
            cardSlotInstance.transform.localScale = new Vector3(1, 1, 1);

            return cardSlotInstance;
        }

        /// <summary>
        /// Any difficulty other than the three returns a fresh empty dictionary on each call, so
        /// nothing is shared in that case.
        /// </summary>
        protected Dictionary<GameObject, DragCard> GetDragCardsMapping()
        {
            Dictionary<GameObject, DragCard> result;

            switch (Difficulty)
            {
                case Difficulty.Easy:
                    {
                        result = easyDragCardsMapping;
                    }
                    break;
                case Difficulty.Medium:
                    {
                        result = mediumDragCardsMapping;
                    }
                    break;
                case Difficulty.Hard:
                    {
                        result = hardDragCardsMapping;
                    }
                    break;
                default:
                    {
                        result = new Dictionary<GameObject, DragCard>();
                    }
                    break;
            }

            return result;
        }

        protected List<CardSlot> GetCardSlots()
        {
            List<CardSlot> result;

            switch (Difficulty)
            {
                case Difficulty.Easy:
                    {
                        result = easyCardSlots;
                    }
                    break;
                case Difficulty.Medium:
                    {
                        result = mediumCardSlots;
                    }
                    break;
                case Difficulty.Hard:
                    {
                        result = hardCardSlots;
                    }
                    break;
                default:
                    {
                        result = new List<CardSlot>();
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the position of the nearest slot that is free for this card, measured in x and y
        /// only. It falls back to defaultPosition when there are no slots or none is free. Example:
        /// free slots at distances 2 and 5 return the first. A shortestDistance of −1 marks that no
        /// slot has been found yet.
        /// </summary>
        private Vector3 OnFindReturnPositionApp1Module1(GameObject card, Vector3 defaultPosition)
        {
            List<CardSlot> cardSlots = GetCardSlots();
            if (cardSlots.Count <= 0)
            {
                return defaultPosition;
            }

            Vector3 currentCardPos = card.transform.position;
            Vector3 result = defaultPosition;
            float shortestDistance = -1.0f;

            foreach (CardSlot slot in cardSlots)
            {
                if (!slot.IsSlotFreeForCard(card))
                {
                    //Slot is not free, we cannot return there
                    continue;
                }

                Vector3 slotPos = slot.gameObject.transform.position;
                // Vector3 converts implicitly to Vector2 here, dropping z.
                float distance = Vector2.Distance(currentCardPos, slotPos);

                if (shortestDistance < 0.0f || distance < shortestDistance)
                {
                    shortestDistance = distance;
                    result = slotPos;
                }
            }
            return result;
        }

        protected List<Magnet> GetMagnets()
        {
            List<Magnet> result;

            switch (Difficulty)
            {
                case Difficulty.Easy:
                    {
                        result = easyMagnets;
                    }
                    break;
                case Difficulty.Medium:
                    {
                        result = mediumMagnets;
                    }
                    break;
                case Difficulty.Hard:
                    {
                        result = hardMagnets;
                    }
                    break;
                default:
                    {
                        result = new List<Magnet>();
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Exactly one card group is active for a known difficulty, and none for any other value;
        /// ShowOnlyNeededDropBars mirrors this for the bars.
        /// </summary>
        protected void ShowOnlyNeededDragCards()
        {
            switch (Difficulty)
            {
                case Difficulty.Easy:
                    {
                        easyDragCardParent.SetActive(true);
                        mediumDragCardParent.SetActive(false);
                        hardDragCardParent.SetActive(false);
                    }
                    break;
                case Difficulty.Medium:
                    {
                        easyDragCardParent.SetActive(false);
                        mediumDragCardParent.SetActive(true);
                        hardDragCardParent.SetActive(false);
                    }
                    break;
                case Difficulty.Hard:
                    {
                        easyDragCardParent.SetActive(false);
                        mediumDragCardParent.SetActive(false);
                        hardDragCardParent.SetActive(true);
                    }
                    break;
                default:
                    {
                        easyDragCardParent.SetActive(false);
                        mediumDragCardParent.SetActive(false);
                        hardDragCardParent.SetActive(false);
                    }
                    break;
            }
        }

        protected void ShowOnlyNeededDropBars()
        {
            switch (Difficulty)
            {
                case Difficulty.Easy:
                    {
                        easyDropBarParent.SetActive(true);
                        mediumDropBarParent.SetActive(false);
                        hardDropBarParent.SetActive(false);
                    }
                    break;
                case Difficulty.Medium:
                    {
                        easyDropBarParent.SetActive(false);
                        mediumDropBarParent.SetActive(true);
                        hardDropBarParent.SetActive(false);
                    }
                    break;
                case Difficulty.Hard:
                    {
                        easyDropBarParent.SetActive(false);
                        mediumDropBarParent.SetActive(false);
                        hardDropBarParent.SetActive(true);
                    }
                    break;
                default:
                    {
                        easyDropBarParent.SetActive(false);
                        mediumDropBarParent.SetActive(false);
                        hardDropBarParent.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Evaluates the result of the current answer and takes the correct action
        /// </summary>
        private void EvaluateResult()
        {
            //HACK: Sometimes the timer is paused and not set to false again.
            //This can lead to badly modelled analytics. We test a theory here that the unpausing phase
            // is missed in rare cases.

            GameManager.PauseCountingForLockDown = false;

            resultList.Clear();
            // Returns without feedback until every current magnet holds a DragCard.
            bool allMagnetsFilled = GetCardValuesForAllMagnets(resultList);
            if (!allMagnetsFilled)
            {
                return;
            }

            bool listOrderedCorrectly = IsListOrderedCorrectly(resultList, useAscendingOrder);

            //Highlight wrong cards
            HighlightWrongCardsOnMagnets(resultList);

            if (listOrderedCorrectly)
            {
                //Disable input screen
                DisableInputScreen.Show();
                // Cuts any running voice line so the feedback does not overlap it.
                GameManager.audioController.StopPlayback(AudioCategory.Voice);

                //Correct solution
                GameManager.audioController.Play(AudioFile.Effect_Feedback_Positiv, AudioCategory.Effect,
                    () =>
                {

                    // Stays true while the correct-result voice plays; OnShowTask reads it, and
                    // DelayedStartNewRound clears it.
                    PlayingPositivRoundFeedback = true;
                    GameManager.audioController.Play(AudioFile.Module_Generic_CorrectResult, AudioCategory.Voice, DelayedStartNewRound, true);
                    
                }, false);
            }
            else
            {
                //Wrong solution
                if (!feedbackAudioPlayedForWrongResult)
                {
                    // Only the first complete wrong placement in a round plays the voice line;
                    // every wrong placement still records a mistake.
                    feedbackAudioPlayedForWrongResult = true;
                    GameManager.audioController.Play(AudioFile.Module_Generic_WrongResult, AudioCategory.Voice, null, true);
                }

                MistakeMadeInCurrentRound();
            }
        }

        protected void DelayedStartNewRound()
        {
            // Cleared before the 1.5 second wait, so a task shown afterwards sees the feedback as
            // finished.
            PlayingPositivRoundFeedback = false;
            StartCoroutine(StartNewRoundAfterSeconds(1.5f));
        }

        protected IEnumerator StartNewRoundAfterSeconds(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            StartNewRound(false);
        }

        /// <summary>
        /// Private function used to fill the list which is used to analyze the result
        /// </summary>
        private bool GetCardValuesForAllMagnets(List<float> cardValueList)
        {
            // Appends values in magnet order and stops at the first empty magnet or at an object
            // without a DragCard, returning false with a partly filled list. With zero magnets it
            // returns true and an empty list, which IsListOrderedCorrectly then rejects.
            bool resultPossible = true;

            foreach (Magnet magnet in GetMagnets())
            {
                //get card on magnet:
                GameObject cardObj = magnet.GetMagnetizedObject();
                if (cardObj == null)
                {
                    resultPossible = false;
                    break;
                }

                DragCard card = cardObj.GetComponent<DragCard>();
                if (card == null)
                {
                    resultPossible = false;
                    break;
                }

                //Get number value
                float value = card.GetSpecialConfiguration().GetSortValue();
                cardValueList.Add(value);
            }

            return resultPossible;
        }

        /// <summary>
        /// Analyzes if elements in list are ordered correctly
        /// Ascending order: 
        ///     e.g.: 1, 2, 3, 4: Returns true
        ///           4, 3, 2, 1: Returns false
        /// Descending order:
        ///     e.g.: 4, 3, 2, 1: Returns true
        ///           1, 2, 3, 4: Returns false
        /// </summary>
        /// <param name="cardValueList">List which needs to be ordered, empty list will return false</param>
        /// <param name="ascendingOrder">Ascending order will be checked if set to true, descending order will be checked if set to false</param>
        private bool IsListOrderedCorrectly(List<float> cardValueList, bool ascendingOrder)
        {
            // So a round with no magnets is evaluated as wrong.
            if (cardValueList.Count <= 0)
            {
                return false;
            }

            bool listOrderedCorrectly = true;
            float previousValue = cardValueList[0];

            for (int i = 1; i < cardValueList.Count; i++)
            {
                float value = cardValueList[i];
                if (ascendingOrder)
                {
                    // Only a strict inversion fails, so equal neighbours pass: 1, 2, 2, 3 counts
                    // as ascending.
                    if (previousValue > value)
                    {
                        listOrderedCorrectly = false;
                        break;
                    }
                }
                else
                {
                    if (previousValue < value)
                    {
                        listOrderedCorrectly = false;
                        break;
                    }
                }
                previousValue = value;
            }
            return listOrderedCorrectly;
        }

        /// <summary>
        /// Creates an ordered list based on the card values. Uses the setting which order 
        /// shall be used. Ascending order if set to true.
        /// </summary>
        private List<float> GetCorrectSortingOrderList(List<float> cardValueList)
        {
            // Sorts a copy so the caller's magnet-order list stays unchanged.
            List<float> result = new List<float>();

            foreach (float num in cardValueList)
            {
                result.Add(num);
            }

            if (useAscendingOrder)
            {
                //ascending order
                result.Sort(delegate(float a, float b)
                {
                    return a.CompareTo(b);
                });
            }
            else
            {
                //descending order
                result.Sort(delegate(float a, float b)
                {
                    return b.CompareTo(a);
                });
            }
            return result;
        }

        /// <summary>
        /// Highlights all wrong cards on each magnet for a comparison against the given order list.
        /// </summary>
        private void HighlightWrongCardsOnMagnets(List<float> cardValueList)
        {
            List<float> orderList = GetCorrectSortingOrderList(cardValueList);
            List<Magnet> magnets = GetMagnets();
            // Guards indexing when the value list stopped short of the magnet count.
            int numberOfMagnets = Mathf.Min(orderList.Count, magnets.Count); //We want to make sure we only access valid ranges

            //Show magnet fail highlight
            for (int i = 0; i < numberOfMagnets; i++)
            { 
                Magnet magnet = magnets[i];
                float correctValue = orderList[i];
            
                //get card on magnet:
                GameObject cardObj = magnet.GetMagnetizedObject();
                if (cardObj == null)
                {
                    continue;
                }

                DragCard card = cardObj.GetComponent<DragCard>();
                if (card == null)
                {
                    continue;
                }

                //Check value of card
                float value = card.GetSpecialConfiguration().GetSortValue();
                // Compares values, not cards, so cards with equal values are interchangeable.
                // Example: magnet values 3, 1, 2 in ascending mode compare against 1, 2, 3, and
                // all three cards are highlighted.
                if (value != correctValue)
                {
                    //wrong
                    card.ShowCardFailHightlight(true);
                }
                else
                {
                    //correct
                    card.ShowCardFailHightlight(false);
                }
            }
        }

        /// <summary>
        /// Opens zoom with the configuration of the clicked card
        /// </summary>
        protected override void OnObjectClicked(GameObject clickedObject)
        {
            //HACK: Sometimes the timer is paused and not set to false again.
            //This can lead to badly modelled analytics. We test a theory here that the unpausing phase
            // is missed in rare cases.

            GameManager.PauseCountingForLockDown = false;

            // Cards of inactive difficulties are in dragCardObjects but not in the current
            // mapping, so their zoom opens with a null configuration.
            if (dragCardObjects.Contains(clickedObject))
            {
                DragCardConfiguration cardConfig = null;
                if (GetDragCardsMapping().ContainsKey(clickedObject))
                {
                    cardConfig = GetDragCardsMapping()[clickedObject].GetSpecialConfiguration();
                }

                _zoomingController.ShowZoom(clickedObject, cardConfig);
            }
        }

        protected override void OnShowTutorial()
        {
            base.OnShowTutorial();
            GameManager.audioController.Play(AudioFile.Module1_IntroTutorial_2, AudioCategory.Voice);
        }

        protected override void OnShowTask()
        {
            base.OnShowTask();
            // The last argument is false while the positive round feedback is still playing.
            GameManager.audioController.Play(AudioFile.Module1_Task, AudioCategory.Voice, null, !PlayingPositivRoundFeedback);
        }

        protected override void PlayIntroOnModuleStarted()
        {
            // On first open, two tutorial clips play in sequence and lockdown counting stays
            // paused until the second clip finishes.
            if (WasModuleOpenendFirstTime())
            {
                //Play module intro and then tutorial
                GameManager.PauseCountingForLockDown = true;
                GameManager.audioController.Play(AudioFile.Module1_IntroTutorial, AudioCategory.Voice, () =>
                    {
                        GameManager.audioController.Play(AudioFile.Module1_IntroTutorial_2, AudioCategory.Voice, () =>
                            {
                                GameManager.PauseCountingForLockDown = false;
                            });
                    });
            }
            else
            {
                GameManager.audioController.Play(AudioFile.Module1_Intro_Return, AudioCategory.Voice);
            }
        }
    }
}
