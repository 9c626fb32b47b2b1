/*
 * One spoken value, found by audioFile or timeValue, with four clip variants that AudioTimeValue
 * chooses between.
 */
using System;
using UnityEngine;

namespace Lorvatia.Audio
{
    [Serializable]
    public class AudioTimeValueMapping
    {
        public AudioFile audioFile;
        public float timeValue = -1f;
        public AudioClip digitalPronounciation;
        public AudioClip generalPronounciation;
        public AudioClip eastGermanPronounciation;
        public AudioClip westGermanPronounciation;
    }
}
