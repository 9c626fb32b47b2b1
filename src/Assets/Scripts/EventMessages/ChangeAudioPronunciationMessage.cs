/*
 * Event message that carries the audio pronunciation setting to switch to; the value is set only
 * through the constructor.
 */
using Lorvatia.Configuration;

namespace Assets.Scripts.EventMessages
{
    public class ChangeAudioPronunciationMessage
    {
        public ChangeAudioPronunciationMessage(AudioPronounciation audioPronounciation)
        {
            AudioPronounciation = audioPronounciation;
        }

        public AudioPronounciation AudioPronounciation { get; private set; }
    }
}
