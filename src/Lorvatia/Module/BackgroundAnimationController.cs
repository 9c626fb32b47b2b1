/*
 * Fades a night overlay and drives an Animator as the little hand is dragged through a 24-hour
 * day. Hour changes arrive through DragAndDropLittleHandHandler.OnChangedAnalogue24; each change
 * sets the day/night state, the event id, possibly an event trigger, and a target overlay alpha
 * that Update moves toward over time. ClockManager.OnTimeChanged only supplies the starting hour.
 * ActivateAnimations enables the reactions, and DeactivateAnimations resets the animator and hides
 * the overlay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Module
{
	/// <summary>
	/// This class drives the background animations through day and night
	/// </summary>
	public class BackgroundAnimationController : MonoBehaviour {

		#region public fields

		public SpriteRenderer backgroundNightRenderer;

		#endregion

		#region private fields

		private Animator animator;
		/// <summary>
		/// -1 means no hour is known yet; OnChangedAnalogue24 only compares against it once it is 0
		/// or more.
		/// </summary>
		private int lastHour;

		private bool showAnimations;

		private List<int> dayHours;

		private float targetBackgroundAlpha = 0.2f;
		private float currentBackgroundAlpha = 0.2f;
		/// <summary>
		/// Alpha change per second in Update; a fade from 1 down to 0.2 takes about 0.8 / 0.6,
		/// roughly 1.3 seconds.
		/// </summary>
		private float backgroundAlphaStep = 0.6f;
		private Dictionary<int, float> hourToBackgroundAlphaMap;

		#endregion


		#region MonoBehaviour methods

		public BackgroundAnimationController()
		{
			lastHour = -1;
			dayHours = new List<int> () { 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 };

			// Overlay alpha per hour: opaque through the night and fading out toward midday and
			// back in toward evening; 24 is mapped too, so both ends of the day read as night.
			var tempDict = new Dictionary<int, float> ();
			tempDict.Add (0, 1f);
			tempDict.Add (1, 1f);
			tempDict.Add (2, 1f);
			tempDict.Add (3, 1f);

			tempDict.Add (4, 0.95f);
			tempDict.Add (5, 0.9f);
			tempDict.Add (6, 0.8f);

			tempDict.Add (7, 0.2f);
			tempDict.Add (8, 0.1f);
			tempDict.Add (9, 0.05f);
			tempDict.Add (10, 0f);
			tempDict.Add (11, 0f);
			tempDict.Add (12, 0f);
			tempDict.Add (13, 0f);
			tempDict.Add (14, 0f);

			tempDict.Add (15, 0.05f);
			tempDict.Add (16, 0.1f);
			tempDict.Add (17, 0.2f);

			tempDict.Add (18, 0.8f);
			tempDict.Add (19, 0.9f);
			tempDict.Add (20, 0.95f);
			tempDict.Add (21, 1f);
			tempDict.Add (22, 1f);
			tempDict.Add (23, 1f);

			tempDict.Add (24, 1f);

			hourToBackgroundAlphaMap = tempDict;
		}


		private void Awake()
		{
			animator = GetComponent<Animator> ();

			if (showAnimations) {
				backgroundNightRenderer.color = new Color (1, 1, 1, currentBackgroundAlpha);
			}

			// These are static events, so they are removed in OnDestroy to stop calls reaching a
			// destroyed controller.
			DragAndDropLittleHandHandler.OnChangedAnalogue24 += OnChangedAnalogue24;
			ClockManager.OnTimeChanged += OnTimeChanged;
		}


		private void OnDestroy()
		{
			DragAndDropLittleHandHandler.OnChangedAnalogue24 -= OnChangedAnalogue24;
			ClockManager.OnTimeChanged -= OnTimeChanged;
		}


		private void Update()
		{
			if (showAnimations && currentBackgroundAlpha != targetBackgroundAlpha) {

				//lerp background to new alpha value
				currentBackgroundAlpha = Mathf.MoveTowards (currentBackgroundAlpha, targetBackgroundAlpha, Time.deltaTime * backgroundAlphaStep);
				backgroundNightRenderer.color = new Color (1, 1, 1, currentBackgroundAlpha);
			}
		}


		#endregion

		#region public methods

		protected void OnTimeChanged(int hour, int minutes)
		{
			// Only seeds the first hour; every later hour is tracked through OnChangedAnalogue24.
			if (lastHour < 0) {
				lastHour = hour;
			}
		}

		/// <summary>
		/// Call this method in order to show the background animations
		/// </summary>
		public void ActivateAnimations()
		{
			showAnimations = true;
			// The overlay comes back at the alpha it had, so a pending fade resumes from there.
			backgroundNightRenderer.color = new Color (1, 1, 1, currentBackgroundAlpha);
		}
        /// <summary>
        /// Call this method in order to  hide the background animations
        /// </summary>
        public void DeactivateAnimations()
        {
            animator.SetInteger("DayNightCycle", 0);
            animator.SetInteger("EventID", -1);

            showAnimations = false;
			backgroundNightRenderer.color = new Color (1, 1, 1, 0);
		}
		#endregion

		#region private methods

		private void OnChangedAnalogue24(int hour24)
		{
			// While inactive, lastHour is not updated, so the first change after activation is
			// compared with the last hour seen while active.
			if (!showAnimations)
				return;

			if (lastHour >= 0) {
				if (lastHour != hour24) {
						CheckTimeEvent (lastHour, hour24);
					}
			}
			lastHour = hour24;
		}

		private void CheckTimeEvent(int fromHour, int toHour)
		{
			CheckDayNightCycle (fromHour, toHour);
			// EventID is set on every hour change, but PlayEvent is only triggered for the hours
			// listed below.
			animator.SetInteger ("EventID", toHour);
            //hours of events
            if (toHour == 1 || toHour == 4 || toHour == 7 || toHour == 9 || toHour == 10 || toHour == 12 || toHour == 13 || toHour == 15 || toHour == 17 || toHour == 18 || toHour == 11) { 
                animator.SetTrigger ("PlayEvent");
			}

			CheckNightBackgroundAlpha (toHour);
		}


		private void CheckDayNightCycle(int fromHour, int toHour)
		{
			// Only the destination hour matters: 0 for hours 7 through 17 and 2 for every other
			// hour.
			if (dayHours.Contains(toHour)) {
				animator.SetInteger ("DayNightCycle", 0);
			} else {
				animator.SetInteger ("DayNightCycle", 2);
			}
		}


		private void CheckNightBackgroundAlpha(int toHour)
		{
			float aplha = 0;
			// Hours missing from the map get alpha 0; for example, 18 gives 0.8 and 12 gives 0.
			if (hourToBackgroundAlphaMap.ContainsKey (toHour)) {
				aplha = hourToBackgroundAlphaMap [toHour];
			}
			targetBackgroundAlpha = aplha;
		}
		#endregion
	}
}
