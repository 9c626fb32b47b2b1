/*
 * Base component for clickable scene objects: it exposes the sprite of the object's SpriteRenderer
 * and a virtual audio hook that subclasses override.
 */
using Lorvatia.Audio;
using UnityEngine;

namespace Lorvatia
{
    public class InteractableObject : MonoBehaviour
    {
        protected SpriteRenderer SRenderer;

        /// <summary>
        /// Plays the object's own audio; returns false when it has none.
        /// </summary>
        public virtual bool PlayAudio(bool ignoreExistingCallbacks = false, AudioController.OnAudioFinishedPlaying callback = null)
        {
            return false;
        }

        public Sprite Sprite
        {
            get { return GetSpriteRenderer().sprite; }
            set { GetSpriteRenderer().sprite = value; }
        }

        /// <summary>
        /// Looks up the SpriteRenderer once and caches it. While no renderer is attached, the
        /// lookup repeats on each call and Sprite access fails.
        /// </summary>
        protected SpriteRenderer GetSpriteRenderer()
        {
            if (SRenderer == null)
            {
                SRenderer = GetComponent<SpriteRenderer>();
            }
            return SRenderer;
        }
    }
}
