/*
 * Turns a pointer click on this object into the static OnIncreaseInventory event. Nothing happens
 * when no listener is subscribed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvatia.Module {
	public class InventoryPlusButton : MonoBehaviour, IPointerClickHandler {

		public delegate void InventoryPlusButtonEvent();
		/// <summary>
		/// Static and without arguments, so listeners cannot tell which plus button was clicked.
		/// </summary>
		public static event InventoryPlusButtonEvent OnIncreaseInventory;

		public void OnPointerClick (PointerEventData eventData) {
			if(OnIncreaseInventory != null) {
				OnIncreaseInventory();
			}
		}
	}
}
