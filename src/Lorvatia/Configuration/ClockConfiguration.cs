using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia.Configuration
{
	[CreateAssetMenu(menuName="App1/Module2Clock")]
	/// <summary>
	/// This is the configuration for a rubber clock in the scene (one of the choices).
	/// </summary>
	public class ClockConfiguration : ScriptableObject 
	{
		/// <summary>
		/// Compared with exact float equality against card values, so both must be authored
		/// identically.
		/// </summary>
		public float clockValue;
		public Sprite cardSprite;

	}
}
