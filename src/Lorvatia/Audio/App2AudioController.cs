/*
 * Plays App2 voice clips chosen from App2AudioFileMapping entries set in the inspector. Both the
 * typed Play and the string-based PlayAudioById end in PlayAudioFile, which picks a clip and hands
 * it with the mapping's volume to the base PlayAudioClip. Clip choice follows playbackOrder:
 * UniqueRandom draws without repeats until every clip has been used, LoopedList cycles in order,
 * and any other order draws at random. The lookup dictionaries and the per-file draw state are
 * built lazily on the first lookup and persist across calls.
 */
using System.Collections.Generic;
using Assets.Scripts.App2English.Audio;
using Lorvatia.Audio;
using Lorvatia.Exceptions;
using UnityEngine;

namespace Lorvatia.Audio
{
    /// <summary>
    /// One inspector entry: an App2AudioFile, its pool of clips, how a clip is picked from it, and
    /// a volume from 0 to 1.
    /// </summary>
    [System.Serializable]
    public class App2AudioFileMapping
    {
        public App2AudioFile audioFile;
        public PlaybackOrder playbackOrder;
        public List<AudioClip> audioClips = new List<AudioClip>();            
        [Range(0, 1)]
        public float volume = 1f;
    }
}

/// <summary>
/// Declared after the namespace block closes, so this class sits in the global namespace.
/// </summary>
public class App2AudioController : AudioController, IApp2AudioController
{
    [SerializeField] private List<App2AudioFileMapping> audioFiles;

    private Dictionary<App2AudioFile, App2AudioFileMapping> audioFilesDictionary =
        new Dictionary<App2AudioFile, App2AudioFileMapping>();

    private Dictionary<App2AudioFile, List<int>> audioFileIndicesLeftDictionary =
        new Dictionary<App2AudioFile, List<int>>();

    private Dictionary<App2AudioFile, int> audioFileLoopedListAt = new Dictionary<App2AudioFile, int>();

    /// <summary>
    /// Typed entry point that skips the name parsing of PlayAudioById.
    /// </summary>
    public void Play(App2AudioFile audioFile, AudioCategory audioCategory = AudioCategory.Voice, OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false)
    {
        PlayAudioFile(audioFile, audioCategory, callbackOnFinishedPlaying, ignoreExistingCallbacks);
    }

    protected override void PlayAudioById(string audioId, AudioCategory audioCategory, OnAudioFinishedPlaying callbackOnFinishedPlaying, bool ignoreExistingCallbacks)
    {
        // The base Play(AudioFile) forwards an AudioFile name here. That name must also exist in
        // App2AudioFile, otherwise Enum.Parse throws ArgumentException.
        App2AudioFile audioFile = (App2AudioFile)System.Enum.Parse(typeof(App2AudioFile), audioId);
        PlayAudioFile(audioFile, audioCategory, callbackOnFinishedPlaying, ignoreExistingCallbacks);
    }

    /// <summary>
    /// When no clip is found, the method returns before PlayAudioClip, so the given callback is
    /// neither stored nor called.
    /// </summary>
    private void PlayAudioFile(App2AudioFile audioFile, AudioCategory audioCategory, OnAudioFinishedPlaying callbackOnFinishedPlaying, bool ignoreExistingCallbacks)
    {
        AudioClip audioClip = GetRandomAudioClipForAudioFile(audioFile);
        if (audioClip == null)
        {
            Debug.LogWarning("AudioController::Play: No audioClip found for file " + audioFile);
            return;
        }

        float volume = 1f;

        if (audioFilesDictionary.ContainsKey(audioFile))
        {
            volume = audioFilesDictionary[audioFile].volume;
        }

        PlayAudioClip(audioClip, volume, audioCategory, callbackOnFinishedPlaying, ignoreExistingCallbacks);
    }

