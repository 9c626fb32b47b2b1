/*
 * Inspector entry tying one AudioFile to its clips, the order clips are picked in, and a playback
 * volume from 0 to 1.
 */
using System;
using System.Collections.Generic;
using Lorvatia.Configuration;
using UnityEngine;

namespace Lorvatia.Audio
{
    [Serializable]
    public class AudioFileMapping
    {
        public AudioFile audioFile; 
        public PlaybackOrder playbackOrder;
        public List<AudioClip> audioClips = new List<AudioClip>();            
        [Range(0, 1)]
        public float volume = 1f;
    }
}
