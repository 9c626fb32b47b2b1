/*
 * Asset holding the list of audio file mappings, serialized as a public field and also exposed
 * through a read-only property.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

using Lorvatia.Audio;

namespace Lorvatia.Configuration
{
    [CreateAssetMenu(menuName = "General/AudioFilesConfiguration")]
    public class AudioFilesConfiguration : ScriptableObject
    {
        [SerializeField]
        public List<AudioFileMapping> audioFiles;

        public List<AudioFileMapping> AudioFiles
        {
            get { return audioFiles; }
        }
    }
}
