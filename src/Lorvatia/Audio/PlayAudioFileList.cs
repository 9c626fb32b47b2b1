/*
 * Each Play call plays the next entry of audioFiles and wraps to the start, so three entries play
 * 0, 1, 2, 0. An empty list plays nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Audio
{
    public class PlayAudioFileList : MonoBehaviour
    {
        public List<AudioFile> audioFiles = new List<AudioFile>();

        /// <summary>
        /// Position of the next entry to play.
        /// </summary>
        private int atIndex = 0;
        
        public void Play()
        {
            if (audioFiles.Count <= 0)
                return;
            GameManager.audioController.Play(audioFiles[atIndex]);
            atIndex++;
            if (atIndex >= audioFiles.Count)
            {
                atIndex = 0;
            }
        }
    }
}
