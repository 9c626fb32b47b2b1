/*
 * Drives the header bar. Setters show or hide each of the nine serialized elements, and the
 * navigation methods report button presses without acting on them. Back and tutorial are announced
 * both as EventAggregator messages and as static C# events. Task, construct and shop use only
 * static events, and the vocabulary book uses only a message. Screen controllers such as the
 * construction and in-game module controllers subscribe to these static events and choose what
 * happens. The Escape key triggers GoToBack.
 */
using Assets.Scripts.EventMessages;
using Assets.UnityLib.EventAggregator;
using UnityEngine;
using Lorvatia.Audio;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
    public class HeaderBarScreenController : MonoBehaviour
    {
        public delegate void HeaderBarEvent();
        public static event HeaderBarEvent OnGoBack;
        public static event HeaderBarEvent OnShowTutorial;
        public static event HeaderBarEvent OnShowTask;
        public static event HeaderBarEvent OnShowConstruct;
        public static event HeaderBarEvent OnShowShop;

        /// <summary>
        /// Read-only access to the construct button object, separate from ShowConstructButton.
        /// </summary>
        public GameObject ConstructButton { get { return constructButton; } }

        [SerializeField]
        protected GameObject backButton;
        [SerializeField]
        protected GameObject tutorialButton;
        [SerializeField]
        protected GameObject taskButton;
        [SerializeField]
        protected GameObject thalerContainer;
        [SerializeField]
        protected GameObject shopButton;
        [SerializeField]
        protected GameObject constructButton;
        [SerializeField]
        protected GameObject parentalControlButton;
        [SerializeField]
        protected GameObject vocabularyBookButton;

        [SerializeField]
        protected GameObject fullVersionButton;

        public Animator animator;

        protected void HideScreen()
        {
            GetMyScreen().Hide();
        }

        protected HeaderBarScreen GetMyScreen()
        {
            return ScreenManager.Instance.GetScreen<HeaderBarScreen>("HeaderBarScreen");
        }

        /// <summary>
        /// All nine fields must be assigned; an unassigned one throws and leaves the elements after
        /// it unchanged.
        /// </summary>
        public void HideAllElements()
        {
            backButton.SetActive(false);
            tutorialButton.SetActive(false);
            taskButton.SetActive(false);
            thalerContainer.SetActive(false);
            shopButton.SetActive(false);
            constructButton.SetActive(false);
            parentalControlButton.SetActive(false);
            vocabularyBookButton.SetActive(false);
            fullVersionButton.SetActive(false);
        }

        /// <summary>
        /// Mirror of HideAllElements with the same requirement that every field is assigned.
        /// </summary>
        public void ShowAllElements()
        {
            backButton.SetActive(true);
            tutorialButton.SetActive(true);
            taskButton.SetActive(true);
            thalerContainer.SetActive(true);
            shopButton.SetActive(true);
            constructButton.SetActive(true);
            parentalControlButton.SetActive(true);
            vocabularyBookButton.SetActive(true);
            fullVersionButton.SetActive(true);
        }

        /// <summary>
        /// The default of true lets a button or event binding with no argument simply show the
        /// element; pass false to hide it.
        /// </summary>
        public void ShowBackButton(bool show = true)
        {
            backButton.SetActive(show);
        }

        public void ShowTutorialButton(bool show = true)
        {
            tutorialButton.SetActive(show);
        }

        public void ShowTaskButton(bool show = true)
        {
            taskButton.SetActive(show);
        }

        public void ShowThaler(bool show = true)
        {
            thalerContainer.SetActive(show);
        }

        public void ShowShopButton(bool show = true)
        {
            shopButton.SetActive(show);
        }

        public void ShowConstructButton(bool show = true)
        {
            constructButton.SetActive(show);
        }

        public void ShowParentalControlButton(bool show = true)
        {
            parentalControlButton.SetActive(show);
        }

        public void ShowVocabularyBookButton(bool show = true)
        {
            vocabularyBookButton.SetActive(show);
        }

        public void ShowFullVersionButton(bool show = true)
        {
            fullVersionButton.SetActive(show);
        }

        public void Update()
        {
            // GetKeyUp is true only in the frame the key is released, so one press triggers one
            // back action.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                GoToBack();
            }
        }

        /// <summary>
        /// Voice audio is stopped before both channels fire, so every subscriber on either channel
        /// sees the same state.
        /// </summary>
        public void GoToBack()
        {
            GameManager.audioController.StopPlayback(AudioCategory.Voice);
            EventAggregator.Instance.Publish(new GoBackMessage());
            if (OnGoBack != null)
                OnGoBack();
        }

        public void ShowTutorial()
        {
            EventAggregator.Instance.Publish(new ShowTutorialMessage());
            if (OnShowTutorial != null)
                OnShowTutorial();
        }

        /// <summary>
        /// Task, construct and shop publish no aggregator message; only subscribers to the static
        /// events react.
        /// </summary>
        public void ShowTask()
        {
            if (OnShowTask != null)
                OnShowTask();
        }

        public void GoToConstruct()
        {
            if (OnShowConstruct != null)
                OnShowConstruct();
        }

        public void GoToShop()
        {
            if (OnShowShop != null)
                OnShowShop();
        }

        /// <summary>
        /// Uses only the aggregator message; no static event is raised.
        /// </summary>
        public void GoToVocabularyBook()
        {
            EventAggregator.Instance.Publish(new LoadSceneMessage("VocabularyBook"));
        }
    }
}
