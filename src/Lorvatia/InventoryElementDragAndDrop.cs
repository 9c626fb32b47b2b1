/*
 * Passes drag calls from an inventory card on to the ConstructElementDragAndDrop of the card's
 * current piece, so dragging the card moves the piece itself. The class implements no event
 * handler interfaces, so these methods run only when other code calls them. Before forwarding, it
 * finishes any return tween, turns on the piece's colliders and gives it defaultMaterial. On drop
 * it forwards the call, drops its cached reference and can play a sound by element type. Start and
 * stop events fire whether or not a piece was found.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvatia {
	using Module;
	using Configuration;
	using Audio;

	public class InventoryElementDragAndDrop : MonoBehaviour {

		[SerializeField]
		protected InventoryElement inventoryElement;

		public Material defaultMaterial;

		protected ConstructElementDragAndDrop constructElementDragAndDrop;
		/// <summary>
		/// Stays false until the first OnDrag of a gesture.
		/// </summary>
		protected bool isBeingDragged;

		public delegate void DragEvent(GameObject draggedObject);
		public static event DragEvent OnStartDragging;
		public static event DragEvent OnStopDragging;

		public void OnBeginDrag (PointerEventData eventData) {
			isBeingDragged = false;
			// Finishing the return tween runs its completion handler, which may put the card
			// material back. That happens before defaultMaterial is set below, so the handler
			// cannot overwrite it.
			inventoryElement.CancelPositioningTween();

			// get the instantiated element out of the element to handle dragging
			if (inventoryElement.GetConstructElement() != null)	{
				inventoryElement.GetConstructElement().EnableAllBoxColliders();
				// Found again on every drag start, because the card's piece changes when stock is
				// refilled or a piece is dropped on the grid.
				constructElementDragAndDrop = inventoryElement.GetConstructElement().gameObject.GetComponent<ConstructElementDragAndDrop>();
				inventoryElement.GetConstructElement().GetSpriteRenderer().material = defaultMaterial;
			}

			// With no piece, or a piece without a drag component, only the start event fires.
			if(constructElementDragAndDrop != null) {
				constructElementDragAndDrop.OnBeginDrag(eventData);
			}

			if(OnStartDragging != null) {
				OnStartDragging(this.gameObject);
			}
		}

		public void OnDrag (PointerEventData eventData) {
			if(constructElementDragAndDrop != null) {
				constructElementDragAndDrop.OnDrag(eventData);
			}

			isBeingDragged = true;
		}

		public void OnEndDrag (PointerEventData eventData, bool playSound = false) {
			if(constructElementDragAndDrop != null) {
				constructElementDragAndDrop.OnEndDrag(eventData);
				// Cleared so the next drag looks up the card's current piece instead of reusing
				// this one.
				constructElementDragAndDrop = null;

				if(playSound) {
					// Still refers to the piece just dropped, because the forwarded OnEndDrag only
					// flags the drop and its handling waits for LateUpdate. Element types other
					// than building and decoration play no sound.
					if(inventoryElement.GetConstructElement().GetElementType() == ConstructElementType.Building) {
						GameManager.audioController.Play(AudioFile.Build_Piece_Feedback, AudioCategory.Voice);
					} else if (inventoryElement.GetConstructElement().GetElementType() == ConstructElementType.Decoration) {
						GameManager.audioController.Play(AudioFile.Build_Deco_Feedback, AudioCategory.Voice);
					}
				}
			}

			if(OnStopDragging != null) {
				OnStopDragging(this.gameObject);
			}
		}


	}
}
