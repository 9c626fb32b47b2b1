/*
 * Shows an enlarged copy of a clicked card on a separate display object. ShowZoom copies the
 * clicked object's sprite or card configuration onto ZoomedInObject, turns on CardZoomDisplay, and
 * tweens the copy from the clicked card's position and scale to the position and scale that Awake
 * recorded. Awake must run first: it builds ZoomTweenConfig from those recorded values and
 * subscribes to the static ClickHandler.OnClick. Zooming is true from the start of a zoom until
 * HandleZoomComplete runs, and clicks are ignored during that time. After that, a click on
 * DeactivateZoomObject hides the display, and events report zoom start, zoom completion and
 * hiding.
 */
using UnityEngine;

namespace Lorvatia.Module
{
    public class ZoomingController : MonoBehaviour
    {
        public delegate void ZoomingController_OnZoomingIn();
        public event ZoomingController_OnZoomingIn OnZoomingIn;
        public delegate void ZoomingController_OnZoomInComplete();
        public event ZoomingController_OnZoomInComplete OnZoomInComplete;
        public delegate void ZoomingController_OnZoomHidden();
        public event ZoomingController_OnZoomHidden OnZoomHidden;

        [SerializeField]
        protected GameObject CardZoomDisplay;
        [SerializeField]
        protected GameObject DeactivateZoomObject;
        [SerializeField]
        protected InteractableObject ZoomedInObject;

        /// <summary>
        /// Depth of ZoomedInObject as recorded in Awake; the tween's start position keeps this z,
        /// so the tween moves the copy only in x and y.
        /// </summary>
        protected float ZoomedCardZ;
        /// <summary>
        /// Built once in Awake, with the resting position and scale of ZoomedInObject as the tween
        /// targets; it stays null when ZoomedInObject is unassigned.
        /// </summary>
        protected GoTweenConfig ZoomTweenConfig;
        /// <summary>
        /// When false, the copy keeps its current position and scale, no tween runs, and completion
        /// is reported at once.
        /// </summary>
        protected bool DoZoomTween = true;
        private float _tweenZoomDuration;
        
        public float TweenZoomDuration { get { return _tweenZoomDuration; } }
        public bool Zooming { get; private set; }

        public ZoomingController()
        {
            _tweenZoomDuration =  0.25f;
        }

        protected virtual void Awake()
        {
            // Without a ZoomedInObject nothing is set up and no click handler is added; the
            // removal in OnDestroy then does nothing.
            if (ZoomedInObject == null)
                return;

            var baseZoomedInPosition = ZoomedInObject.transform.position;
            ZoomedCardZ = baseZoomedInPosition.z;
            ZoomTweenConfig = new GoTweenConfig();
            ZoomTweenConfig.position(baseZoomedInPosition);
            ZoomTweenConfig.scale(ZoomedInObject.transform.localScale);
            ZoomTweenConfig.onCompleteHandler += HandleZoomComplete;

            // Registers with a static click event; OnDestroy unsubscribes.
            ClickHandler.OnClick += OnObjectClicked;
        }

        protected virtual void OnDestroy()
        {
            ClickHandler.OnClick -= OnObjectClicked;
        }

        /// <summary>
        /// Requires both display objects and an InteractableObject on the clicked object; otherwise
        /// nothing is shown and no event fires.
        /// </summary>
        public virtual void ShowZoom(GameObject clickedObject)
        {
            if (CardZoomDisplay && ZoomedInObject)
            {
                var interactableObject = clickedObject.GetComponent<InteractableObject>();
                if (interactableObject != null)
                {
                    ZoomedInObject.Sprite = interactableObject.Sprite;
                    ActivateAndTweenUpZoomObject(clickedObject);
                }
            }
        }

        /// <summary>
        /// ZoomedInObject must be a BaseCard here, or the cast throws; a missing configuration
        /// skips the whole zoom.
        /// </summary>
        public virtual void ShowZoom(GameObject clickedObject, Configuration.BaseCardConfiguration bcConfiguration)
        {
            if (CardZoomDisplay && ZoomedInObject && bcConfiguration)
            {
                ((BaseCard)ZoomedInObject).SetConfiguration(bcConfiguration);
                ActivateAndTweenUpZoomObject(clickedObject);

                BaseCard bcCardValue = clickedObject.GetComponent<BaseCard>();
                // If the card's own audio can't play (PlayAudio returns false), the card value's
                // audio is used instead.
                if (bcCardValue != null && !bcCardValue.PlayAudio())
                    bcCardValue.PlayAudioForCardValue();
            }
        }

        /// <summary>
        /// The copy takes the clicked card's rotation and starts where the card sits. Example: card
        /// at (3, 1, 5), ZoomedCardZ -2, gives a start at (3, 1, -2) at the card's scale, tweening
        /// to the recorded position and scale over 0.25 seconds.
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
            // Zooming stays true until the tween completes; with DoZoomTween off no tween runs, so
            // the zoom completes at once.
            Zooming = true;
            if (OnZoomingIn != null)
                OnZoomingIn();
            if (!DoZoomTween)
                HandleZoomComplete(null);
        }

        /// <summary>
        /// Called by the tween's completion handler, or directly when DoZoomTween is off; clears
        /// Zooming so clicks are handled again.
        /// </summary>
        protected virtual void HandleZoomComplete(AbstractGoTween tween)
        {
            Zooming = false;
            if (OnZoomInComplete != null)
                OnZoomInComplete();
        }

        protected void OnObjectClicked(GameObject clickedObject)
        {
            // Ignoring clicks mid-zoom stops a click on the deactivate object from hiding the
            // display before the tween finishes.
            if (Zooming)
                return;
            if (clickedObject == DeactivateZoomObject)
            {
                HideZoom();
            }
        }

        /// <summary>
        /// OnZoomHidden is raised even when CardZoomDisplay is unassigned.
        /// </summary>
        protected virtual void HideZoom()
        {
            if (CardZoomDisplay)
            {
                CardZoomDisplay.SetActive(false);
            }
            if (OnZoomHidden != null)
                OnZoomHidden();
        }
    }
}
