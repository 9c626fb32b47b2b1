/*
 * Shared base for the audio controllers. Derived classes turn an id into a clip in PlayAudioById,
 * and every path ends in PlayAudioClip, which plays the clip on the AudioSource mapped to its
 * category. Each source holds at most one pending finished callback. Update fires it once the
 * source stops, and a newer clip on the same source runs, replaces or drops the older callback
 * depending on ignoreExistingCallbacks. Voice clips requested during a scene transition are queued
 * and played one after another by a coroutine once the transition is done; a scene load or a
 * direct voice clip discards that queue. Pronunciation change messages are written into the App1
 * save game.
 */
using System.Collections.Generic;
using Lorvatia.Configuration;
using Lorvatia.Exceptions;
using Assets.Scripts.EventMessages;
using Assets.Scripts.GameBase;
using Assets.Scripts.Services;
using Scripts.App1Uhrzeit.Game;
using Assets.UnityLib.EventAggregator;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core;

namespace Lorvatia.Audio
{
	/// <summary>
	/// Binds one category to the AudioSource that plays it. GetAudioSourceForCategory uses the
	/// first entry for a category.
	/// </summary>
	[System.Serializable]
	public class AudioSourceMapping
	{
		public AudioCategory audioCategory;
		public AudioSource audioSource = new AudioSource();
	}

	/// <summary>
	/// Arguments of one voice clip queued during a transition. As a class without its own equality,
	/// List.Remove matches exactly this instance.
	/// </summary>
	public class AudioPlaybackData
	{
		public AudioPlaybackData(AudioClip audioClip, AudioController.OnAudioFinishedPlaying callbackOnFinishedPlaying, bool ignoreExistingCallbacks, float volume)
		{
			AudioClip = audioClip;
			CallbackOnFinishedPlaying = callbackOnFinishedPlaying;
			IgnoreExistingCallbacks = ignoreExistingCallbacks;
			Volume = volume;
		}

		public AudioClip AudioClip { get; private set; }

		public AudioController.OnAudioFinishedPlaying CallbackOnFinishedPlaying { get; private set; }

		public bool IgnoreExistingCallbacks { get; private set; }

		public float Volume { get; private set; }
	}

	public abstract class AudioController : MonoBehaviour, IAudioController, ISubscriber<ChangeAudioPronunciationMessage>
	{
		#region Fields

		/// <summary>
		/// Filled only with Voice clips requested while a transition is running, and read by
		/// PlayAfterTransition.
		/// </summary>
		private List<AudioPlaybackData> sceneTransitionAudioList = new List<AudioPlaybackData>();
		[SerializeField] private List<AudioSourceMapping> audioSources = new List<AudioSourceMapping>();
		/// <summary>
		/// At most one pending callback per source. It is removed before it is called, so each
		/// callback runs at most once.
		/// </summary>
		private Dictionary<AudioSource, OnAudioFinishedPlaying> callbacksOnFinishedPlaying = new Dictionary<AudioSource, OnAudioFinishedPlaying>();
		
		/// <summary>
		/// Set in Start, so OnAudioPronounciationChanged relies on Start having run.
		/// </summary>
		private ISaveGameService _saveGameService;

		#endregion

		#region Constants

		protected const AudioCategory DefaultCategory = AudioCategory.Voice;

		#endregion
		
		protected abstract void PlayAudioById(string audioId, AudioCategory audioCategory, OnAudioFinishedPlaying callbackOnFinishedPlaying, bool ignoreExistingCallbacks);

		#region Initialization

		private void Awake()
		{
			// Ties the transition queue to the scene lifecycle: it is replayed when a transition
			// is done and dropped when a scene starts loading.
			Game.Instance.sceneTransition.SceneTransitionIsDone += StartPlayAfterTransition;
			Game.Instance.sceneTransition.SceneIsLoading += ClearVoiceListOnSceneChange;
			// Registers this component for ChangeAudioPronunciationMessage, delivered to
			// HandleMessage.
			EventAggregator.Instance.Subscribe(this);
		}

		private void Start()
		{
			_saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
		}

		private void OnDestroy()
		{
			Game.Instance.sceneTransition.SceneTransitionIsDone -= StartPlayAfterTransition;
			Game.Instance.sceneTransition.SceneIsLoading -= ClearVoiceListOnSceneChange;
		}

		#endregion

		#region Public Methods + Properties

		/// <summary>
		/// activeSelf reflects only this object's own flag, not whether a parent is inactive.
		/// </summary>
		public bool IsActive { get { return gameObject.activeSelf; } }

		#endregion

		public void HandleMessage(ChangeAudioPronunciationMessage message)
		{
			OnAudioPronounciationChanged(message.AudioPronounciation);
		}

