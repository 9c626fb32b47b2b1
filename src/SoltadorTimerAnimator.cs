/*
 * Animator front end for a timer display. Each Awake stores its component in the static Instance,
 * so the last one to wake becomes Instance. ShowTimerAnimation writes the remaining time into a
 * child text and fires the timer trigger, and ShowWaveAnimation fires one of two wave triggers.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

public class SoltadorTimerAnimator : MonoBehaviour
{
    public static SoltadorTimerAnimator Instance { get; private set; }

    private LocalizedTextComponent text;
    private Animator animator;

    private void Awake()
    {
        Instance = this;
        // Both components are looked up once here, so calls made before Awake or without them
        // present fail.
        text = GetComponentInChildren<LocalizedTextComponent>();
        animator = GetComponent<Animator>();
    }

    public void ShowTimerAnimation(int timeLeft)
    {
        // The format only turns the number into text; for example, 7 becomes "7".
        text.text = string.Format("{0}", timeLeft);
        animator.SetTrigger("timer");
    }

    public void ShowWaveAnimation(bool mainMenu = false)
    {
        // The main-menu flag selects which of the two wave triggers the animator receives.
        if (mainMenu)
            animator.SetTrigger("waveMainMenu");
        else
            animator.SetTrigger("wave");
    }
}
