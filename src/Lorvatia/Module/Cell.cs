using UnityEngine;

namespace Lorvatia.Module
{
    /// <summary>
    /// Meta information representing one cell on the construction grid 
    /// </summary>
    [System.Serializable]
    public class Cell
    {
        /// <summary>
        /// Cell position inside the grid
        /// </summary>
        public int x, y;

        /// <summary>
        /// Position in the unity world
        /// </summary>
        public Vector3 CellPosition { get; set; }

        /// <summary>
        /// Cell content type
        /// </summary>
        public CellContent cellContent;

        /// <summary>
        /// Cell representation inside the unity world
        /// </summary>
        protected GameObject cellGameObject;

        /// <summary>
        /// Construction element that occupies this cell
        /// </summary>
        protected ConstructElement constructElement;

        /// <summary>
        /// Id of the construction element that occupies this cell, -1 if no construction element is on
        /// </summary>
        public int buildingElementId = -1;

        /// <summary>
        /// Cell width of the grid, for GetIndex method
        /// </summary>
        protected int gridWidth;

        /// <summary>
        /// Creates an empty cell
        /// </summary>
        public Cell()
        {
            cellContent = CellContent.None;
        }

        /// <summary>
        /// Returns a unique representation for this cell
        /// </summary>
        /// <returns>Unique index</returns>
        public int GetIndex()
        {
            // The index is unique only while x is within 0 to gridWidth - 1 and SetGridWith has
            // been called. For example, width 10 and (3, 2) give 23.
            return x + y*gridWidth;
        }

        /// <summary>
        /// Sets the grid width, needed for GetIndex
        /// </summary>
        /// <param name="width">Grid width</param>
        public void SetGridWith(int width)
        {
            gridWidth = width;
        }

        /// <summary>
        /// Gets the associated construction element on the cell
        /// </summary>
        /// <returns>ConstructElement if any is assigned, null if no construction element is on the cell</returns>
        public ConstructElement GetConstructElement()
        {
            return constructElement;
        }

        /// <summary>
        /// Associates a construction element to the cell
        /// </summary>
        /// <param name="element">ConstructElement to associate, null to unset the associated element</param>
        public void SetConstructElement(ConstructElement element)
        {
            constructElement = element;

            if (constructElement == null)
            {
                // An id of -1 means empty, matching the default id of an unset ConstructElement.
                buildingElementId = -1;
            }
            else
            {
                buildingElementId = constructElement.GetId();
            }
        }
    }
}
