/*
 * On a pointer click, raises the static OnClockClicked event with the configured clockGameObject
 * rather than this object, so the clickable area can stand for a separate clock; without
 * subscribers, nothing happens.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvatia.Module
{
	public class ClockClickHandler : MonoBehaviour, IPointerClickHandler
	{
		#region protected fields

		[SerializeField]
		protected GameObject clockGameObject;

		#endregion


		#region events

		public delegate void ClockClickEvent(GameObject clockGameObject);
		public static event ClockClickEvent OnClockClicked;

		#endregion


		#region IPointerClickHandler implementation

		public void OnPointerClick (PointerEventData eventData)
		{
			if (OnClockClicked != null) {
				OnClockClicked (clockGameObject);
			}
		}

		#endregion
	}
}
