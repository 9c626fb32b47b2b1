 /*
  * Contract for playing audio by AudioFile, string id or AudioClip with an optional finished
  * callback, for checking or stopping playback per category, and for clearing the voice list on a
  * scene change.
  */
 using Lorvatia.App2English.Utils;
using UnityEngine;
using UnityGameBase.Core;

namespace Lorvatia.Audio
{
public interface IAudioController {
	
	/// <summary>
	/// Each Play overload defaults to the Voice category, so effects and music need their category
	/// passed explicitly.
	/// </summary>
	void Play(AudioFile audioFile, AudioCategory audioCategory = AudioCategory.Voice, AudioController.OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false);
	void Play(string audioId, AudioCategory audioCategory = AudioCategory.Voice, AudioController.OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false);
	void PlayAudioClip(AudioClip audioClip, float volume = 1f, AudioCategory audioCategory = AudioCategory.Voice, AudioController.OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false, bool afterTransition = false);
	
	bool IsPlaying(AudioCategory audioCategory);
	void StopPlayback(AudioCategory audioCategory);
	
	void ClearVoiceListOnSceneChange(NextScene scene);
}
}