		protected void OnAudioPronounciationChanged(AudioPronounciation audioPronounciation)
		{
			// Rejecting INVALID leaves the previously stored setting untouched.
			if (audioPronounciation == AudioPronounciation.INVALID)
			{
				Debug.LogWarning("New audio pronounciation should not be INVALID. Rejecting it!");
				return;
			}
			
			var saveGame = _saveGameService.Get<App1SaveGame>();
			saveGame.audioPronounciation = audioPronounciation;
		}
		
		public delegate void OnAudioFinishedPlaying();

		/// <summary>
		/// Passes the enum name, so the derived PlayAudioById must be able to parse that name.
		/// </summary>
		public void Play(AudioFile audioFile, AudioCategory audioCategory = DefaultCategory, OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false)
		{
			string audioId = audioFile.ToString();
			PlayAudioById(audioId, audioCategory, callbackOnFinishedPlaying, ignoreExistingCallbacks);
		}
		
		public void Play(string audioId, AudioCategory audioCategory = DefaultCategory, OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false)
		{
			PlayAudioById(audioId, audioCategory, callbackOnFinishedPlaying, ignoreExistingCallbacks);
		}

		/// <summary>
		/// afterTransition is true only from PlayAfterTransition, which keeps the queue it is
		/// reading from being cleared.
		/// </summary>
		public void PlayAudioClip(AudioClip audioClip, float volume = 1f, AudioCategory audioCategory = DefaultCategory, OnAudioFinishedPlaying callbackOnFinishedPlaying = null, bool ignoreExistingCallbacks = false, bool afterTransition = false)
		{
			if (audioClip == null)
			{
				// Checked before queueing, so every clip in the transition queue is non-null.
				throw new MissingAudioClipException();
			}

			AudioSource audioSource = GetAudioSourceForCategory(audioCategory);
			if (audioSource == null)
			{
				// Returns without storing or calling the callback.
				Debug.LogWarning("AudioController::PlayAudioClipFound: No audioSource found for category " +
				                 audioCategory);
				return;
			}

			if (audioCategory == AudioCategory.Voice)
			{

				// if we are in transition, queue the audio file for playing 
				if(Game.Instance.sceneTransition.IsInTransition)
				{
					// The callback travels with the queued clip and is only registered when the
					// clip is replayed.
					sceneTransitionAudioList.Add(new AudioPlaybackData(audioClip, callbackOnFinishedPlaying, ignoreExistingCallbacks, volume));
					return;
				}
				
				if(!afterTransition)
				{
					// we only end up here if a new audio file was played while another one was loaded for playback after a scene transition
					// when this happens the loaded audio file should never be played and thereby discarded
					sceneTransitionAudioList.Clear();
				}
			}
			// Any clip already on this source is cut off; its pending callback is handled below.
			audioSource.Stop();
			audioSource.volume = volume;
			audioSource.clip = audioClip;
			audioSource.Play();
			// The older callback is dropped without being called, then replaced by the new one or
			// removed.
			if (ignoreExistingCallbacks)
			{
				if (callbackOnFinishedPlaying != null)
				{
					if (callbacksOnFinishedPlaying.ContainsKey(audioSource))
					{
						callbacksOnFinishedPlaying[audioSource] = callbackOnFinishedPlaying;
					}
					else
					{
						callbacksOnFinishedPlaying.Add(audioSource, callbackOnFinishedPlaying);
					}
				}
				else
				{
					if (callbacksOnFinishedPlaying.ContainsKey(audioSource))
					{
						callbacksOnFinishedPlaying.Remove(audioSource);
					}
				}
			}
			else
			{
				// The cut-off clip's callback runs now. It is removed first, so Update cannot fire
				// it again.
				if (callbackOnFinishedPlaying == null)
				{
					if (callbacksOnFinishedPlaying.ContainsKey(audioSource))
					{
						OnAudioFinishedPlaying callbackFromPreviousCall = callbacksOnFinishedPlaying[audioSource];
						callbacksOnFinishedPlaying.Remove(audioSource);
						callbackFromPreviousCall();
					}
				}
				else
				{
					if (callbacksOnFinishedPlaying.ContainsKey(audioSource))
					{
						OnAudioFinishedPlaying callbackFromPreviousCall = callbacksOnFinishedPlaying[audioSource];
						// The new callback is stored before the old one runs, so a clip the old
						// one starts neither calls it again nor loses its own callback.
						callbacksOnFinishedPlaying[audioSource] = callbackOnFinishedPlaying;
						callbackFromPreviousCall();
					}
					else
					{
						callbacksOnFinishedPlaying.Add(audioSource, callbackOnFinishedPlaying);
					}
				}
			}
		}

