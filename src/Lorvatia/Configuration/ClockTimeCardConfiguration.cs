using UnityEngine;
using UnityEngine.UI;
using Lorvatia.Audio;
using System.Text;

namespace Lorvatia.Configuration
{
	[CreateAssetMenu(menuName="App1/Module3ClockTimeCard")]
	/// <summary>
	/// This is the configuration of a clock card used in module 3
	/// </summary>
	public class ClockTimeCardConfiguration : BaseCardConfiguration 
	{
		#region public fields

		[SerializeField]
		public float timeValue = -1f;

		#endregion


		#region public methods

		public int GetHour()
		{
			// timeValue is hours with a fraction, e.g. 9.25 gives hour 9.
			return Mathf.FloorToInt (timeValue);
		}

		public int GetMinutes()
		{
			int hour = GetHour ();
			// The fraction becomes minutes, e.g. 9.25 gives 15; rounding keeps float error from
			// losing a minute.
			return Mathf.RoundToInt ((timeValue - hour) * 60);
		}

		public float GetTimeValue()
		{
			return timeValue;
		}


		public override string GetFormattedText ()
        {
			StringBuilder strBuilder = new StringBuilder ();

			// Pads to two digits, so 9.5 shows as "09:30".
			if (GetHour () < 10) {
				strBuilder.Append ("0");
			}
			strBuilder.Append (GetHour ());

			strBuilder.Append (":");

			if (GetMinutes () < 10) {
				strBuilder.Append ("0");
			}
			strBuilder.Append (GetMinutes ());

			return strBuilder.ToString ();
		}

		#endregion
	}
}
