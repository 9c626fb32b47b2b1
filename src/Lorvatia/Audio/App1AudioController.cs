/*
 * Plays the App1 voice clips. PlayAudioById parses an id into an AudioFile, picks one of that
 * file's clips and passes it with the mapping's volume to the base PlayAudioClip.
 * PlayAudioForTimeValue instead asks audioTimeValues for the clip of a clock value and plays it at
 * full volume. The inspector list audioFiles is copied into lookup dictionaries on the first clip
 * lookup, along with per-file draw state for the UniqueRandom and LoopedList orders. That state
 * lives as long as the component, so a sequence continues from one call to the next.
 */
using System.Collections.Generic;
using Assets.Scripts.App1Uhrzeit.Audio;
using Assets.Scripts.Services;
using Lorvatia.Exceptions;
using UnityEngine;

namespace Lorvatia.Audio
{
    public class App1AudioController : AudioController, IApp1AudioController, ITimeValuesAudioController
    {
        /// <summary>
        /// Read only by MapAudioFilestoDictionary, which runs while audioFilesDictionary is empty,
        /// so edits after the first successful lookup are not picked up.
        /// </summary>
        [SerializeField] private List<AudioFileMapping> audioFiles;
        [SerializeField] private AudioTimeValue audioTimeValues = new AudioTimeValue();

        private Dictionary<AudioFile, AudioFileMapping> audioFilesDictionary = new Dictionary<AudioFile, AudioFileMapping>();
        /// <summary>
        /// UniqueRandom files only: the clip indices not yet drawn in the current round.
        /// </summary>
        private Dictionary<AudioFile, List<int>> audioFileIndicesLeftDictionary = new Dictionary<AudioFile, List<int>>();
        /// <summary>
        /// LoopedList files only: the index of the clip that the next lookup returns.
        /// </summary>
        private Dictionary<AudioFile, int> audioFileLoopedListAt = new Dictionary<AudioFile, int>();

        public void PlayAudioForTimeValue(
            float timeValue,
            bool digitalPronounciation,
            AudioCategory audioCategory = AudioCategory.Voice,
            OnAudioFinishedPlaying callbackOnFinishedPlaying = null,
            bool ignoreExistingCallbacks = false)
        {
            // A missing mapping or an empty clip variant gives null, which is logged and not
            // played.
            AudioClip audioClip = audioTimeValues.GetAudioClipByTimeValue(timeValue, digitalPronounciation);
            if (audioClip == null)
            {
                Debug.LogWarning("App1AudioController::PlayAudioForTimeValue: No audioClip found for time value " + timeValue);
                return;
            }

            // Time clips carry no volume of their own, so they always play at full volume.
            float volume = 1f;

            PlayAudioClip(audioClip, volume, audioCategory, callbackOnFinishedPlaying, ignoreExistingCallbacks);
        }

        protected override void PlayAudioById(string audioId, AudioCategory audioCategory, OnAudioFinishedPlaying callbackOnFinishedPlaying, bool ignoreExistingCallbacks)
        {   
            // Enum.Parse throws ArgumentException for a name that AudioFile lacks, and nothing
            // here catches it.
            AudioFile audioFile = (AudioFile) System.Enum.Parse (typeof(AudioFile), audioId);
            AudioClip audioClip = GetRandomAudioClipForAudioFile(audioFile);
            if (audioClip == null)
            {
                Debug.LogWarning("AudioController::Play: No audioClip found for file " + audioFile);
                return;
            }
            
            float volume = 1f;
            
            // A non-null clip means the file is mapped, so the mapping's volume applies.
            if (audioFilesDictionary.ContainsKey(audioFile))
            {
                volume = audioFilesDictionary[audioFile].volume;
            }
            
            PlayAudioClip(audioClip, volume, audioCategory, callbackOnFinishedPlaying, ignoreExistingCallbacks);
        }

        /// <summary>
        /// Returns null for INVALID or unmapped files, and otherwise the clip chosen by the
        /// mapping's playbackOrder.
        /// </summary>
        private AudioClip GetRandomAudioClipForAudioFile(AudioFile file)
        {
            if (file == AudioFile.INVALID)
                return null;

            // Lazy build on the first lookup. If no entry qualifies, the dictionary stays empty
            // and is rebuilt on every call.
            if (audioFilesDictionary.Count == 0)
            {
                MapAudioFilestoDictionary();
            }

            if (!audioFilesDictionary.ContainsKey(file))
                return null;

            AudioFileMapping audioMapping = audioFilesDictionary[file];
            int indexForAudioFile = 0;
            // Returns the cursor, then advances it and wraps at the clip count. With three clips,
            // successive calls give 0, 1, 2, 0.
            if (audioMapping.playbackOrder == PlaybackOrder.LoopedList)
            {
                if (audioFileLoopedListAt.ContainsKey(audioMapping.audioFile))
                {
                    indexForAudioFile = audioFileLoopedListAt[audioMapping.audioFile];
                    audioFileLoopedListAt[audioMapping.audioFile]++;
                    if (audioFileLoopedListAt[audioMapping.audioFile] >= audioMapping.audioClips.Count)
                    {
                        audioFileLoopedListAt[audioMapping.audioFile] = 0;
                    }
                }
                else
                {
                    // The index stays 0, so the first clip is played.
                    Debug.LogError("No looped list entry for audio file '" + audioMapping.audioFile + "'.");
                }
            }
            else
            {
                indexForAudioFile = GetRandomClipIndex(audioMapping);
            }
            return audioMapping.audioClips[indexForAudioFile];
        }

