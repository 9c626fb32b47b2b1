/*
 * Turns a click on a clock button into one of four static events, chosen by the button's
 * configured mode and unit. Drag gestures are passed on to an assigned DigitalClockPlace, so
 * dragging over a button scrolls that place's digit strip. DigitalClockPlace instances subscribe
 * only to the increase/decrease pair that matches their own unit, so an hour button moves only
 * hour wheels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Lorvatia.Configuration;

namespace Lorvatia.Module
{
    public class DigitalClockButton : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        protected ClockUnit clockUnit;
        [SerializeField]
        protected DigitalClockButtonMode buttonMode;
        [SerializeField]
        protected DigitalClockPlace digitalClockPlace;

        /// <summary>
        /// The events are static, so one subscription receives clicks from every button in the
        /// scene.
        /// </summary>
        public delegate void DigitalClockButtonEvent();
        public static event DigitalClockButtonEvent OnIncreaseMinutes;
        public static event DigitalClockButtonEvent OnIncreaseHours;
        public static event DigitalClockButtonEvent OnDecreaseMinutes;
        public static event DigitalClockButtonEvent OnDecreaseHours;

        public void OnPointerClick(PointerEventData eventData)
        {
            // A unit or mode outside these pairs, such as ClockUnit.INVALID, makes a click do
            // nothing.
            if (buttonMode == DigitalClockButtonMode.Increase && clockUnit == ClockUnit.Minute)
            {
                // The event is null while nobody is subscribed, and invoking it then would throw,
                // so each branch checks first.
                if (OnIncreaseMinutes != null)
                {
                    OnIncreaseMinutes();
                }
            }
            else if (buttonMode == DigitalClockButtonMode.Increase && clockUnit == ClockUnit.Hour)
            {
                if (OnIncreaseHours != null)
                {
                    OnIncreaseHours();
                }
            }
            else if (buttonMode == DigitalClockButtonMode.Decrease && clockUnit == ClockUnit.Minute)
            {
                if (OnDecreaseMinutes != null)
                {
                    OnDecreaseMinutes();
                }
            }
            else if (buttonMode == DigitalClockButtonMode.Decrease && clockUnit == ClockUnit.Hour)
            {
                if (OnDecreaseHours != null)
                {
                    OnDecreaseHours();
                }
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // A button with no assigned place ignores drags. The place keeps the drag origin
            // itself, so begin, drag and end must all reach the same place.
            if (this.digitalClockPlace != null)
            {
                this.digitalClockPlace.OnBeginDrag(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (this.digitalClockPlace != null)
            {
                this.digitalClockPlace.OnDrag(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (this.digitalClockPlace != null)
            {
                this.digitalClockPlace.OnEndDrag(eventData);
            }
        }
    }
}
