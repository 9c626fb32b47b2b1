/*
 * Handles the drop of a dragged decoration. Placement succeeds only when the drop point is on the
 * grid and the decoration's sprite does not overlap the inventory mask. In that case a grid move
 * is requested and the collider comes back on. Otherwise the element is sent back to its origin.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Lorvatia.Module;
using Lorvatia.Configuration;

namespace Lorvatia {
	public class DecorationElementDragAndDrop : ConstructElementDragAndDrop {

		protected DecorationElement decorationElement;

		protected override void Awake () {
			base.Awake();

			decorationElement = draggedObject.GetComponent<DecorationElement>();
		}

		#region DRAG METHODS
		protected override void HandleDragEndForElement() {
			Bounds maskBounds = InventoryUIManager.StaticMaskBounds;
			// Depth is flattened to zero for both boxes, so the overlap test depends only on x and
			// y; sprites at different z would otherwise never intersect.
			maskBounds.center = new Vector3(maskBounds.center.x, maskBounds.center.y, 0.0f);
			maskBounds.extents = new Vector3(maskBounds.extents.x, maskBounds.extents.y, 0.0f);

			Bounds decorationElementBounds = decorationElement.GetSpriteRenderer().bounds;
			decorationElementBounds.center = new Vector3(decorationElementBounds.center.x, decorationElementBounds.center.y, 0.0f);
			decorationElementBounds.extents = new Vector3(decorationElementBounds.extents.x, decorationElementBounds.extents.y, 0.0f);

			bool decorationIsOverInventory = maskBounds.Intersects(decorationElementBounds);

			// Only the object's pivot position is tested against the grid, while the inventory
			// test uses the whole sprite box.
			if(ModuleConstruction.IsPointOnGrid(draggedObject.transform.position) && !decorationIsOverInventory) {
				// This only raises the move request; the decoration's stored grid state changes
				// when MovedToGrid is later called.
				decorationElement.MoveToGrid(draggedObject.transform.position);
				boxCollider.enabled = true;
			} else {
				ReturnToOrigin();
				boxCollider.enabled = false;
			}
		}
		#endregion
	}
}