		/// <summary>
		/// Polls every mapped source each frame. A stopped source with a pending callback loses the
		/// entry before the call, so a callback that starts new audio on the same source can
		/// register its own.
		/// </summary>
		private void Update()
		{
			foreach (var audioSourceMapping in audioSources)
			{
				if (audioSourceMapping.audioSource.isPlaying)
					continue;
				if (!callbacksOnFinishedPlaying.ContainsKey(audioSourceMapping.audioSource))
					continue;
				OnAudioFinishedPlaying playbackCallback = callbacksOnFinishedPlaying[audioSourceMapping.audioSource];
				callbacksOnFinishedPlaying.Remove(audioSourceMapping.audioSource);
				playbackCallback();
			}
		}

		public bool IsPlaying(AudioCategory audioCategory)
		{
			AudioSource audioSource = GetAudioSourceForCategory(audioCategory);
			// False when no source is mapped for the category.
			return audioSource != null && audioSource.isPlaying;
		}

		/// <summary>
		/// Any pending callback is discarded without being called.
		/// </summary>
		public void StopPlayback(AudioCategory audioCategory)
		{
			AudioSource audioSource = GetAudioSourceForCategory(audioCategory);
			if (audioSource == null)
				return;
			
			// remove the callback entry in this audio source
			if (callbacksOnFinishedPlaying.ContainsKey(audioSource)) 
			{
				callbacksOnFinishedPlaying.Remove(audioSource);
			}
			
			if (audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}

		#region Private Methods

		/// <summary>
		/// Linear search where the first entry wins. INVALID or unmapped categories give null.
		/// </summary>
		private AudioSource GetAudioSourceForCategory(AudioCategory category)
		{
			if (category == AudioCategory.INVALID)
				return null;

			foreach (var audioSourceMapping in audioSources)
			{
				if (audioSourceMapping.audioCategory == category)
				{
					return audioSourceMapping.audioSource;
				}
			}
			return null;
		}

		/// <summary>
		/// Hooked to SceneIsLoading, so clips queued for the previous scene are never replayed.
		/// </summary>
		public void ClearVoiceListOnSceneChange(NextScene scene)
		{
			sceneTransitionAudioList.Clear();
		}

		void StartPlayAfterTransition(NextScene scene)
		{
			// In lock-down nothing is replayed and the queue stays as it is.
			if (!GameManager.AppIsInLockDown)
				StartCoroutine (PlayAfterTransition ());
		}
		
		/// <summary>
		/// Plays the queue head, waits its length, then removes it. With clips of 2 s and 3 s this
		/// plays the first, waits 2 s, plays the second, waits 3 s and ends.
		/// </summary>
		IEnumerator<WaitForSeconds> PlayAfterTransition() 
		{
			// play all audio files which were queued for playing during the transition one after the other
			while (sceneTransitionAudioList.Count > 0)
			{
				// The clip is held, so a queue that a callback or a scene load empties or refills
				// meanwhile is not read again.
				AudioPlaybackData playbackData = sceneTransitionAudioList[0];
				try
				{
					// afterTransition true keeps this call from clearing the queue.
					PlayAudioClip(playbackData.AudioClip, playbackData.Volume, AudioCategory.Voice, playbackData.CallbackOnFinishedPlaying, playbackData.IgnoreExistingCallbacks, true);
					Debug.Log("PlayAfterTransition: Play audio clip"+ playbackData.AudioClip.name);
				}
				catch(System.ArgumentOutOfRangeException e)
				{
					Debug.LogError("PlayAfterTransition: Error (ArgumentOutOfRangeException) while trying to play first audio clip " + playbackData.AudioClip.name + "  : "+ e.Message);
				}
				catch (System.Exception e)
				{
					Debug.LogError("PlayAfterTransition: Error while trying to play first audio clip" + e.Message);
				}
				// WaitForSeconds runs on scaled time, and this wait also happens when the play
				// attempt threw.
				yield return new WaitForSeconds (playbackData.AudioClip.length);
				
				try
				{
					// Only the played clip is removed. If the queue was cleared meanwhile by a scene
					// load or a direct voice clip, this replay ends; a new queue has its own.
					if(!sceneTransitionAudioList.Remove(playbackData))
						yield break;
					Debug.Log("PlayAfterTransition: Played and removed first audio clip");
				}
				catch(System.ArgumentOutOfRangeException e)
				{
					Debug.LogError("PlayAfterTransition: Error (ArgumentOutOfRangeException) while trying to remove first audio clip" + e.Message);
				}
				catch (System.Exception e)
				{
					Debug.LogError("PlayAfterTransition: Error while trying to remove first audio clip" + e.Message);
				}
			}
		}
		#endregion
	}
}
