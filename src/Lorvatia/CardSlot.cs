/*
 * Tracks which draggable objects (those with a DragAndDropHandler) are inside this slot's 2D
 * trigger, so IsSlotFreeForCard can decide whether a card may be placed. Objects are added on
 * trigger enter and removed on trigger exit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia {
    public class CardSlot : MonoBehaviour {

        private List<GameObject> collisionObjects = new List<GameObject>();

        private void OnTriggerEnter2D(Collider2D other)
        {
            GameObject go = other.gameObject;

            // Check for mouse listener component
            DragAndDropHandler listener = go.GetComponent<DragAndDropHandler>();
            if (listener)
            {
                // There is no duplicate check; each exit removes a single entry.
                collisionObjects.Add(go);
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            GameObject go = other.gameObject;

            // Check for mouse listener component
            DragAndDropHandler listener = go.GetComponent<DragAndDropHandler>();
            if (listener && collisionObjects.Contains(go))
            {
                collisionObjects.Remove(go);
            }
        }

        /// <summary>
        /// The slot is free when nothing overlaps, or when the only overlapping object is the given
        /// card itself. Another object, or the card plus another, makes it taken.
        /// </summary>
        public bool IsSlotFreeForCard(GameObject card)
        {
            if (collisionObjects.Count == 0)
            {
                return true;
            }
            else if (collisionObjects.Count == 1 && collisionObjects[0] == card)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
