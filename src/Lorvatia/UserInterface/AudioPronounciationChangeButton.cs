/*
 * Drives a button that switches audio pronunciation: pressing it sends a tracking event, publishes
 * a ChangeAudioPronunciationMessage with its configured value, and highlights every such button in
 * the scene whose value matches. On Start each button highlights itself if the saved App1SaveGame
 * holds its value.
 */
using UnityEngine;
using Scripts.App1Uhrzeit.Game;
using Assets.UnityLib.EventAggregator;
using Assets.Scripts.EventMessages;
using Assets.Scripts.Services;

namespace Lorvatia.UserInterface
{
  public class AudioPronounciationChangeButton : MonoBehaviour
  {
    [SerializeField]
    protected Configuration.AudioPronounciation audioPronounciation;

    [SerializeField]
    protected GameObject backgroundHighlight;

    private void Start()
    {
      // init background if already set
      var saveGame = ServiceLocator.Instance.Resolve<ISaveGameService>().Get<App1SaveGame>();
      // With no save game the highlight keeps its scene state.
      if (saveGame != null)
        UpdateBackground(saveGame.audioPronounciation);
    }

    protected void UpdateBackground(Lorvatia.Configuration.AudioPronounciation savedValue)
    {
      var foundMatch = false;
      // A button configured as INVALID is never highlighted, even when the saved value is INVALID
      // too.
      if (audioPronounciation != Configuration.AudioPronounciation.INVALID &&
          savedValue == audioPronounciation)
        foundMatch = true;
      backgroundHighlight.SetActive(foundMatch);
    }

    public void ChangeAudioPronounciation()
    {
      // An unset button only logs a warning, with no tracking or message.
      if (audioPronounciation == Configuration.AudioPronounciation.INVALID)
      {
        Debug.LogWarning("Audio pronounciation to change was not defined!");
        return;
      }

      GameManager.TrackingController.TrackActivation(Tracking.TrackingEventPart.ParentalControl, Configuration.TabId.Clocks, audioPronounciation);
      EventAggregator.Instance.Publish<ChangeAudioPronunciationMessage>(new ChangeAudioPronunciationMessage(audioPronounciation));
      // The highlights are set right away and do not wait for the message handler to save the
      // value.
      foreach (AudioPronounciationChangeButton button in FindObjectsOfType<AudioPronounciationChangeButton>())
        button.UpdateBackground(audioPronounciation);
    }
  }
}
