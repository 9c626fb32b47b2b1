/*
 * Extends the shared audio controller contract with a Play overload taking an AudioFile,
 * defaulting to the voice category.
 */
using Lorvatia.Audio;

namespace Assets.Scripts.App1Uhrzeit.Audio
{
    public interface IApp1AudioController : IAudioController
    {
        void Play(AudioFile audioFile, AudioCategory audioCategory = AudioCategory.Voice, AudioController.OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false);
    }
}
