/*
 * Runs a hidden-object scene for one topic. Awake collects every HiddenItem child and hides it;
 * OnSelectDifficulty then shows the items that have a vocabulary and queues them as not found.
 * Clicking an item zooms it and shows its name card and audio. Update makes the first unfound item
 * shine after 1 second and then every 5 seconds. The zoom controller's events drive the card
 * fade-in and the check for completion, and once every shown item is found, praise audio leads
 * into loading the next scene.
 */
using Assets.Scripts.App2English.Audio;
using Assets.Scripts.App2English.Services;
using Assets.Scripts.Services;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using System.Collections.Generic;
using Scripts.App2English.Models;
using UnityEngine;
using System.Linq;
using UnityGameBase;

namespace Lorvatia.Module
{
    [RequireComponent(typeof(ZoomingController))]
    public class ModuleFindItems : ModuleController
    {

        [SerializeField] protected VocabularyTopic Topic;
        [SerializeField] protected GameObject ItemsContainer;
        [SerializeField] protected SpriteRenderer CardBackground;
        [SerializeField] protected TextMesh CardText;

        /// <summary>
        /// Items and ItemsObjects are filled together in Awake, so index i refers to the same item
        /// in both lists; OnZoomHidden relies on this.
        /// </summary>
        protected List<HiddenItem> Items;
        /// <summary>
        /// Holds the shown items not yet clicked, in vocabulary order; its first entry is the one
        /// that shines.
        /// </summary>
        protected List<HiddenItem> ItemsNotFound;
        protected List<GameObject> ItemsObjects;

        private GoTweenConfig _cardBgFadeInConfig;
        private HiddenItem _zoomedItem;
        private bool _solved;
        private ZoomingController _zoomingController;

        private IModuleService _moduleService;
        private IAudioService _audioService;

        /// <summary>
        /// The hint timer counts while this is true, and when it reaches the threshold the first
        /// unfound item shines.
        /// </summary>
        private bool _countSecondsForHighlighting;
        private float _timeSinceLastItemFound;
        /// <summary>
        /// The wait is 1 second before the first hint and again after each zoom closes, and 5
        /// seconds between later hints.
        /// </summary>
        private float _secondsUntilNextItemHighlighting = 1f;

        /// <summary>
        /// Casts the base configuration; if the asset is of another type, reading this throws
        /// InvalidCastException.
        /// </summary>
        protected App2Module1Configuration SpecialConfiguration { get { return (App2Module1Configuration)Configuration; } } 

        protected override void Awake()
        {
            base.Awake();

            _zoomingController = GetComponent<ZoomingController>();
            _zoomingController.OnZoomHidden += OnZoomHidden;
            _zoomingController.OnZoomInComplete += HandleZoomComplete;

            HiddenItem[] items = ItemsContainer.GetComponentsInChildren<HiddenItem>();
            Items = new List<HiddenItem>();
            ItemsNotFound = new List<HiddenItem>();
            ItemsObjects = new List<GameObject>();

            foreach (HiddenItem item in items)
            {
                Items.Add(item);
                ItemsObjects.Add(item.gameObject);
                // Every item starts hidden; OnSelectDifficulty shows only those that match a
                // vocabulary.
                item.gameObject.SetActive(false);
            }

            _cardBgFadeInConfig = new GoTweenConfig();
            // This fades the card background to opaque white in HandleZoomComplete, and
            // OnZoomHidden makes it transparent again.
            _cardBgFadeInConfig.colorProp("color", Color.white, false);

            _moduleService = ServiceLocator.Instance.Resolve<IModuleService>();
            _audioService = ServiceLocator.Instance.Resolve<IAudioService>();
        }

        protected override void Start()
        {
            IModuleService module1Service = ServiceLocator.Instance.Resolve<IModuleService>();

            Difficulty = module1Service.Difficulty ;

            module1Service.SetTopic(Topic);
            module1Service.SetModule(ModuleConfigId.Module1);

            base.Start();
        }

