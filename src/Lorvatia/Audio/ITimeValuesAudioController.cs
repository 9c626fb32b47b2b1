/*
 * Contract for speaking a float time value, with a flag that selects digital pronunciation.
 */
using Lorvatia.App2English.Utils;

namespace Lorvatia.Audio {
public interface ITimeValuesAudioController {
	void PlayAudioForTimeValue(float timeValue, bool digitalPronounciation, AudioCategory audioCategory = AudioCategory.Voice, AudioController.OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false);
}
}
