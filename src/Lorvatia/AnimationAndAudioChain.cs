/*
 * Plays a list of animator states one after another, each optionally paired with a voice clip, and
 * reports when the list is done. StartChain stores the list and callback and plays the first
 * state. AnimationStarted and AnimationFinished are called from outside at the start and end of
 * the current animation, and the audio controller calls AudioFinished. GoToNextElement moves on
 * only after both finish flags are set for the current element, then plays the next state or fires
 * the stored callback once.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimationAndAudioData
{
    /// <summary>
    /// AudioFile.INVALID marks a step with no sound; AnimationStarted then counts the audio as
    /// already finished.
    /// </summary>
    [SerializeField] protected Lorvatia.Audio.AudioFile audioFile;
    [SerializeField] protected string animationName = string.Empty;

    public Lorvatia.Audio.AudioFile AudioFile
    {
        get { return audioFile; }
        set { audioFile = value; }
    }

    public string AnimationName
    {
        get { return animationName; }
        set { animationName = value; }
    }
}

namespace Lorvatia
{
    public class AnimationAndAudioChain : MonoBehaviour
    {
        public delegate void OnChainFinished();

        [SerializeField] protected Animator animator;

        protected bool animationFinished;
        protected bool audioFinished;
        protected OnChainFinished onChainFinishedCallback;
        protected List<AnimationAndAudioData> chainData = new List<AnimationAndAudioData>();

        protected bool isRestarting = false;
        protected int currentIndex = -1;

        public void OnEnable()
        {
            // If the animator sits on this same object, the off/on toggle runs OnEnable again; the
            // flag makes that nested call do nothing.
            if (!isRestarting)
            {
                isRestarting = true;
                Debug.Log("Restart animator.");
                animator.gameObject.SetActive(false);
                animator.gameObject.SetActive(true);
                isRestarting = false;
            }
        }

        public void StartChain(List<AnimationAndAudioData> data, OnChainFinished onChainFinished = null)
        {
            // An empty list returns before anything is stored, so its callback is never invoked.
            if (data.Count == 0) return;
            this.chainData = data;
            this.onChainFinishedCallback = onChainFinished;
            // At -1 the next call skips the wait check and goes straight to element 0.
            currentIndex = -1;

            GoToNextElement();
        }

        public void AnimationStarted()
        {
            // Reads chainData[currentIndex], so it must only be called while an element is
            // playing, after StartChain.
            if (chainData[currentIndex].AudioFile != Audio.AudioFile.INVALID)
            {
                GameManager.audioController.Play(chainData[currentIndex].AudioFile, Audio.AudioCategory.Voice, AudioFinished);
            }
            else
            {
                audioFinished = true;
            }
        }

        public void AnimationFinished()
        {
            // Either finish call may come first; only the second one, with both flags set,
            // actually advances.
            animationFinished = true;
            GoToNextElement();
        }

        public void AudioFinished()
        {
            audioFinished = true;
            GoToNextElement();
        }

        protected void GoToNextElement()
        {
            // The first call after StartChain has nothing to wait for. For later calls, e.g. an
            // animation ending before its clip, the call returns here and AudioFinished advances
            // later.
            if (currentIndex >= 0)
            {
                // Wait for the animation and the audio to finish
                if (!animationFinished || !audioFinished) return;
            }

            // Set bools to false
            this.animationFinished = false;
            this.audioFinished = false;

            // Increment index
            currentIndex++;

            // Play next animation...
            if (currentIndex < chainData.Count)
            {
                Debug.Log("Chain - playing " + chainData[currentIndex].AnimationName);
                animator.Play(chainData[currentIndex].AnimationName);
            }
            // or finish
            else if (onChainFinishedCallback != null)
            {
                // The callback is cleared before use, so a late event cannot fire it twice
                // and a chain it starts keeps its own callback.
                OnChainFinished callback = onChainFinishedCallback;
                onChainFinishedCallback = null;
                callback();
            }
        }
    }
}
