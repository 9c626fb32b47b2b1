/*
 * Makes a construct element draggable in world space. Starting a drag turns off its collider,
 * tweens its scale back to one and records the first child's local offset. Each drag event then
 * puts the object under the pointer at a fixed depth. Ending a drag only sets a flag; LateUpdate
 * picks it up, runs the subclass's drop handling and raises the stop event. Static events tell
 * listeners when dragging starts or stops and when an element should go back. A module reset kills
 * the object's tweens and sends it back without a tween.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvatia {
	public abstract class ConstructElementDragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

		#region CONSTANTS

		#endregion

		#region EVENTS

		public delegate void DragEvent(GameObject draggedObject);
		/// <summary>
		/// Static, so one subscription hears drags from every instance of every subclass.
		/// </summary>
		public static event DragEvent OnStartDragging;
		public static event DragEvent OnStopDragging;

		public delegate void ReturnEvent(Lorvatia.Module.ConstructElement cElement, bool doTween);
		/// <summary>
		/// Same signature as InventoryElement.TakeConstructElementBack; ReturnToOrigin moves
		/// nothing itself and relies on whatever handles this event.
		/// </summary>
		public static event ReturnEvent OnReturnToOrigin;

		#endregion

		#region VARIABLES

		/// <summary>
		/// Set by OnEndDrag and consumed in LateUpdate, so drop handling happens once, at the end
		/// of that frame.
		/// </summary>
		protected bool dragEnded;
		protected BoxCollider2D boxCollider;
		protected GameObject draggedObject;
		protected Lorvatia.Module.ConstructElement constructElement;
		protected bool isBeingDragged;

		protected Transform firstChild;
		/// <summary>
		/// Subtracted from the pointer position in OnDrag, so the first child's local offset is
		/// removed from where the root lands; with no child it is zero and the root sits on the
		/// pointer.
		/// </summary>
		protected Vector3 dragPositionCorrection = Vector3.zero;

		protected float tweenPositionDuration = 0.25f;
		protected float tweenScaleDuration = 0.25f;

		#endregion

		#region ABSTRACT METHODS

		/// <summary>
		/// Decides where the element ends up after a drop. It is called from LateUpdate before
		/// isBeingDragged is cleared and before OnStopDragging fires.
		/// </summary>
		protected abstract void HandleDragEndForElement();

		#endregion

		#region METHODS

		/// <summary>
		/// Subclasses override this and must call base.Awake, or the collider, element and child
		/// references stay null.
		/// </summary>
		protected virtual void Awake () {
			draggedObject = this.gameObject;
			boxCollider = draggedObject.GetComponent<BoxCollider2D>();
			constructElement = draggedObject.GetComponent<Lorvatia.Module.ConstructElement>();

			if(this.transform.childCount > 0) {
				firstChild = this.transform.GetChild(0);
			}

			// The static event holds this instance until OnDestroy removes the handler.
			GameManager.OnResetModule += OnResetModule;
		}

		protected void OnDestroy() {
			GameManager.OnResetModule -= OnResetModule;
		}

		public bool IsObjectBeingDragged() {
			return isBeingDragged;		
		}

		public void ReturnToOrigin(bool doTween = true) {
			// The collider stays off after returning; only a successful placement in a subclass
			// turns it back on.
			boxCollider.enabled = false;
			if(OnReturnToOrigin != null) {
				OnReturnToOrigin(constructElement, doTween);
			}
		}

		protected void OnResetModule () {
			// Kills running tweens first, so a scale or position tween cannot keep animating after
			// the instant return.
			GameManager.KillTweensForGameObject(gameObject);
			ReturnToOrigin(false);
			isBeingDragged = false;
		}

		#endregion

		#region DRAG METHODS
		public void OnBeginDrag (PointerEventData eventData) {
			// Stays false until the first OnDrag, so a press with no movement never counts as
			// being dragged.
			isBeingDragged = false;
			dragEnded = false;
			boxCollider.enabled = false;

			GoTweenConfig tweenConfig = new GoTweenConfig();
			tweenConfig.scale(Vector3.one, false);
			Go.to(this.gameObject.transform, tweenScaleDuration, tweenConfig);

			if(firstChild != null) {
				dragPositionCorrection = firstChild.localPosition;
			} else {
				dragPositionCorrection = Vector3.zero;
			}

			if(OnStartDragging != null) {
				OnStartDragging(this.gameObject);
			}
		}

		public void OnDrag (PointerEventData eventData) {
			// eventData.position is a 2D screen point, so it is converted with a screen depth of
			// zero.
			Vector3 position = Camera.main.ScreenToWorldPoint(eventData.position);
			position = position - dragPositionCorrection;
			// Every dragged element is held at this fixed depth, whatever its depth was before.
			position.z = -9.5f;
			draggedObject.transform.position = position;
			isBeingDragged = true;
		}

		public void OnEndDrag (PointerEventData eventData) {
			// Only flags the drop; handling waits for LateUpdate, after this frame's Update calls.
			dragEnded = true;
		}

		void LateUpdate() {
			if(dragEnded) {
				// Cleared before the hook runs, so the drop is handled only once even if the hook
				// triggers further drag calls.
				dragEnded = false;

				HandleDragEndForElement();

				isBeingDragged = false;

				if(OnStopDragging != null) {
					OnStopDragging(this.gameObject);
				}
			}
		}

		#endregion
	}
}
