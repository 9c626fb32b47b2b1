/*
 * Holds the current time of the interactive clocks and rebroadcasts it through the static
 * OnTimeChanged event. Updates come from dragging either analog hand and from the digital clock's
 * hour and minute places, and a module reset sends the current time again. Start copies the
 * inspector's clockHour and clockMinutes into the internal values before the first broadcast.
 */
using UnityEngine;

namespace Lorvatia.Module
{
	public class ClockManager : MonoBehaviour
	{
        
		public delegate void TimeChangedEvent (int hour, int minutes);
		public static event TimeChangedEvent OnTimeChanged;

		#region protected fields

		/// <summary>
		/// These are inspector defaults, copied in Start; the properties return the internal fields
		/// instead.
		/// </summary>
		[SerializeField]
		protected int clockMinutes = 0;

		protected int internalClockMinutes = 0;

		[SerializeField]
		protected int clockHour = 9;

		protected int internalClockHour = 9;

		#endregion
		#region public properties

		public int ClockHour {
			get {
				return internalClockHour;
			}
		}

		public int ClockMinutes {
			get {
				return internalClockMinutes;
			}
		}

		#endregion

		#region MonoBehaviour methods

		private void Awake()
		{
			GameManager.OnResetModule += OnResetModule;
            DragAndDropBigHandHandler.OnChangedBigHand += OnChangedBigHand;
            DragAndDropLittleHandHandler.OnChangedLittleHand += OnChangedLittleHand;

			DigitalClockPlace.OnMinuteChanged += OnMinuteChanged;
			DigitalClockPlace.OnHourChanged += OnHourChanged;
		}

		private void Start()
		{
			//set the default time for analogue and digital clocks
			internalClockHour = clockHour;
			internalClockMinutes = clockMinutes;

			OnResetModule ();
		}

		private void OnDestroy()
		{
			GameManager.OnResetModule -= OnResetModule;
            DragAndDropBigHandHandler.OnChangedBigHand -= OnChangedBigHand;
			DragAndDropLittleHandHandler.OnChangedLittleHand -= OnChangedLittleHand;

			DigitalClockPlace.OnMinuteChanged -= OnMinuteChanged;
			DigitalClockPlace.OnHourChanged -= OnHourChanged;
		}

		#endregion
		#region public methods

		public void SetTime(int hour, int minutes)
		{
			// Broadcasts only when something changed, so repeated calls with the same time send
			// nothing.
			if (hour != internalClockHour || minutes != internalClockMinutes) {
				internalClockHour = hour;
				internalClockMinutes = minutes;

				if (OnTimeChanged != null) {
					OnTimeChanged (internalClockHour, internalClockMinutes);
				}
			}
		}


		#endregion
		#region protected methods

		protected void OnResetModule()
		{
			//inform all in case anyone missed the change
			if (OnTimeChanged != null) {
				OnTimeChanged (internalClockHour, internalClockMinutes);
			}
		}


        protected void OnChangedBigHand(int minutes)
        {
			if (minutes != internalClockMinutes) {
				// A jump between the first and last quarter hour means the hand crossed 12: going
				// from 9:05 to 55 gives 8:55, and going from 12:50 to 10 gives 1:10, with the hour
				// wrapping within 1 to 12.
				if (internalClockMinutes < 15 && minutes > 45) {
					internalClockHour--;
					if (internalClockHour < 1) {
						internalClockHour = 12;
					}
				} else if (internalClockMinutes > 45 && minutes < 15) {
					internalClockHour++;
					if (internalClockHour > 12) {
						internalClockHour = 1;
					}
				}

				internalClockMinutes = minutes;

				if (OnTimeChanged != null) {
					OnTimeChanged (internalClockHour, internalClockMinutes);
				}
			}
        }

        protected void OnChangedLittleHand(int hour, int minutes)
        {
			// The little hand supplies both values, so they replace the time directly, with no
			// wrap handling.
			if (hour != internalClockHour || minutes != internalClockMinutes) {
				internalClockHour = hour;
				internalClockMinutes = minutes;

				if (OnTimeChanged != null) {
					OnTimeChanged (internalClockHour, internalClockMinutes);
				}
			}
        }

		protected void OnMinuteChanged(int minutes)
		{
			// Unlike the hand handlers, the digital places broadcast even when the value has not
			// changed.
			internalClockMinutes = minutes;
			if (OnTimeChanged != null) {
				OnTimeChanged (internalClockHour, internalClockMinutes);
			}
		}

		protected void OnHourChanged(int hour)
		{
			internalClockHour = hour;
			if (OnTimeChanged != null) {
				OnTimeChanged (internalClockHour, internalClockMinutes);
			}
		}


		#endregion
	}
}
