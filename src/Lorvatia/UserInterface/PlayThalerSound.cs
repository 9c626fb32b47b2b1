/*
 * Plays the thaler sound effect in the effect category when PlayAudio is called.
 */
using Lorvatia.Audio;
using UnityEngine;

namespace Lorvatia.UserInterface {
  public class PlayThalerSound : MonoBehaviour {
    public void PlayAudio() {
      GameManager.audioController.Play( AudioFile.Effect_Thaler, AudioCategory.Effect );
    }
  }
}
