/*
 * Plays the configured audioFile through GameManager.audioController when Play is called.
 */
using UnityEngine;

namespace Lorvatia.Audio
{
    public class PlayAudioFile : MonoBehaviour
    {
        public AudioFile audioFile;
        
        public void Play()
        {
            GameManager.audioController.Play(audioFile);
        }
    }
}
