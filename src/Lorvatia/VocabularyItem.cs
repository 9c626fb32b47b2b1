/*
 * Base for vocabulary items that can speak a clip. Subclasses set AudioClip through SetVocabulary,
 * and PlayAudio plays that clip in the Voice category.
 */
using UnityEngine;

namespace Lorvatia
{
    public abstract class VocabularyItem : InteractableObject
    {
        public AudioClip AudioClip { get; protected set; }
        
        public override bool PlayAudio(bool ignoreExistingCallbacks = false, Audio.AudioController.OnAudioFinishedPlaying callback = null)
        {
            // Returning false tells callers nothing played, so they can fall back to other audio,
            // as the zoom controllers do. The callback is not invoked in this case.
            if (!AudioClip)
                return false;

            // Played at full volume in the Voice category, so StopPlayback(AudioCategory.Voice)
            // elsewhere also stops it.
            GameManager.audioController.PlayAudioClip(AudioClip, 1f, Audio.AudioCategory.Voice, callback, ignoreExistingCallbacks);
            return true;
        }
        
        public abstract void SetVocabulary(Scripts.App2English.Models.IVocabulary vocabulary);
    }
}
