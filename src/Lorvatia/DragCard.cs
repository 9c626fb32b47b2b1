using UnityEngine;
using Lorvatia.Configuration;
using Lorvatia.Audio;

namespace Lorvatia
{
    /// <summary>
    /// Represents a game card which can be dragged and sorted by its value
    /// </summary>
    public class DragCard : BaseCard
    {
        //Scene Objects:------------
        [SerializeField]
        protected GameObject cardFailHightlight;

        //Class variables:
        protected DragCardConfiguration specialConfiguration;

        #region Unity Functions
        private void Awake()
        {
            // Every card subscribes to a static event, so each one hears every drag start; the
            // handler filters for its own object.
            DragAndDropHandler.OnStartDragging += OnStartDragging;
        }

        private void OnDestroy()
        {
            // The static event would otherwise keep a reference to this destroyed card and call
            // into it.
            DragAndDropHandler.OnStartDragging -= OnStartDragging;
        }

        #endregion
        /// <summary>
        /// Sets special configuration for this drag card, i.e. the card to display
        /// and the value used for sorting
        /// </summary>
        public void SetSpecialConfiguration(DragCardConfiguration newConfig)
        {
            // Must be stored before SetConfiguration below, because that call reads it back
            // through GetSpecialConfiguration.
            specialConfiguration = newConfig;

            //inject base version for the mother class to have the works
            SetConfiguration(GetSpecialConfiguration());
        }
        /// <summary>
        /// Returns special configuration for this drag card, i.e. the card to display
        /// and the value used for sorting
        /// </summary>
        public DragCardConfiguration GetSpecialConfiguration()
        {
            return specialConfiguration;
        }

        /// <summary>
        /// Plays the audio file which corresponds to the number which is represented by this card
        /// </summary>
        public override void PlayAudioForCardValue(bool ignoreExisitingCallbacks = false)
        {
            // -1 is the serialized default of sortValue, so a card whose configuration never set a
            // value plays no audio.
            if (specialConfiguration.GetSortValue() != -1.0f)
            {
                ITimeValuesAudioController timeAudioController = GameManager.audioController as ITimeValuesAudioController;
                // Only audio controllers that implement ITimeValuesAudioController can speak the
                // value; with any other controller nothing plays.
                if (timeAudioController != null)
                {
                    timeAudioController.PlayAudioForTimeValue(specialConfiguration.GetSortValue(), false, AudioCategory.Voice, null, ignoreExisitingCallbacks);
                }
            }
        }

        public void ShowCardFailHightlight(bool show)
        {
            cardFailHightlight.SetActive(show);
        }

        /// <summary>
        /// Function is called whenever drag and drop handler starts dragging
        /// </summary>
        /// <param name="draggedObject">Object dragged.</param>
        private void OnStartDragging(GameObject draggedObject)
        {
            // Ignore drags of other cards so only the picked-up card loses its fail highlight.
            if (draggedObject != this.gameObject)
            {
                return;
            }

            // Picking the card up again clears the red marking from the last evaluation; the next
            // evaluation decides it anew.
            ShowCardFailHightlight(false);
        }
    }
}
