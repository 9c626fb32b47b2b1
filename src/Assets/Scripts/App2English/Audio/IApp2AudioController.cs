/*
 * Extends the shared audio controller contract with a Play overload taking an App2AudioFile;
 * category defaults to voice and the callback to none.
 */
using UnityEngine;
using UnityEngine.Assertions;

using Lorvatia.Audio;

namespace Assets.Scripts.App2English.Audio
{
    public interface IApp2AudioController : IAudioController
    {
        void Play(App2AudioFile audioFile, AudioCategory audioCategory = AudioCategory.Voice, AudioController.OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false);
    }
}
