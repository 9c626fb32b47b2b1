/*
 * Applies a card configuration asset to the card's visuals, setting the sprite renderer's sprite
 * and tint and clearing the text mesh, and plays the configured voice audio through the shared
 * audio controller. SetConfiguration has to run before PlayAudio, since PlayAudio reads the stored
 * configuration without a null check.
 */
using Lorvatia.Audio;
using Lorvatia.Configuration;

namespace Lorvatia
{
    using UnityEngine;

    public class BaseCard : InteractableObject
    {
        [SerializeField] protected TextMesh cardText;
        protected BaseCardConfiguration Configuration;

        public void SetConfiguration(BaseCardConfiguration newConfig)
        {
            Configuration = newConfig;
            // A null configuration is still stored, but the previous sprite, color and text are
            // left as they were.
            if (GetConfiguration() == null)
                return;

            if (cardText)
                cardText.text = string.Empty;

            if (GetSpriteRenderer())
            {
                GetSpriteRenderer().sprite = GetConfiguration().GetCardSprite();
                GetSpriteRenderer().color = GetConfiguration().GetSpriteColor();
            }
        }

        public BaseCardConfiguration GetConfiguration()
        {
            return Configuration;
        }

        public override bool PlayAudio(bool ignoreExistingCallbacks = false, AudioController.OnAudioFinishedPlaying callback = null)
        {
            // Throws if no configuration is set. Returns false when the assigned file is
            // AudioFile.INVALID, so callers can fall back.
            AudioFile assignedAudio = Configuration.GetAssignedAudioFile();

            if (assignedAudio != AudioFile.INVALID)
            {
                GameManager.audioController.Play(assignedAudio, AudioCategory.Voice, callback, ignoreExistingCallbacks);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing here; subclasses can override it to voice the card's value.
        /// </summary>
        public virtual void PlayAudioForCardValue(bool ignoreExisitingCallbacks = false)
        { }
    }
}
