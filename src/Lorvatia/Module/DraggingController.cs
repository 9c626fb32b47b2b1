/*
 * Reacts to the static magnet events on Magnet and keeps the objects held by a set of magnets
 * consistent when one object is dropped onto a magnet that already holds another. Awake subscribes
 * to three Magnet events and OnDestroy removes the same handlers. The handlers scan the Magnets
 * list handed in by UpdateMagnets. Trigger enter and exit are turned into one static collision
 * signal. A magnetization onto an occupied magnet either swaps the two objects between magnets or
 * sends the displaced one back to its origin, and OnObjectMagnetized is raised afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Module
{
	public class DraggingController : MonoBehaviour
	{
		[SerializeField]
		protected bool SwapOriginsOnObjectSwap = false;

		public List<Magnet> Magnets { get; private set; }
		
		public delegate void DraggingController_MagnetCollisionEvent(bool collidingMagnetExists);
		/// <summary>
		/// Static, so one subscription receives the signal from every DraggingController instance.
		/// </summary>
		public static event DraggingController_MagnetCollisionEvent OnCollidingMagnetExists;	
		
		public delegate void DraggingController_OnObjectMagnetized();
		public event DraggingController_OnObjectMagnetized OnObjectMagnetized;

		public delegate void DraggingController_OnSwappedObjectReturning(DragAndDropHandler returningObject);
		public event DraggingController_OnSwappedObjectReturning OnSwappedObjectReturning;
		
		protected void Awake()
		{
			Magnet.OnMagnetTriggerEnter2D += OnMagnetTriggerEnter2D;
			Magnet.OnMagnetTriggerExit2D += OnMagnetTriggerExit2D;
			Magnet.OnMagnetizedObject += OnMagnetizedObject;
		}

		protected void OnDestroy()
		{
			Magnet.OnMagnetTriggerEnter2D -= OnMagnetTriggerEnter2D;
			Magnet.OnMagnetTriggerExit2D -= OnMagnetTriggerExit2D;
			Magnet.OnMagnetizedObject -= OnMagnetizedObject;
		}
		
		public void UpdateMagnets(List<Magnet> magnets)
		{
			Magnets = magnets;
		}

		private void OnMagnetTriggerEnter2D()
		{
			if (OnCollidingMagnetExists != null)
			{
				OnCollidingMagnetExists(true);
			}
		}

		private void OnMagnetTriggerExit2D()
		{
			// Recomputed from all magnets instead of just reporting false, because leaving one
			// magnet's trigger can still leave another magnet with a colliding object.
			bool collidingMagnetExists = false;

			foreach(Magnet magnet in Magnets)
			{
				collidingMagnetExists = collidingMagnetExists || (magnet.GetCollidingObject() != null);
			}

			if (OnCollidingMagnetExists != null)
			{
				OnCollidingMagnetExists(collidingMagnetExists);
			}
		}

		private void OnMagnetizedObject(GameObject magnetObject, GameObject draggedObject, GameObject priorMagnetizedObject)
		{
			// A swap is needed only when the target magnet already held a different object. The
			// else branch covers an empty magnet or the dragged object dropped back onto itself.
			if (priorMagnetizedObject != null && draggedObject != priorMagnetizedObject)
			{
				bool foundMagnet = false;
				Magnet foundMagnetComponent = null;
				foreach(Magnet magnet in Magnets)
				{
					// Finds the magnet the dragged object just left: the object was last
					// magnetized there but is no longer held by it. If several magnets match, the
					// last one in the list wins.
					if (magnet.GetLastMagnetizedObject() == draggedObject && magnet.GetMagnetizedObject() != draggedObject)
					{
						foundMagnetComponent = magnet;
						foundMagnet = true;
					}
				}

				DragAndDropHandler priorDragAndDropHandler = priorMagnetizedObject.GetComponent<DragAndDropHandler>();
				if (foundMagnet)
				{
					if (priorDragAndDropHandler)
					{
						// The displaced object takes the dragged object's old magnet, so the two
						// objects have traded places.
						priorDragAndDropHandler.MoveTo(foundMagnetComponent.transform.position, true, false);
						foundMagnetComponent.ForceMagnetizedObject(priorMagnetizedObject);
					}
				}
				else
				{
					if (priorDragAndDropHandler)
					{
						if (SwapOriginsOnObjectSwap)
						{
							DragAndDropHandler currentDragAndDropHandler = draggedObject.GetComponent<DragAndDropHandler>();

							// The dragged object takes the displaced object's origin, and the
							// value returned is handed to the displaced object before it returns.
							Vector3 tempOrigin = currentDragAndDropHandler.SwapOrigin(priorDragAndDropHandler.Origin);
							priorDragAndDropHandler.SwapOrigin(tempOrigin); // if we want to swap the origin

							priorDragAndDropHandler.ReturnToOrigin(true);
						}
						else
						{
							priorDragAndDropHandler.ReturnToOrigin(true);
						}
						
						if (OnSwappedObjectReturning != null)
						{
							OnSwappedObjectReturning(priorDragAndDropHandler); // Add to Magnets with empty mask
						}
					}
				}
			} 
			else 
			{
				foreach(Magnet magnet in Magnets)
				{
					if (magnet.GetLastMagnetizedObject() == draggedObject)
					{
						magnet.ResetLasteMagnetizedObject(); // if priorMagnetizedObject is draggedObject itself the last magnetized object has to be changed to prevent wrong swaps on next magnetization
					}
				}
			}
			
			// Raised after every magnetization, whichever branch ran above.
			if (OnObjectMagnetized != null)
			{
				OnObjectMagnetized ();
			}         
		}
	}
}
