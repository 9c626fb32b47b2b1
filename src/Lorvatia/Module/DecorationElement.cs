/*
 * Connects a draggable decoration to its saved grid record. Decoration stores the element's id and
 * world position at the moment it is linked. DecorationElement does not place itself: MoveToGrid
 * only raises OnMoveToGrid with the requested position. State changes in MovedToGrid, which drops
 * any earlier record without an event, links the new one both ways and reports the move unless
 * told to stay silent. IsPlacedOnGrid checks the stored position, not the current transform.
 */
using UnityEngine;
using Lorvatia.Module;
using Lorvatia.Configuration;

namespace Lorvatia.Module {
	[System.Serializable]
	public class Decoration {
		/// <summary>
		/// Protected and not marked for serialization, so only position and decorationElementId are
		/// saved with the record.
		/// </summary>
		protected ConstructElement constructElement;
		public Vector3 position = Vector3.zero;
		/// <summary>
		/// -1 means no element is linked.
		/// </summary>
		public int decorationElementId = -1;

		public Decoration() {}

		public ConstructElement GetConstructElement() {
			return constructElement;
		}

		/// <summary>
		/// Takes a snapshot of the id and world position; later movement of the element does not
		/// update the record.
		/// </summary>
		public void SetConstructElement(ConstructElement element) {
			constructElement = element;

			// Set some blank values in case the element is null
			if(constructElement == null) {
				decorationElementId = -1;	
				position = Vector3.zero;
			} else {
				// A null element resets the record to id -1 at the origin.
				decorationElementId = constructElement.GetId();
				position = constructElement.gameObject.transform.position;
			}				
		}
	}

	public class DecorationElement : ConstructElement {
		#region EVENTS
		public delegate void MoveDecorationEvent(DecorationElement dElement, Vector3 position, bool silentAction);
		public static event MoveDecorationEvent OnMoveToGrid;

		public delegate void MovedDecorationEvent(DecorationElement dElement);
		public static event MovedDecorationEvent OnMovedToGrid;
		public static event MovedDecorationEvent OnRemovedFromGrid;
		#endregion

		#region VARIABLES
		[SerializeField]
		protected float zOffset = 0.0f;
		protected Decoration decoration;
		#endregion

		#region METHODS
		public override ConstructElementType GetElementType() {
			return ConstructElementType.Decoration;
		}

		public override Decoration GetDecoration() {
			return decoration;
		}

		public void SetDecoration(Decoration decorationObject) {
			decoration = decorationObject;
		}

		public float GetZOffset() {
			return zOffset;
		}
		#endregion

		#region MOVING METHODS
		/// <summary>
		/// Uses the stored position, so an element being dragged off the grid still counts as
		/// placed until its record is cleared.
		/// </summary>
		public override bool IsPlacedOnGrid () {
			bool isPlacedOnGrid = false;
			if(GetDecoration() != null)	{
				isPlacedOnGrid = ModuleConstruction.IsPointOnGrid(GetDecoration().position);
			}
			return isPlacedOnGrid;
		}

		/// <summary>
		/// silentAction is passed through to the listener, which decides whether to report the
		/// move.
		/// </summary>
		public void MoveToGrid(Vector3 position, bool silentAction = false){				
			if(OnMoveToGrid != null) {
				OnMoveToGrid(this, position, silentAction);
			}
		}

		public void MovedToGrid(Decoration decorationObject, bool silentAction = false) {
			// Clears any earlier record without raising OnRemovedFromGrid, so moving from one grid
			// spot to another reports only the move.
			RemovedFromGrid(false);
			decoration = decorationObject;
			// The position is taken from the transform at this moment, so the element has to be at
			// its final spot before this call.
			decorationObject.SetConstructElement(this);

			if(OnMovedToGrid != null && !silentAction) {
				OnMovedToGrid(this);
			}
		}

		/// <summary>
		/// With no linked record the event is suppressed, so calling this twice raises
		/// OnRemovedFromGrid at most once.
		/// </summary>
		public override void RemovedFromGrid(bool dispatchEvent = true) {
			if(decoration != null) {
				decoration = null;
			} else {
				dispatchEvent = false;
			}

			if(dispatchEvent && OnRemovedFromGrid != null) {
				OnRemovedFromGrid(this);
			}
		}
		#endregion
	}
}
