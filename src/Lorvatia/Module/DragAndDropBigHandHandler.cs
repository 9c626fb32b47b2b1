/*
 * Rotates a minute hand. ClockManager time events turn the minute into a z rotation, and dragging
 * lets the user set it, raising OnChangedBigHand for each new minute. On release the minute snaps
 * to the nearest quarter hour. The hour is only stored so the snapped value can be fed back
 * through the tweened OnTimeChanged. Drag begin and end are announced through static events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Lorvatia.Audio;

namespace Lorvatia.Module
{
    public class DragAndDropBigHandHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public delegate void DragBigHandDragEvent();
        public static event DragBigHandDragEvent OnDragStarted;
        public static event DragBigHandDragEvent OnDragEnded;

        public delegate void DragBigHandEvent(int minutes);
        public static event DragBigHandEvent OnChangedBigHand;

        protected GameObject draggedObject;
        /// <summary>
        /// Pointer angle around the hand's pivot, in degrees from Atan2 (-180 to 180). Moves within
        /// epsilonAngle of it are ignored.
        /// </summary>
        protected float lastAngle;

        protected int clockHour;
        protected int clockMinutes;

        /// <summary>
        /// Drag rotation is rounded down to multiples of this many minutes, at 6 degrees each.
        /// </summary>
        protected int minuteDragSnap = 1;
        protected float epsilonAngle = 1f;

        protected float tweenAngleDuration = 0.25f;

        private void Awake()
        {
            this.draggedObject = this.gameObject;

            ClockManager.OnTimeChanged += this.OnTimeChanged;
        }

        private void OnDestroy()
        {
            ClockManager.OnTimeChanged -= this.OnTimeChanged;
        }

        /// <summary>
        /// Maps minutes to (360 - 6 * minutes) mod 360, because z rotation runs counter-clockwise;
        /// 15 minutes gives 270. When the minute is 0 and the hand sits above 300, 360 is used
        /// instead of 0, so a tween from 354 moves 6 degrees rather than back around to 0. A
        /// repeated minute changes nothing; since clockMinutes starts at 0, a first time at minute
        /// 0 leaves the hand as placed.
        /// </summary>
        protected void OnTimeChanged(int hour, int minutes, bool doTween)
        {
            this.clockHour = hour;

            if (minutes != this.clockMinutes)
            {
                this.clockMinutes = minutes;
                float angleForOneMinute = 6f;
                float angle = (360f - angleForOneMinute * this.clockMinutes) % 360f;

                if (this.draggedObject.transform.eulerAngles.z > 300f && angle == 0f)
                {
                    angle = 360f;
                }

                Vector3 eulerAngles = new Vector3(0, 0, angle);

                if (doTween == true)
                {
                    GoTweenConfig rotationTween = new GoTweenConfig()
                        .eulerAngles(eulerAngles);

                    Go.to(this.draggedObject.transform, this.tweenAngleDuration, rotationTween);
                }
                else
                {
                    this.draggedObject.transform.eulerAngles = eulerAngles;
                }
            }
        }

        /// <summary>
        /// Overload for the time event: applies the time without tweening.
        /// </summary>
        protected void OnTimeChanged(int hour, int minutes)
        {
            this.OnTimeChanged(hour, minutes, false);
        }

        /// <summary>
        /// Stops a running snap tween so it does not fight the drag, then records the starting
        /// pointer angle.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (this.draggedObject == null)
            {
                this.draggedObject = gameObject;
            }
            else
            {
                GameManager.KillTweensForGameObject(this.draggedObject);
            }

            // Get clock pointer reference
            Vector3 handPosition = this.draggedObject.transform.position;

            // Get mouse/touch position
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(eventData.position);

            // Get angle between pointer and finger in degrees
            this.lastAngle = Mathf.Atan2(mousePos.y - handPosition.y, mousePos.x - handPosition.x) * Mathf.Rad2Deg;

            if (OnDragStarted != null)
            {
                OnDragStarted();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (this.draggedObject == null)
            {
                return;
            }

            Vector3 handPosition = this.draggedObject.transform.position;
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(eventData.position);
            float angle = Mathf.Atan2(mousePos.y - handPosition.y, mousePos.x - handPosition.x) * Mathf.Rad2Deg;

            if (this.lastAngle + this.epsilonAngle > angle &&
                this.lastAngle - this.epsilonAngle < angle)
            {
                return;
            }
            this.lastAngle = angle;

            // Adds 360 to make the angle positive, floors it to a multiple of 6 * minuteDragSnap
            // and subtracts 90. A pointer to the right of the pivot gives 0, then 360, then 270
            // degrees, and the minute is (60 - 270 / 360 * 60 % 60) % 60 = 15. A pointer straight
            // up gives 360 and minute 0.
            angle += 360;
            angle = angle - (angle % (this.minuteDragSnap * 6)) - 90;

            int oldMinute = this.clockMinutes;
            this.clockMinutes = (int)(60 - angle / 360 * 60 % 60) % 60;

            this.draggedObject.transform.eulerAngles = new Vector3(0, 0, angle);

            if (OnChangedBigHand != null && oldMinute != this.clockMinutes)
            {
                // While dragging, the tick plays only on minutes divisible by 3, and only when
                // OnChangedBigHand has a subscriber.
                if (this.clockMinutes % 3 == 0)
                {
                    GameManager.audioController.Play(AudioFile.Effect_Clock1, AudioCategory.Effect);
                }

                OnChangedBigHand(this.clockMinutes);
            }
        }

        /// <summary>
        /// Rounds to the nearest quarter hour. 37 is 2.47 quarters, so its fraction is below 0.5
        /// and it becomes 30; 38 becomes 45; 53 rounds up to 60, which wraps to 0.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            int snappedMinutes = this.clockMinutes;
            float gridValue = (this.clockMinutes) / 15f % 1f;

            if (gridValue >= 0.5f)
            {
                snappedMinutes = (((this.clockMinutes) / 15) + 1) * 15;
            }
            else
            {
                snappedMinutes = ((this.clockMinutes) / 15) * 15;
            }
            snappedMinutes = snappedMinutes % 60;

            if (OnDragEnded != null)
            {
                OnDragEnded();
            }

            // The snap is applied only when it changes the minute and OnChangedBigHand has a
            // subscriber. The tweened OnTimeChanged stores the snapped minute, so a later time
            // event with the same minute is skipped.
            if (OnChangedBigHand != null && snappedMinutes != this.clockMinutes)
            {
                GameManager.audioController.Play(AudioFile.Effect_Clock1, AudioCategory.Effect);
                this.OnTimeChanged(this.clockHour, snappedMinutes, true);

                OnChangedBigHand(snappedMinutes);
            }
        }
    }
}
