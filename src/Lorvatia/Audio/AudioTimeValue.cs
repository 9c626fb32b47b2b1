/*
 * Holds the inspector table of spoken clock values and returns a clip from it, found either by a
 * clock number or by an AudioFile. The chosen entry then yields one of its variants: the digital
 * reading, a general one, or a regional one selected by the App1 save game's pronunciation
 * setting. Null is returned when no entry matches or the chosen variant is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Services;
using Lorvatia.Configuration;
using Scripts.App1Uhrzeit.Game;

namespace Lorvatia.Audio
{
	[Serializable]
	public class AudioTimeValue
	{
		[SerializeField]
		private List<AudioTimeValueMapping> audioTimes = new List<AudioTimeValueMapping>();

		public AudioClip GetAudioClipByTimeValue(float timeValue, bool digitalPronounciation)
		{
			AudioTimeValueMapping mapping = GetMappingForTimeValue(timeValue);
			return GetAudioClipForMapping(mapping, digitalPronounciation);
		}

		public AudioClip GetAudioClipByAudioFile(AudioFile audioFile, bool digitalPronounciation)
		{
			AudioTimeValueMapping mapping = GetMappingForAudioFile(audioFile);
			return GetAudioClipForMapping(mapping, digitalPronounciation);
		}

		/// <summary>
		/// A null mapping gives null.
		/// </summary>
		public AudioClip GetAudioClipForMapping(AudioTimeValueMapping mapping, bool digitalPronounciation)
		{
			if (mapping == null)
				return null;
			AudioClip audioClip = null;
			// Digital falls back to general when no digital clip is set.
			if (digitalPronounciation)
			{
				if (mapping.digitalPronounciation != null)
				{
					audioClip = mapping.digitalPronounciation;
				}
				else
				{
					audioClip = mapping.generalPronounciation;
				}
			}
			else
			{
				// Regional clips are used only when the general clip is empty.
				if (mapping.generalPronounciation != null)
				{
					audioClip = mapping.generalPronounciation;
				}
				else
				{
					// Resolved per call, and only on this fallback path.
					var saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
					var app1SaveGame = saveGameService.Get<App1SaveGame>();
					if (app1SaveGame.audioPronounciation == AudioPronounciation.WestGerman)
					{
						audioClip = mapping.westGermanPronounciation;
					}
					else
					{
						// on invalid pronounciation settings this is used for both audio tracks
						audioClip = mapping.eastGermanPronounciation;
					}
				}
			}
			return audioClip;
		}
		private AudioTimeValueMapping GetMappingForAudioFile(AudioFile audioFile)
		{
			foreach (var audioMapping in audioTimes)
			{
				if (audioMapping.audioFile == audioFile)
				{
					return audioMapping;
				}
			}
			return null;
		}


		/// <summary>
		/// Folds once into the range 1 to below 13, then matches by exact float equality: 14
		/// becomes 2, 0 becomes 12, 0.5 becomes 12.5, but 26 only becomes 14.
		/// </summary>
		private AudioTimeValueMapping GetMappingForTimeValue(float timeValue)
		{
			if (timeValue >= 13f)
			{
				timeValue = timeValue - 12;
			}
			else if (timeValue < 1f)
			{
				timeValue = timeValue + 12;
			}
			// The first entry with an equal value wins.
			foreach (var audioMapping in audioTimes)
			{
				if (audioMapping.timeValue == timeValue)
				{
					return audioMapping;
				}
			}
			return null;
		}
	}
}
