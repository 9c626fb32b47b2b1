using UnityEngine;
using UnityEngine.UI;
using Lorvatia.Audio;

namespace Lorvatia.Configuration
{
	[CreateAssetMenu(menuName="App1/Module2ClockCard")]
	/// <summary>
	/// This is the configuration for a rubber clock card in the scene (the object that has to be found).
	/// </summary>
	public class ClockCardConfiguration : BaseCardConfiguration 
	{
		#region protected fields

		[SerializeField]
		protected ClockCardChoice cardTask = ClockCardChoice.ValueEqualsClock;

		/// <summary>
		/// -1 marks a card without a time value; ClockCard skips its audio then.
		/// </summary>
		[SerializeField]
		protected float cardValue = -1f;

		#endregion


		#region public methods
		public ClockCardChoice GetCardTask()
		{
			return cardTask;
		}


		public float GetCardValue()
		{
			return cardValue;
		}


		public override string GetFormattedText ()
		{
			string retVal = string.Empty;
			// Any task not listed yields an empty string.
			switch (GetCardTask ()) {
			case ClockCardChoice.ValueEqualsClock:
				// The raw float is shown, so a value of 9.5 reads "9.5" rather than a clock time.
				retVal = GetCardValue ().ToString ();
				break;
			case ClockCardChoice.BiggestClock:
				retVal = "Big\n>";
				break;
			case ClockCardChoice.SmallestClock:
				retVal = "Low\n<";
				break;
			}
			return retVal;
		}

		#endregion
	}
}
