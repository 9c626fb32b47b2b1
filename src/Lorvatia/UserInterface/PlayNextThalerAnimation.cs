/*
 * Raises the static OnNextAnimationEvent for every subscriber when PlayNextAntimation is called,
 * doing nothing when none are attached.
 */
using UnityEngine;

namespace Lorvatia.UserInterface {
  public class PlayNextThalerAnimation : MonoBehaviour {
    public static event AnimationEvent OnNextAnimationEvent;

    public delegate void AnimationEvent();

    public void PlayNextAntimation() {
      if(OnNextAnimationEvent != null) {
        OnNextAnimationEvent( );
      }
    }
  }
}
