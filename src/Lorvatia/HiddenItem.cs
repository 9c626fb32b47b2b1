/*
 * A hidden vocabulary item that records when it has been found and can play a shine sweep. The
 * sweep tweens its material's _ShineLocation value from 1 to 0 over 4.4 seconds, and a completion
 * handler sets the value back to 1. SetVocabulary builds the tween config that Shine reuses, so it
 * has to run before Shine. Shine does nothing when the material lacks that property.
 */
using Scripts.App2English.Models;

namespace Lorvatia
{
    using UnityEngine;

    public class HiddenItem : VocabularyItem
    {
        [SerializeField] private VocabularyIdentifier _id;
        private GoTweenConfig _tweenConfig;
        private GoTween _tween;

        public VocabularyIdentifier Id { get { return _id; } }
        public string Name { get; private set; }
        public bool Found { get; private set; }

        public float ShineLocation
        {
            get { return GetSpriteRenderer().material.GetFloat("_ShineLocation"); }
            set { GetSpriteRenderer().material.SetFloat("_ShineLocation", value); }
        }

        public override void SetVocabulary(IVocabulary vocabulary)
        {
            Name = vocabulary.Name;
            AudioClip = vocabulary.AudioClip;

            // resets the shine effect to its start point
            ShineLocation = 1f;

            _tweenConfig = new GoTweenConfig();
            // The tween animates the ShineLocation property to 0, starting from the 1 set just
            // above, and the false argument makes that target absolute rather than relative.
            _tweenConfig.floatProp("ShineLocation", 0f, false);
            _tweenConfig.onCompleteHandler += HandleShineComplete;
        }
        
        public void SetItemFound()
        {
            Found = true;
        }

        public void Shine()
        {
            if (GetSpriteRenderer().material.HasProperty("_ShineLocation"))
            {
                _tween = new GoTween(this, 4.4f, _tweenConfig);
                Go.addTween(_tween);
            }
        }

        public void AbortShining()
        {
            // Only a tween that is currently running is cut short; a null or finished tween is
            // left alone.
            if (_tween != null && _tween.state == GoTweenState.Running)
            {
                _tween.complete();
            }
        }

        private void HandleShineComplete(AbstractGoTween tween)
        {
            Go.removeTween(_tween);

            ResetShine();
        }

        private void ResetShine()
        {
            ShineLocation = 1f;
        }
    }
}
