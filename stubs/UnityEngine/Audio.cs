// Stand-in for Unity's engine (UnityEngine): audio clips and sources. Nothing is heard: a source
// plays for its clip's length in game time and each play is logged as "audio SOURCE CLIP".
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
        /// <summary>A silent clip one second long, for a sound the game has no recording of.</summary>
        public static AudioClip Placeholder(string name) { return Create(name, 44100, 1, 44100, false); }
    }

    public class AudioSource : Behaviour
    {
        [System.NonSerialized] float endsAt = -1f;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake;
        public bool mute;

        public bool isPlaying { get { return clip != null && (loop && endsAt >= 0 || Time.time < endsAt - 1e-5f); } }
        public float time { get { return isPlaying ? clip.length - (endsAt - Time.time) : 0f; } }

        public void Play()
        {
            if (clip == null) { endsAt = -1f; return; }
            endsAt = Time.time + clip.length;
            Debug.Log("audio " + (gameObject != null ? gameObject.name : "AudioSource") + " " + clip.name);
        }
        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Debug.Log("audio " + (gameObject != null ? gameObject.name : "AudioSource") + " " + oneShot.name);
        }
        public void Stop() { endsAt = -1f; }
        public void Pause() { endsAt = -1f; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