        protected override void Update()
        {
            // Waits until no voice audio is playing, then plays the topic's difficulty intro once.
            // Room and Kitchen have their own clips, and any other topic uses the third clip.
            if (PlayAudioDifficultyIntro)
            {
                if (GameManager.audioController.IsPlaying(AudioCategory.Voice) == false)
                {
                    PlayAudioDifficultyIntro = false;
                    _audioService.Get<IApp2AudioController>().Play((Topic == VocabularyTopic.Room) ? App2AudioFile.Topicarea1_IntroDifficulty : ((Topic == VocabularyTopic.Kitchen) ? App2AudioFile.Topicarea2_IntroDifficulty : App2AudioFile.Topicarea3_IntroDifficulty), AudioCategory.Voice);
                }
            }
            
            if (_countSecondsForHighlighting)
            {
                _timeSinceLastItemFound += Time.deltaTime;

                // For example, 1 second after the difficulty is chosen the first unfound item
                // shines, the timer resets, and the next shine comes 5 seconds later if no item
                // has been zoomed meanwhile.
                if (_timeSinceLastItemFound >= _secondsUntilNextItemHighlighting)
                {
                    if (ItemsNotFound.Count > 0)
                    {
                        Debug.Log("Item = " + ItemsNotFound[0].transform.name);
                        ItemsNotFound[0].Shine();
                    }

                    _timeSinceLastItemFound = 0f;
                    _secondsUntilNextItemHighlighting = 5f;
                }
            }

            base.Update();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the zoom event handlers that Awake registered.
            _zoomingController.OnZoomHidden -= OnZoomHidden;
            _zoomingController.OnZoomInComplete -= HandleZoomComplete;
        }

        protected override void OnShowTutorial()
        {
            // Once the scene is solved, the tutorial and task prompts are skipped.
            if (_solved)
            {
                return;
            }
            
            base.OnShowTutorial();

            PlayTopicDependentAudio(App2AudioFile.Module1_Tutorial_Topic_Toys, App2AudioFile.Module1_Tutorial_Topic_Food, App2AudioFile.Module1_Tutorial_Topic_Animals);
        }

        protected override void OnShowTask()
        {
            if (_solved)
            {
                return;
            }

            base.OnShowTask();
            
            PlayTopicDependentAudio(App2AudioFile.Module1_Task_Topic_Toys, App2AudioFile.Module1_Task_Topic_Food, App2AudioFile.Module1_Task_Topic_Animals);
        }

        protected override void InitializeModule(ModuleState state, bool forceAudioTask = false)
        {
            // nothing to do here
        }

        protected override void OnSelectDifficulty(Difficulty newDifficulty)
        {
            base.OnSelectDifficulty(newDifficulty);

            // display objects
            List<Vocabulary> vocabularies = _moduleService.GetVocabularies();
            // Vocabularies with no matching item are skipped. SingleOrDefault throws if two items
            // share an id.
            vocabularies.ForEach(x =>
            {
                HiddenItem hiddenItem = Items.SingleOrDefault(y => y.Id == x.Id);

                if (hiddenItem == null)
                {
                    return;
                }
                hiddenItem.SetVocabulary(x);
                hiddenItem.gameObject.SetActive(true);
                ItemsNotFound.Add(hiddenItem);
            });

            _countSecondsForHighlighting = true;

            GameManager.TrackingController.TrackTopicDifficultyEnter((TopicState)Topic, newDifficulty, true);
        }

        protected override void OnObjectClicked(GameObject clickedObject)
        {
            // Clicks made during a zoom or after the scene is solved are ignored.
            if (_zoomingController.Zooming || _solved)
            {
                return;
            }
            
            GameManager.PauseCountingForLockDown = false;

            // check for items
            if (ItemsObjects.Contains(clickedObject))
            {
                // An item that was already found can also be zoomed again; in that case Remove
                // does nothing and Found stays true.
                _zoomingController.ShowZoom(clickedObject);

                HiddenItem item = clickedObject.GetComponent<HiddenItem>();
                ItemsNotFound.Remove(item);
                CardText.text = item.Name;
                item.SetItemFound();

                // stops shining 
                item.AbortShining();

                _zoomedItem = item;

                // Pauses the hints until the zoom closes. The clicked item's shine and the new
                // first unfound item's shine are both stopped, so no hint keeps running during the
                // zoom.
                _countSecondsForHighlighting = false;
                _timeSinceLastItemFound = 0f;

                if (ItemsNotFound.Count > 0)
                {
                    ItemsNotFound[0].AbortShining();
                }
            }
        }

