using System.Collections.Generic;
using UnityEngine;
using Lorvatia.Configuration;

namespace Lorvatia.Module
{
    /// <summary>
    /// Anything that can be build inside a construction works with this class
    /// </summary>
    public abstract class ConstructElement : MonoBehaviour
    {
        /// <summary>
        /// Unique (well, relatively unique :D ) id of this element 
        /// </summary>
        [SerializeField] protected int id = -1;

        /// <summary>
        /// The type of this element.
        /// </summary>
        /// <returns></returns>
        public abstract ConstructElementType GetElementType();

        /// <summary>
        /// Get's the associated unique id
        /// </summary>
        /// <returns>Unique id</returns>
        public int GetId()
        {
            return id;
        }

        /// <summary>
        /// If available returns the decoration component for this construct element 
        /// </summary>
        /// <returns>Any decoration element if assigned, null if there is no decoration element attached to this construction element</returns>
        public virtual Decoration GetDecoration()
        {
            return null;
        }

        /// <summary>
        /// Checks if the object has ben placed on the ConstructionGrid already
        /// </summary>
        /// <returns>True if the object is on the grid, else false</returns>
        public abstract bool IsPlacedOnGrid();

        /// <summary>
        /// Removes the element from the grid.
        /// </summary>
        /// <param name="dispatchEvent">Whether this method should throw an corresponding event</param>
        public abstract void RemovedFromGrid(bool dispatchEvent = true);

        /// <summary>
        /// Collection of attached box colliders
        /// </summary>
        [SerializeField] protected List<BoxCollider2D> boxColliders = new List<BoxCollider2D>();

        /// <summary>
        /// Game object to the visual representation of the element.
        /// </summary>
        [SerializeField] protected GameObject spriteGameObject;

        protected UnityEngine.SpriteRenderer elementSpriteRenderer;

        /// <summary>
        /// Default construction UI position to orient the placement of the object
        /// </summary>
        protected Vector3 uiPosition = Vector3.zero;

        /// <summary>
        /// Default construction UI scale to orient the placement of the object
        /// </summary>
        protected Vector3 uiScale = Vector3.one;

        /// <summary>
        /// This is private and not virtual, so a subclass with its own Awake hides it and the
        /// sprite renderer stays null.
        /// </summary>
        private void Awake()
        {
            // spriteGameObject must be assigned in the inspector, or this throws.
            elementSpriteRenderer = spriteGameObject.GetComponent<UnityEngine.SpriteRenderer>();
        }

        /// <summary>
        /// Returns a reference to the sprite renderer representing the element
        /// </summary>
        /// <returns>SpriteRenderer of the element</returns>
        public UnityEngine.SpriteRenderer GetSpriteRenderer()
        {
            return elementSpriteRenderer;
        }

        /// <summary>
        /// Disables all box colliders assigned to this element
        /// </summary>
        public void DisableAllBoxColliders()
        {
            foreach (BoxCollider2D boxCollider in boxColliders)
            {
                boxCollider.enabled = false;
            }
        }

        /// <summary>
        /// Enables all box colliders assigned to this element
        /// </summary>
        public void EnableAllBoxColliders()
        {
            foreach (BoxCollider2D boxCollider in boxColliders)
            {
                boxCollider.enabled = true;
            }
        }

        /// <summary>
        /// Returns the current local scale of the element
        /// </summary>
        /// <returns>Vector3 local scale of the internal transform component</returns>
        public Vector3 GetCurrentScale()
        {
            return gameObject.transform.localScale;
        }

        #region UI

        /// <summary>
        /// Returns the initial UI position of the element
        /// </summary>
        /// <returns>Initial construction UI position</returns>
        public Vector3 GetUIPosition()
        {
            return uiPosition;
        }

        /// <summary>
        /// Sets a new UI position of this element, also changes internal position of obejct
        /// </summary>
        /// <param name="newUIPosition">New position</param>
        public void SetUIPosition(Vector3 newUIPosition)
        {
            uiPosition = newUIPosition;
            // The position is applied immediately, not just stored.
            gameObject.transform.position = GetUIPosition();
        }

        /// <summary>
        /// Returns the initial UI scale of the element
        /// </summary>
        /// <returns>Initial construction UI scale</returns>
        public Vector3 GetUIScale()
        {
            return uiScale;
        }

        /// <summary>
        /// Sets a new UI scale of the element, also changes internal scale of obejct
        /// </summary>
        /// <param name="newUIScale">New scale</param>
        public void SetUIScale(Vector3 newUIScale)
        {
            uiScale = newUIScale;
            gameObject.transform.localScale = GetUIScale();
        }

        #endregion
    }

    /// <summary>
    /// An id of -1 marks no element.
    /// </summary>
    [System.Serializable]
    public class ConstructElementAmount
    {
        /// <summary>
        /// Id of the construction element
        /// </summary>
        public int constructElementId = -1;

        /// <summary>
        /// Amount of construction elements associated with the provided id
        /// </summary>
        public int amount;
    }
}
