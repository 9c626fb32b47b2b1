/*
 * Turns a time into z rotations for an hour hand and a minute hand. A decimal hour is split into
 * hours and minutes, and SetTime writes each clockwise clock angle as 360 minus that angle,
 * because a positive z rotation turns counterclockwise in Unity.
 */
using UnityEngine;

namespace Lorvatia
{
    public class SetTimeForAnalogueClock : MonoBehaviour
	{
        [SerializeField] protected GameObject clockHandHours;
        [SerializeField] protected GameObject clockHandMinutes;
        public float clockTime = 15.5f;

        public SetTimeForAnalogueClock()
        {
            SetTimeByFloat(clockTime);
        }

        public void OnGUI()
        {
        }

        public void SetTimeByHourAndMinutes(int hours, int minutes)
        {
            SetTime(hours, minutes);
        }

        public void SetTimeByFloat(float time)
        {
            int hourValue = Mathf.FloorToInt(time);
            // For example, 15.5 gives 15 hours and 30 minutes; 15.999 rounds to 60 minutes, which
            // the range check still accepts.
            int minuteValue = Mathf.RoundToInt((time - hourValue) * 60);
            SetTimeByHourAndMinutes(hourValue, minuteValue);
        }

        private void SetTime(int hours, int minutes)
        {
            // Hours outside 0 to 24, minutes outside 0 to 60, or a missing hand leave both hands
            // unchanged.
            if (hours > 24 || hours < 0 || minutes > 60 || minutes < 0 || clockHandHours == null || clockHandMinutes == null) return;

            // Hours 13 to 24 become 1 to 12; 12 and 0 both give 0 degrees.
            if (hours > 12)
            {
                hours = hours - 12;
            }

            // HOURS

            float rotationStep = 360.0f / 12.0f;   // e.g. 360/12 Hour = 30 degree by hour 

            // For 15:30, hours is 3: (360-90)%360 = 270, minus 30*0.5 = 15 for the minutes, gives
            // 255.
            float rotationAngleForHour = (360f - (rotationStep * hours)) % 360f;

            // Half a degree per minute: the 30 degrees of one hour spread over 60 minutes.
            float rotationStepForMinute = 360.0f / 60.0f / 12.0f;

            float minuteRotation = rotationStepForMinute * minutes;
            rotationAngleForHour = rotationAngleForHour - minuteRotation;

            if (rotationAngleForHour < 0) rotationAngleForHour += 360f;

            // MINUTES

            float clockHandMinutesStep = 360.0f / 60.0f;

            // Six degrees per minute; 30 minutes gives 180, and 0 minutes gives 360%360 = 0.
            float clockHandMinutesAngle = (360f - (clockHandMinutesStep * minutes)) % 360f;
            

            // SET TIME

            clockHandHours.transform.eulerAngles = new Vector3(0, 0, rotationAngleForHour);
            clockHandMinutes.transform.eulerAngles = new Vector3(0, 0, clockHandMinutesAngle);
        }
    }
}