        /// <summary>
        /// Works as a shuffle bag. With three clips the list starts as [0, 1, 2], each draw removes
        /// one index, and after three draws the list is refilled, so no clip repeats within a
        /// round.
        /// </summary>
        private int GetRandomClipIndex(AudioFileMapping audioMapping)
        {
            List<int> uniqueAudioIndices = null;
            if (audioFileIndicesLeftDictionary.ContainsKey(audioMapping.audioFile))
            {
                uniqueAudioIndices = audioFileIndicesLeftDictionary[audioMapping.audioFile];
            }

            if (uniqueAudioIndices != null && audioMapping.playbackOrder == PlaybackOrder.UniqueRandom)
            {
                // A single clip is returned directly and the list is left alone.
                if (audioMapping.audioClips.Count <= 1)
                {
                    return 0;
                }

                // ResetUniqueAudioIndicesForFile refills this same list object in place, so
                // uniqueAudioIndices sees the new entries.
                if (uniqueAudioIndices.Count <= 0)
                {
                    ResetUniqueAudioIndicesForFile(audioMapping.audioFile);
                }
                // Unity's integer Random.Range excludes the upper bound, giving a position from 0
                // to Count - 1.
                int uniqueAudioIndicesIndex = Random.Range(0, uniqueAudioIndices.Count);
                int index = uniqueAudioIndices[uniqueAudioIndicesIndex];
                uniqueAudioIndices.RemoveAt(uniqueAudioIndicesIndex);
                return index;
            }
            else
            {
                // Plain draw for any other order; repeats are possible.
                return Random.Range(0, audioMapping.audioClips.Count);
            }
        }

        /// <summary>
        /// Clears all three dictionaries first, so every round and cursor restarts from scratch.
        /// </summary>
        private void MapAudioFilestoDictionary()
        {
            audioFilesDictionary.Clear();
            audioFileIndicesLeftDictionary.Clear();
            audioFileLoopedListAt.Clear();
            int index = 0;
            Debug.Log("AudioController::MapAudioFilestoDictionary: number of files  " + audioFiles.Count);
            foreach (var mapping in audioFiles)
            {
                // The first entry for a file wins and later ones are only logged. index counts the
                // entries added so far, not the list position.
                if (audioFilesDictionary.ContainsKey(mapping.audioFile))
                {
                    Debug.LogError("AudioController::MapAudioFilestoDictionary: Trying to add already existing entry: " + mapping.audioFile.ToString() + " with index " + index);
                }
                else
                {
                    // INVALID files and entries without clips are left out, so each stored mapping
                    // has at least one clip to return.
                    if(mapping.audioFile != AudioFile.INVALID && mapping.audioClips.Count > 0) 
                    {
                        audioFilesDictionary.Add(mapping.audioFile, mapping);
                        index++;
                    }
                }
            
                
                // Bookkeeping is also created for entries skipped above. For those, the reset
                // finds no stored mapping and leaves the list empty.
                if (mapping.playbackOrder == PlaybackOrder.UniqueRandom && !audioFileIndicesLeftDictionary.ContainsKey(mapping.audioFile))
                {
                    audioFileIndicesLeftDictionary.Add(mapping.audioFile, new List<int>());
                    ResetUniqueAudioIndicesForFile(mapping.audioFile);
                }
                if (mapping.playbackOrder == PlaybackOrder.LoopedList && !audioFileLoopedListAt.ContainsKey(mapping.audioFile))
                {
                    audioFileLoopedListAt.Add(mapping.audioFile, 0);
                }
            }
        }

        /// <summary>
        /// Refills the list with 0 to clip count - 1. Does nothing if the file has no list or no
        /// stored mapping.
        /// </summary>
        private void ResetUniqueAudioIndicesForFile(AudioFile audioFile)
        {
            if (!audioFileIndicesLeftDictionary.ContainsKey(audioFile))
            {
                return;
            }

            if (!audioFilesDictionary.ContainsKey(audioFile))
            {
                return;
            }

            var uniqueAudioIndices = audioFileIndicesLeftDictionary[audioFile];
            uniqueAudioIndices.Clear();
            for (var index = 0; index < audioFilesDictionary[audioFile].audioClips.Count; index++)
            {
                uniqueAudioIndices.Add(index);
            }
        }
    }
}
