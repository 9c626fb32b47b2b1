using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Module
{
    /// <summary>
    /// Representation of a building on the grid
    /// </summary>
    public class BuildingElement : ConstructElement
    {
        public delegate void MoveBuildingEvent(BuildingElement bElement, Cell c, bool doTween, bool silentAction);

        public delegate void BuildingEvent(BuildingElement bElement);
        public static event MoveBuildingEvent OnMoveBuilding;

        public static event BuildingEvent OnMovedToCell;

        public static event BuildingEvent OnRemovedFromCell;

        [SerializeField] protected float baseZ;

        /// <summary>
        /// Base cell of the building
        /// </summary>
        protected Cell baseCell;

        /// <summary>
        /// List of cell requirements, all must be fulfilled to count as valid placement on grid 
        /// </summary>
        [SerializeField] protected List<BuildingElementCellRequirement> cellRequirements =
            new List<BuildingElementCellRequirement>();

        /// <summary>
        /// List of occupied cells, first index is the base cell
        /// </summary>
        protected List<Cell> cells = new List<Cell>();

        public override Configuration.ConstructElementType GetElementType()
        {
            return Configuration.ConstructElementType.Building;
        }

        /// <summary>
        /// Returns the Z value of the object based on the construction grid
        /// </summary>
        /// <returns></returns>
        public float GetBaseZ()
        {
            return baseZ;
        }

        /// <summary>
        /// Checks if a building with this elements requirements can be placed at the specified cell
        /// </summary>
        /// <param name="cell">Cell to check</param>
        /// <returns>True if this element can be placed at the given cell, false if that's not the case</returns>
        public bool AreRequirementsFulfilledForCell(Cell cell)
        {
            // Placement needs two things: every required cell exists and is empty, and at least
            // one required cell has a Building or Ground cell to its left, right, below or above.
            bool fulfilled = true;

            // check if all requirements can be fulfilled for the given cell

            foreach (BuildingElementCellRequirement req in cellRequirements)
            {
                // The offsets are relative to the base cell. If the list is empty the first check
                // passes and the second fails, so the building can never be placed.
                Cell c = GameManager.GetCell(cell.x + req.x, cell.y + req.y);
                if (c == null || c.cellContent != CellContent.None)
                {
                    fulfilled = false;
                    break;
                }
            }

            // check if at least one cell is connected to any other building or the ground
            if (fulfilled)
            {
                fulfilled = false;
                foreach (BuildingElementCellRequirement req in cellRequirements)
                {
                    int rX = cell.x + req.x;
                    int rY = cell.y + req.y;

                    Cell c = GameManager.GetCell(rX - 1, rY);
                    if (c != null && (c.cellContent == CellContent.Building || c.cellContent == CellContent.Ground))
                    {
                        fulfilled = true;
                        break;
                    }

                    c = GameManager.GetCell(rX + 1, rY);
                    if (c != null && (c.cellContent == CellContent.Building || c.cellContent == CellContent.Ground))
                    {
                        fulfilled = true;
                        break;
                    }

                    c = GameManager.GetCell(rX, rY - 1);
                    if (c != null && (c.cellContent == CellContent.Building || c.cellContent == CellContent.Ground))
                    {
                        fulfilled = true;
                        break;
                    }

                    c = GameManager.GetCell(rX, rY + 1);
                    if (c != null && (c.cellContent == CellContent.Building || c.cellContent == CellContent.Ground))
                    {
                        fulfilled = true;
                        break;
                    }
                }
            }

            return fulfilled;
        }

        /// <summary>
        /// This only raises OnMoveBuilding. The grid changes in MovedToCell, which a listener is
        /// expected to call, so with no listener nothing moves.
        /// </summary>
        public void MoveToCell(Cell c, bool doTween=true, bool silentAction = false)
        {
            if (OnMoveBuilding != null)
            {
                OnMoveBuilding(this, c, doTween, silentAction);
            }
        }

        /// <summary>
        /// Moves the building to the specified cell
        /// </summary>
        /// <param name="cell">Cell to move to</param>
        /// <param name="silentAction">Whether the method should suppress its event</param>
        public void MovedToCell(Cell cell, bool silentAction = false)
        {
            // remove from grid if on it
            RemovedFromGrid(false);

            cells.Clear();

            // set base cell
            baseCell = cell;
            // Only the base cell holds the element reference; the other cells are only marked as
            // Building.
            baseCell.SetConstructElement(this);

            // set all cells
            foreach (BuildingElementCellRequirement req in cellRequirements)
            {
                // This assumes AreRequirementsFulfilledForCell passed for this cell; a missing
                // cell would throw here.
                Cell c = GameManager.GetCell(cell.x + req.x, cell.y + req.y);
                c.cellContent = CellContent.Building;
                cells.Add(c);
            }

            if (OnMovedToCell != null && !silentAction)
            {
                OnMovedToCell(this);
            }
        }

        /// <summary>
        /// Removes the building from the construction grid if he is there
        /// </summary>
        /// <param name="dispatchEvent">Whether to throw a event</param>
        public override void RemovedFromGrid(bool dispatchEvent = true)
        {
            // currently on grid?
            foreach (Cell c in cells)
            {
                c.cellContent = CellContent.None;
            }

            if (baseCell != null)
            {
                baseCell.SetConstructElement(null);
                baseCell = null;
            }
            else
            {
                // A building not on the grid never raises the removal event, even when asked to.
                dispatchEvent = false;
            }

            cells.Clear();

            if (dispatchEvent && OnRemovedFromCell != null)
            {
                OnRemovedFromCell(this);
            }
        }

        /// <summary>
        /// Checks whether the building has been placed on the construction grid
        /// </summary>
        /// <returns>True if placed on the grid, false otherwise</returns>
        public override bool IsPlacedOnGrid()
        {
            return baseCell != null && cells.Count > 0;
        }

        /// <summary>
        /// Returns the base cell this building occupies
        /// </summary>
        /// <returns>Base cell</returns>
        public Cell GetBaseCell()
        {
            return baseCell;
        }
    }

    /// <summary>
    /// Cell position to determine content of a building cell
    /// </summary>
    [System.Serializable]
    public class BuildingElementCellRequirement
    {
        public int x;
        public int y;
    }
}
