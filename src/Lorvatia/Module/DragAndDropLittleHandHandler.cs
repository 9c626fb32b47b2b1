/*
 * Rotates an hour hand and lets the user drag it. In the plain mode a drag moves whole hours,
 * counted by GetHourDifferenceForAngle, and keeps the minutes. With influenceMinutes, the hand
 * angle sets hour and minutes together at half a degree per minute. Every applied time goes
 * through OnTimeChanged, which positions the hand and derives a 24-hour value in
 * AnalogueDayNightCycle, raised as OnChangedAnalogue24. OnChangedLittleHand reports the 12-hour
 * result, and the clock mode comes from ModuleInputTime.OnSetClockMode or the setter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Lorvatia.Audio;
using Lorvatia.Configuration;

namespace Lorvatia.Module
{
    public class DragAndDropLittleHandHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public delegate void DragLittleHandDragEvent();
        public static event DragLittleHandDragEvent OnDragStarted;
        public static event DragLittleHandDragEvent OnDragEnded;

        public delegate void DragLittleHandEvent(int hour, int minutes);
        public static event DragLittleHandEvent OnChangedLittleHand;

        public delegate void Analogue24Event(int hour24);
        public static event Analogue24Event OnChangedAnalogue24;

        /// <summary>
        /// Chooses the drag mode. OnDrag reads it on every move, so SetInfluenceMinutes takes
        /// effect even mid-drag.
        /// </summary>
        [SerializeField]
        protected bool influenceMinutes;

        protected GameObject draggedObject;

        protected float lastAngle;

        protected float epsilonAngle = 1f;

        /// <summary>
        /// Starts at 9, so a first time event of 9:00 counts as no change and leaves the hand and
        /// the 24-hour value untouched.
        /// </summary>
        protected int clockHour = 9;
        protected int clockMinutes;

        /// <summary>
        /// -1 means no hour has been seen yet, so the first day/night step cannot flip isAM.
        /// </summary>
        private int lastHour = -1;
        private bool isAM = true;

        /// <summary>
        /// Write-only. Unlike OnSetClockMode, it does not recompute or raise the 24-hour value.
        /// </summary>
        public ClockMode ClockMode 
        { 
            set 
            { 
                this.clockMode = value; 
            } 
        }
        private ClockMode clockMode;

        private void Awake()
        {
            this.draggedObject = this.gameObject;

            ClockManager.OnTimeChanged += this.OnTimeChanged;

            ModuleInputTime.OnSetClockMode += this.OnSetClockMode;
        }

        private void OnDestroy()
        {
            ClockManager.OnTimeChanged -= this.OnTimeChanged;

            ModuleInputTime.OnSetClockMode -= this.OnSetClockMode;
        }

        public bool GetInfluenceMinutes()
        {
            return this.influenceMinutes;
        }

        public void SetInfluenceMinutes(bool newValue)
        {
            this.influenceMinutes = newValue;
        }

        /// <summary>
        /// Hour angle is 360 - 30 * hour, minus half a degree per minute, wrapped into 0–360; 3:30
        /// gives 270 - 15 = 255 degrees. Only a changed hour or minute moves the hand and runs the
        /// day/night step.
        /// </summary>
        protected void OnTimeChanged(int hour, int minutes)
        {
            if (this.clockHour != hour ||
                this.clockMinutes != minutes)
            {
                this.clockHour = hour;
                this.clockMinutes = minutes;

                float angleForOneHour = 30f;

                float angle = (360f - (angleForOneHour * this.clockHour)) % 360f;

                // add a little bit
                float angleMinute = 0.5f;
                float deltaAngle = angleMinute * this.clockMinutes;
                angle = angle - deltaAngle;
                if (angle < 0)
                {
                    angle = angle + 360f;
                }

                this.draggedObject.transform.eulerAngles = new Vector3(0, 0, angle);

                this.AnalogueDayNightCycle(hour);
            }
        }

        /// <summary>
        /// Counts the hour marks, 30 degrees apart with a ±15 degree window each, between the
        /// hand's rotation and the target. A larger target angle is counter-clockwise, so the count
        /// is negated. Example: hand at 270 (3 o'clock), target 238; the first mark below is 240,
        /// whose window 225–255 holds 238, so the result is +1. A target less than 15 degrees past
        /// the current angle gives 0.
        /// </summary>
        protected int GetHourDifferenceForAngle(float angle)
        {
            float currentAngle = this.draggedObject.transform.eulerAngles.z;
            float angleForOneHour = 30;
            int deltaHour = 0;

            if (angle > currentAngle)
            {
                float iterationAngle = currentAngle + angleForOneHour;
                while (iterationAngle <= (360 + angleForOneHour + 15))
                {
                    float upperBound = ((iterationAngle) + 15);
                    float lowerBound = ((iterationAngle) - 15);

                    if (angle > lowerBound)
                    {
                        deltaHour++;

                        if (angle < upperBound)
                        {
                            break;
                        }
                    }

                    iterationAngle += angleForOneHour;
                }

                deltaHour *= -1;
            }
            else if (angle < currentAngle)
            {
                float iterationAngle = currentAngle - angleForOneHour;
                while (iterationAngle >= (0 - 15))
                {
                    float upperBound = ((iterationAngle) + 15);
                    float lowerBound = ((iterationAngle) - 15);

                    if (angle < upperBound)
                    {
                        deltaHour++;

                        if (angle > lowerBound)
                        {
                            break;
                        }
                    }

                    iterationAngle -= angleForOneHour;
                }
            }

            return deltaHour;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (this.draggedObject == null)
            {
                this.draggedObject = this.gameObject;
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
            // Get clock pointer reference
            Vector3 handPosition = this.draggedObject.transform.position;

            // Get mouse/touch position
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(eventData.position);

            // Get angle between pointer and finger in degrees
            float angle = Mathf.Atan2(mousePos.y - handPosition.y, mousePos.x - handPosition.x) * Mathf.Rad2Deg;
            // Pointer moves within one degree of the last handled angle are ignored.
            if (this.lastAngle + this.epsilonAngle > angle &&
                this.lastAngle - this.epsilonAngle < angle)
            {
                return;
            }
            this.lastAngle = angle;

            // ...and make it fit in the range 0 - 360
            float calculatedAngle = (angle % 360) + 360 - 90;
            // Atan2 already lies in -180 to 180, so adding 270 gives 90 to 450, and this wrap
            // brings it into 0–360. A pointer straight up (90) becomes 0, which matches 12 o'clock
            // in OnTimeChanged, and a pointer to the right becomes 270, matching 3 o'clock.
            if (calculatedAngle >= 360)
            {
                calculatedAngle -= 360;
            }

            if (this.influenceMinutes == false)
            {
                this.DragWithoutChangingMinutes(calculatedAngle);
            }
            else
            {
                this.DragWithChangingMinutes(calculatedAngle);
            }
        }

        /// <summary>
        /// Adds the hour difference to the stored hour and wraps it into 1–12: 12 + 1 becomes 1,
        /// and 1 - 1 becomes 12. A zero difference does nothing, so the hand stays on its hour
        /// until the pointer enters another hour's window.
        /// </summary>
        protected void DragWithoutChangingMinutes(float calculatedAngle)
        {
            int deltaHour = this.GetHourDifferenceForAngle(calculatedAngle);

            int targetHour = this.clockHour;

            if (deltaHour != 0)
            {
                targetHour += deltaHour;
                if (targetHour < 1)
                {
                    targetHour += 12;
                }
                else if (targetHour > 12)
                {
                    targetHour -= 12;
                }
                if (this.clockHour != targetHour)
                {
                    GameManager.audioController.Play(AudioFile.Effect_Clock1, AudioCategory.Effect);
                }
                // Going through OnTimeChanged snaps the hand to the hour's angle, including the
                // minute offset, instead of following the pointer.
                OnTimeChanged(targetHour, this.clockMinutes);

                if (OnChangedLittleHand != null)
                {
                    OnChangedLittleHand(targetHour, this.clockMinutes);
                }
            }
        }

        /// <summary>
        /// Rounds the angle to the nearest half degree, which is one minute of hour-hand travel.
        /// The hour is floor(360 - angle) / 30 and the minutes are the remainder divided by 0.5.
        /// Example: 255.3 rounds to 255.5; 360 - 255.5 = 104.5 gives hour 3, and 14.5 / 0.5 gives
        /// 29 minutes. Angles above 330 give hour 0, shown as 12.
        /// </summary>
        protected void DragWithChangingMinutes(float calculatedAngle)
        {
            float wholeDegrees = Mathf.Floor(calculatedAngle);
            float degreeFraction = calculatedAngle - wholeDegrees;
            if (degreeFraction < 0.25f)
            {
                degreeFraction = 0;
            }
            else if (degreeFraction >= 0.75f)
            {
                degreeFraction = 1;
            }
            else
            {
                degreeFraction = 0.5f;
            }
            calculatedAngle = wholeDegrees + degreeFraction;

            int hour = Mathf.FloorToInt((360 - calculatedAngle)) / 30;
            if (hour == 0)
            {
                hour = 12;
            }

            int minutes = Mathf.RoundToInt(((360f - calculatedAngle) % 30f) / 0.5f);

            if (this.clockHour != hour ||
                this.clockMinutes != minutes)
            {
                GameManager.audioController.Play(AudioFile.Effect_Clock1, AudioCategory.Effect);
            }

            // Called even when nothing changed. OnTimeChanged skips equal values itself, but
            // OnChangedLittleHand is raised on every handled move.
            OnTimeChanged(hour, minutes);

            if (OnChangedLittleHand != null)
            {
                OnChangedLittleHand(hour, minutes);
            }
        }

        /// <summary>
        /// In Digital mode, moving between 10/11 and 12/1 in either direction counts as crossing 12
        /// and flips isAM. Other modes never flip and report the 12-hour value unchanged. The
        /// 24-hour value adds 12 for PM hours other than 12 and for 12 in the AM half, so PM 3
        /// gives 15, AM 12 gives 24 and PM 12 stays 12.
        /// </summary>
        private void AnalogueDayNightCycle(int hour)
        {
            if (this.lastHour >= 0 && this.clockMode == ClockMode.Digital)
            {
                if (((this.lastHour == 10 || this.lastHour == 11) && (hour == 12 || hour == 1)) ||
                    ((this.lastHour == 12 || this.lastHour == 1) && (hour == 10 || hour == 11)))
                {
                    this.isAM = !this.isAM;
                }
            }
            // Updated in every mode, so after a switch to Digital the next comparison uses the
            // most recent hour.
            this.lastHour = hour;

            int hour24 = hour;

            if (this.clockMode == ClockMode.Digital)
            {
                if (this.isAM == false && hour != 12 || this.isAM == true && hour == 12)
                {
                    hour24 += 12;
                }
            }

            if (OnChangedAnalogue24 != null)
            {
                OnChangedAnalogue24(hour24);
            }
        }

        /// <summary>
        /// Re-runs the day/night step with the stored hour, so OnChangedAnalogue24 reflects the new
        /// mode at once. That hour equals lastHour, so no AM/PM flip happens here.
        /// </summary>
        private void OnSetClockMode(ClockMode newClockMode)
        {
            this.clockMode = newClockMode;
            AnalogueDayNightCycle(this.clockHour);
        }

        /// <summary>
        /// Reports the stored hour and minutes once more on release; the hour hand is not snapped.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (OnDragEnded != null)
            {
                OnDragEnded();
            }

            if (OnChangedLittleHand != null)
            {
                OnChangedLittleHand(this.clockHour, this.clockMinutes);
            }
        }
    }
}
