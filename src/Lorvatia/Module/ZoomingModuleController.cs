/*
 * Same card-zoom mechanics as ZoomingController, built into an abstract ModuleController. There is
 * no Zooming flag, no events and no click subscription, so subclasses decide when to call ShowZoom
 * and HideZoom. Awake records the resting position and scale of ZoomedInObject as tween targets,
 * and ShowZoom tweens a copy of the clicked card from the card's own transform to those targets.
 * HandleZoomComplete is an empty hook that subclasses override to react when the tween ends.
 */
using UnityEngine;

namespace Lorvatia.Module
{
    public abstract class ZoomingModuleController : ModuleController
    {
        [Header("Zoom Objects:")]
        [SerializeField]
        protected GameObject CardZoomDisplay;
        [SerializeField]
        protected GameObject DeacticateZoomObject;
        [SerializeField]
        protected InteractableObject ZoomedInObject;

        protected float ZoomedCardZ;
        protected GoTweenConfig ZoomTweenConfig;
        protected bool DoZoomTween = true;
        /// <summary>
        /// A plain field rather than a read-only property, so subclasses can change the duration
        /// before a zoom.
        /// </summary>
        protected float TweenZoomDuration = 0.25f;

        protected override void Awake()
        {
            // Runs the ModuleController setup before the zoom targets are recorded.
            base.Awake();
            
            // Without ZoomedInObject, ZoomTweenConfig stays null and no zoom setup happens.
            if (ZoomedInObject == null)
                return;

            var baseZoomedInPosition = ZoomedInObject.transform.position;
            ZoomedCardZ = baseZoomedInPosition.z;
            ZoomTweenConfig = new GoTweenConfig();
            ZoomTweenConfig.position(baseZoomedInPosition);
            ZoomTweenConfig.scale(ZoomedInObject.transform.localScale);
            ZoomTweenConfig.onCompleteHandler += HandleZoomComplete;
        }

        /// <summary>
        /// Needs both display objects and an InteractableObject on the clicked object; otherwise it
        /// does nothing.
        /// </summary>
        protected virtual void ShowZoom(GameObject clickedObject)
        {
            if (CardZoomDisplay && ZoomedInObject)
            {
                InteractableObject interactableObject = clickedObject.GetComponent<InteractableObject>();
                if (interactableObject != null)
                {
                    ZoomedInObject.Sprite = interactableObject.Sprite;
                    ActivateAndTweenUpZoomObject(clickedObject);
                }
            }
        }

        protected virtual void ShowZoom(GameObject clickedObject, Configuration.BaseCardConfiguration bcConfiguration)
        {
            // The cast requires ZoomedInObject to be a BaseCard; a missing configuration skips the
            // zoom and the audio.
            if (CardZoomDisplay && ZoomedInObject && bcConfiguration)
            {
                ((BaseCard)ZoomedInObject).SetConfiguration(bcConfiguration);
                ActivateAndTweenUpZoomObject(clickedObject);

                BaseCard bcCardValue = clickedObject.GetComponent<BaseCard>();
                if (bcCardValue != null && !bcCardValue.PlayAudio())
                    bcCardValue.PlayAudioForCardValue();
            }
        }

        /// <summary>
        /// Turns the display on and copies the clicked card's rotation. With DoZoomTween off, the
        /// copy stays where it is and HandleZoomComplete is not called from this path.
        /// </summary>
        protected void ActivateAndTweenUpZoomObject(GameObject clickedObject)
        {
            CardZoomDisplay.SetActive(true);
            ZoomedInObject.transform.localEulerAngles = clickedObject.transform.localEulerAngles;
            if (DoZoomTween)
            {
                var newPosition = clickedObject.transform.position;
                newPosition.z = ZoomedCardZ;
                ZoomedInObject.transform.position = newPosition;
                ZoomedInObject.transform.localScale = clickedObject.transform.localScale;
                Go.to(ZoomedInObject.transform, TweenZoomDuration, ZoomTweenConfig);
            }
        }

        /// <summary>
        /// Runs only when a started tween completes; empty here so that subclasses can add
        /// behaviour.
        /// </summary>
        protected virtual void HandleZoomComplete(AbstractGoTween tween)
        {
        }

        protected virtual void HideZoom(GameObject clickedObject)
        {
            if (CardZoomDisplay)
            {
                CardZoomDisplay.SetActive(false);
            }
        }
    }
}
