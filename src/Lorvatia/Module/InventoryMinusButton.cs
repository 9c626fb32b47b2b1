/*
 * Turns a pointer click on this object into the static OnDecreaseInventory event. Nothing happens
 * when no listener is subscribed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvatia.Module {
	public class InventoryMinusButton : MonoBehaviour, IPointerClickHandler {
		public delegate void InventoryMinusButtonEvent();
		/// <summary>
		/// Static and without arguments, so listeners cannot tell which minus button was clicked.
		/// </summary>
		public static event InventoryMinusButtonEvent OnDecreaseInventory;

		public void OnPointerClick (PointerEventData eventData) {
			if(OnDecreaseInventory != null) {
				OnDecreaseInventory();
			}
		}
	}
}