        protected void OnZoomHidden()
        {
            _zoomedItem = null;
            CardBackground.color = new Color(1,1,1,0f);
            CardText.color = new Color(0, 0, 0, 0f);

            _countSecondsForHighlighting = true;
            _secondsUntilNextItemHighlighting = 1f;

            // Returns at the first shown item that is not yet found, and skips inactive items,
            // which got no vocabulary. The success audio plays only when every shown item is
            // found.
            int itemCount = Items.Count;
            for (int i = 0; i < itemCount; i++)
            {
                if (!ItemsObjects[i].activeSelf)
                {
                    continue;
                }

                HiddenItem item = Items[i];
                if (!item.Found)
                {
                    return;
                }
            }

            _audioService.Get<IApp2AudioController>().Play(App2AudioFile.Effect_Feedback_Positiv, AudioCategory.Voice, PlayFeedbackAndGoToModule2);

            _countSecondsForHighlighting = false;
            // Marks the scene as solved, so clicks and prompts are ignored from here on.
            _solved = true;

        }

        private void PlayFeedbackAndGoToModule2()
        {
            PlayTopicDependentAudio(App2AudioFile.Module1_CorrectResult_Toys, App2AudioFile.Module1_CorrectResult_Food, App2AudioFile.Module1_CorrectResult_Animals, GoToModule2Delayed);
        }

        private void GoToModule2Delayed()
        {
            // Invoke looks up GoToModule2 by its name string after 0.5 seconds, so renaming that
            // method would break the transition.
            Invoke("GoToModule2", 0.5f); // delay between two levels
        }


        protected void GoToModule2()
        {
            Game.Instance.sceneTransition.LoadScene(SpecialConfiguration.GetNextSceneName());
        }

        protected override void PlayIntroOnModuleStarted()
        {
            // A module not played before gets the first-time clips. One played before, with
            // WasCurrentTopicModulePlayedBeforeOnlyOnce true, gets the first-return clips;
            // otherwise it gets the return clips.
            bool wasPlayedBefore           = _moduleService.WasCurrentTopicModulePlayedBefore();
            bool wasPlayedBeforeOnlyOnce   = _moduleService.WasCurrentTopicModulePlayedBeforeOnlyOnce();

            if (wasPlayedBefore == false)
            {
                PlayTopicDependentAudio(App2AudioFile.Module1_FirstTime_Topic_Toys, App2AudioFile.Module1_FirstTime_Topic_Food, App2AudioFile.Module1_FirstTime_Topic_Animals);
            }
            else if (wasPlayedBeforeOnlyOnce)
            {
                PlayTopicDependentAudio(App2AudioFile.Module1_FirstReturn_Topic_Toys, App2AudioFile.Module1_FirstReturn_Topic_Food, App2AudioFile.Module1_FirstReturn_Topic_Animals);
            }
            else
            {
                PlayTopicDependentAudio(App2AudioFile.Module1_Return_Topic_Toys, App2AudioFile.Module1_Return_Topic_Food, App2AudioFile.Module1_Return_Topic_Animals);
            }
        }

        protected override void PlayAudioDifficultyIntroIfAppropriate()
        {
            bool wasPlayedBefore = _moduleService.WasCurrentTopicModulePlayedBefore();

            if (wasPlayedBefore == false)
            {
                // Update plays the difficulty intro once voice audio has stopped.
                PlayAudioDifficultyIntro = true;
            }
        }

        protected void HandleZoomComplete()
        {
            // The card fades in over the same duration as the zoom tween, and the zoomed item's
            // audio plays only if an item is set.
            Go.to(CardBackground, _zoomingController.TweenZoomDuration, _cardBgFadeInConfig);

            if (_zoomedItem)
            {
                PlayAudio(_zoomedItem.AudioClip);
            }

            CardText.color = new Color(0, 0, 0, 1);
        }

        private void PlayTopicDependentAudio(App2AudioFile roomAudio, App2AudioFile kitchenAudio, App2AudioFile gardenAudio, AudioController.OnAudioFinishedPlaying callback = null)
        {
            // Room picks the first clip, Kitchen the second, and any other topic the third; the
            // callback is passed on to the audio controller.
            App2AudioFile audio = Topic == VocabularyTopic.Room
                ? roomAudio
                : Topic == VocabularyTopic.Kitchen
                    ? kitchenAudio
                    : gardenAudio;

            _audioService.Get<IApp2AudioController>().Play(audio, AudioCategory.Voice, callback, true);
        }
    }
}
