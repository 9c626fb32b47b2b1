using UnityEngine;
using Lorvatia.Module;

/// <summary>
/// This script introduces several behaviours to an ConstructElement so that it can be dragged in
/// the playground (i.e. the construction grid). This objecthas to have a trigger collider in
/// order to work propperly. If the object is let loose close to a cell, the object will snap to
/// its grid position. This script directly changes the collider, the visuals are understood as
/// a seperate component which may react to the events dispatched by this script.
/// </summary>
namespace Lorvatia
{
    public class BuildingElementDragAndDrop : ConstructElementDragAndDrop
    {
        protected BuildingElement buildingElement;

        protected override void Awake()
        {
            base.Awake();

            buildingElement = draggedObject.GetComponent<BuildingElement>();
        }

        protected override void HandleDragEndForElement()
        {
            Vector3 position = buildingElement.gameObject.transform.position;
            // Half a cell is added to the position before the lookup. This assumes the building's
            // position is a cell corner and looks up by the cell centre.
            position.x += ModuleConstruction.GetCellWidth()/2.0f;
            position.y += ModuleConstruction.GetCellHeight()/2.0f;

            Cell cell = ModuleConstruction.GetCellAtPoint(position);
            if (cell == null)
            {
                // Building is not dropped onto a valid cell in the construction grid -> reset position
                ReturnToOrigin(true);
            }
            else
            {
                // The building is lifted first so its own cells count as free in the checks below.
                buildingElement.RemovedFromGrid();

                // double-check for valid grid position
                if (buildingElement.AreRequirementsFulfilledForCell(cell))
                {
                    buildingElement.MoveToCell(cell);
                    boxCollider.enabled = true;
                }
                else
                {
                    // check if building can be fit in the grid somehow
                    bool placed = false;

                    // If the dropped cell fails, the same column is searched downward from y - 1
                    // and the first fitting cell is used. If none fits, the building returns to
                    // its origin.
                    for (int y = cell.y - 1; y >= 0; y--)
                    {
                        Cell candidateCell = GameManager.GetCell(cell.x, y);
                        if (candidateCell == null)
                            break;

                        // fit?
                        if (buildingElement.AreRequirementsFulfilledForCell(candidateCell))
                        {
                            buildingElement.MoveToCell(candidateCell);
                            boxCollider.enabled = true;
                            placed = true;
                            break;
                        }
                    }

                    if (placed == false)
                    {
                        ReturnToOrigin(true);
                    }
                }
            }
        }
    }
}