    private AudioClip GetRandomAudioClipForAudioFile(App2AudioFile file)
    {
        if (file == App2AudioFile.INVALID)
            return null;

        // Mapping is built on first use. With no qualifying entries it is attempted again on each
        // lookup.
        if (audioFilesDictionary.Count == 0)
        {
            MapAudioFilestoDictionary();
        }

        if (!audioFilesDictionary.ContainsKey(file))
            return null;

        App2AudioFileMapping audioMapping = audioFilesDictionary[file];
        int indexForAudioFile = 0;
        // Cursor order: the stored index is used and then moved on, wrapping to 0 at the clip
        // count. With two clips this gives 0, 1, 0, 1.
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
                Debug.LogError("No looped list entry for audio file '" + audioMapping.audioFile + "'.");
            }
        }
        else
        {
            // UniqueRandom and unordered files both go through here; the method decides which rule
            // applies.
            indexForAudioFile = GetRandomClipIndex(audioMapping);
        }
        return audioMapping.audioClips[indexForAudioFile];
    }

    /// <summary>
    /// Without a remaining-index list, or for orders other than UniqueRandom, this falls back to a
    /// plain random index.
    /// </summary>
    private int GetRandomClipIndex(App2AudioFileMapping audioMapping)
    {
        List<int> uniqueAudioIndices = null;
        if (audioFileIndicesLeftDictionary.ContainsKey(audioMapping.audioFile))
        {
            uniqueAudioIndices = audioFileIndicesLeftDictionary[audioMapping.audioFile];
        }

        if (uniqueAudioIndices != null && audioMapping.playbackOrder == PlaybackOrder.UniqueRandom)
        {
            if (audioMapping.audioClips.Count <= 1)
            {
                return 0;
            }

            // An exhausted round is refilled in place before drawing. With four clips, every fifth
            // call starts a new round.
            if (uniqueAudioIndices.Count <= 0)
            {
                ResetUniqueAudioIndicesForFile(audioMapping.audioFile);
            }
            // The drawn index is removed from the list, so it cannot come up again until the next
            // refill.
            int uniqueAudioIndicesIndex = Random.Range(0, uniqueAudioIndices.Count);
            int index = uniqueAudioIndices[uniqueAudioIndicesIndex];
            uniqueAudioIndices.RemoveAt(uniqueAudioIndicesIndex);
            return index;
        }
        else
        {
            // Upper bound is exclusive, so the result is a valid clip index.
            return Random.Range(0, audioMapping.audioClips.Count);
        }
    }

    /// <summary>
    /// Resets all lookup and draw state and rebuilds it from audioFiles.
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
            // Duplicates keep the first entry. index in the log is the number of entries stored so
            // far.
            if (audioFilesDictionary.ContainsKey(mapping.audioFile))
            {
                Debug.LogError(
                    "AudioController::MapAudioFilestoDictionary: Trying to add already existing entry: " +
                    mapping.audioFile.ToString() + " with index " + index);
            }
            else
            {
                // Only entries with a real file and at least one clip are stored.
                if (mapping.audioFile != App2AudioFile.INVALID && mapping.audioClips.Count > 0)
                {
                    audioFilesDictionary.Add(mapping.audioFile, mapping);
                    index++;
                }
            }

            // Draw state is keyed by file and created once per file, even for entries not stored
            // above.
            if (mapping.playbackOrder == PlaybackOrder.UniqueRandom &&
                !audioFileIndicesLeftDictionary.ContainsKey(mapping.audioFile))
            {
                audioFileIndicesLeftDictionary.Add(mapping.audioFile, new List<int>());
                ResetUniqueAudioIndicesForFile(mapping.audioFile);
            }

            if (mapping.playbackOrder == PlaybackOrder.LoopedList &&
                !audioFileLoopedListAt.ContainsKey(mapping.audioFile))
            {
                audioFileLoopedListAt.Add(mapping.audioFile, 0);
            }
        }
    }

    /// <summary>
    /// Puts every clip index back into the file's list; returns early if either dictionary lacks
    /// the file.
    /// </summary>
    private void ResetUniqueAudioIndicesForFile(App2AudioFile audioFile)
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
        // Each index from 0 to the clip count minus 1 is added once.
        for (var index = 0; index < audioFilesDictionary[audioFile].audioClips.Count; index++)
        {
            uniqueAudioIndices.Add(index);
        }
    }
}
