/*
 * Starts the splash screen's Soltador and cat animations by state name when the component starts.
 */
using UnityEngine;

namespace Lorvatia.Module
{
    public class SplashScreenAnimationController : MonoBehaviour
    {
        public Animator soltadorAnimator;
        public Animator catAnimator;

        // Use this for initialization
        void Start()
        {
            soltadorAnimator.Play("SoltadorWaveIdle");
            catAnimator.Play("CatSplashScreenBlink");
        }
    }
}
