using Lorvatia.Audio;
using UnityEngine;

namespace Lorvatia.Configuration
{
    /// <summary>
    /// Configuration data that can be attached to the selection card of a module.
    /// </summary>
    public abstract class BaseCardConfiguration : ScriptableObject
    {
        /// <summary>
        /// The colour defaults to white, so the sprite is not tinted unless set.
        /// </summary>
        [SerializeField] protected Sprite cardSprite;
        [SerializeField] protected Color spriteColor = Color.white;
        [SerializeField] protected AudioFile audioFile;
        
        #region Accessors

        public Sprite GetCardSprite()
        {
            return cardSprite;
        }

        public Color GetSpriteColor()
        {
            return spriteColor;
        }

        public AudioFile GetAssignedAudioFile()
        {
            return audioFile;
        }
        #endregion

        /// <summary>
        /// Returns all variable content of the scriptable object in a formatted string.
        /// </summary>
        public abstract string GetFormattedText();
    }
}
