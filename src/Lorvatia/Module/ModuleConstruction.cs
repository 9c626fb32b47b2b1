/*
 * Sets up the construction grid from the save game and places building and decoration pieces on it
 * in response to their move events. Awake copies the inspector grid size into static fields. The
 * static helpers use those fields to map a world point to a cell, so they reflect whichever
 * instance woke last. Start shows the construction screen and calls CreateGrid, which reuses the
 * saved cells when their count matches width times height and rebuilds them otherwise. It then
 * spawns objects for occupied cells and saved decorations. Clearing the construction destroys
 * those objects, empties the saved grid and builds it again.
 */
using UnityEngine;
using Lorvatia.UserInterface;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Extensions;
using Assets.Scripts.Services;
using Lorvatia.Tracking;
using Lorvatia.Configuration;

namespace Lorvatia.Module
{
    public class ModuleConstruction : MonoBehaviour, IGameView
	{
        [SerializeField]
        protected int gridHeight = 7;

        [SerializeField]
        protected int gridWidth = 12;

        [SerializeField]
        protected float gridOffsetX = -6.0f;

        [SerializeField]
        protected float gridOffsetY = -3.0f;

        [SerializeField]
        protected float cellHeight = 1.0f;

        [SerializeField]
        protected float cellWidth = 1.0f;

		protected static float staticCellHeight = 1.0f;

		protected static float staticCellWidth = 1.0f;

		/// <summary>
		/// Exclusive upper corner of the grid; with the default values it is (-6 + 1 * 12, -3 + 1 *
		/// 7) = (6, 4).
		/// </summary>
		protected static Vector2 maxGridPoint = Vector2.zero;
		protected static Vector2 minGridPoint = Vector2.zero;

        [SerializeField]
        protected int numberOfGroundLevels = 1;
		
		[SerializeField]
		protected float baseZ = -10.0f;

		[SerializeField]
		protected float decorationZ = -9.1f;

		[SerializeField]
		protected float zChangePerRow = 1.0f;

		protected float tweenPositionDuration = 0.25f;

		[SerializeField]
		protected GameObject elementContainer;

		private ISaveGameService _saveGameService;
		
		public string ViewName
		{
			get
			{
				return "ModuleConstructionView";
			}
		}

		void Awake()
		{
			ConstructionModuleScreenController.OnClearConstruction += OnClearConstruction;
			BuildingElement.OnMoveBuilding += OnMoveBuilding;
			DecorationElement.OnMoveToGrid += OnMoveToGrid;
			
			maxGridPoint = new Vector2 ();
			maxGridPoint.x = gridOffsetX + (cellWidth * gridWidth);
			maxGridPoint.y = gridOffsetY + (cellHeight * gridHeight);

			minGridPoint = new Vector2 ();
			minGridPoint.x = gridOffsetX;
			minGridPoint.y = gridOffsetY;

			staticCellHeight = cellHeight;
			staticCellWidth = cellWidth;

			_saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
		}

		void Start () 
        {
			GameManager.DeactivateAllScreens();

			IViewService viewService = ServiceLocator.Instance.Resolve<IViewService>();
			viewService.UpdateHeaderBarElements(this);

			ConstructionModuleScreen tempScreen = ScreenManager.Instance.GetScreen<ConstructionModuleScreen>("ScreenConstructionModule");
			tempScreen.Show(delegate() {
				Debug.Log("Go to construction module.");
			});

			// Create grid
			InitializeModule();
		}

		void OnDestroy()
		{
			ConstructionModuleScreenController.OnClearConstruction -= OnClearConstruction;
			BuildingElement.OnMoveBuilding -= OnMoveBuilding;
			DecorationElement.OnMoveToGrid -= OnMoveToGrid;
		}
		
		public static bool IsPointOnGrid(Vector3 point)
		{
			bool onGrid = false;
			// The max edges are excluded, so a point on the grid always floors to a cell index.
			if (point.x >= minGridPoint.x && point.x < maxGridPoint.x && point.y >= minGridPoint.y && point.y < maxGridPoint.y)
			{
				onGrid = true;
			}
			return onGrid;
		}
		
		public static Cell GetCellAtPoint(Vector2 point)
		{
			Cell cell = null;
			
			if (IsPointOnGrid(point))
			{
				// Example with the default values: point (0.5, 1.2) lies 6.5 and 4.2 from the min
				// corner, so it floors to column 6, row 4. Points off the grid give null.
				float xDistance = point.x - minGridPoint.x;
				float yDistance = point.y - minGridPoint.y;
				
				int xPosition = Mathf.FloorToInt(xDistance / staticCellWidth);
				int yPosition = Mathf.FloorToInt(yDistance / staticCellHeight);
				
				cell = GameManager.GetCell(xPosition, yPosition);
			}
			
			return cell;
		}

		public static float GetCellHeight()
		{
			return staticCellHeight;
		}

		public static float GetCellWidth()
		{
			return staticCellWidth;
		}

		protected void OnMoveBuilding(BuildingElement bElement, Cell c, bool doTween, bool silentAction)
		{
			Vector3 movePosition = c.CellPosition;
			// Depth grows with the row. On row 2 with the default values, z = -10 + 2 * 1 plus the
			// element's own base z.
			movePosition.z = baseZ + (c.y * zChangePerRow) + bElement.GetBaseZ();

			// The element moves under the element container in both cases. With doTween the
			// position changes over tweenPositionDuration seconds, and MovedToCell is called right
			// after the tween starts.
			bElement.gameObject.transform.SetParent(GetElementContainer().transform);
			if (doTween)
			{
                GoTweenConfig tweenConfig = new GoTweenConfig().position(movePosition);
                Go.to(bElement.gameObject.transform, tweenPositionDuration, tweenConfig);
			}
			else
			{
				bElement.gameObject.transform.position = movePosition;
			}
			bElement.MovedToCell(c, silentAction);					
		}

		protected void OnMoveToGrid(DecorationElement dElement, Vector3 newPosition, bool silentAction)
		{
			Decoration tempDecoration = dElement.GetDecoration ();
			// A decoration element without a record gets a new one, which is then added to the
			// saved grid.
			if (tempDecoration == null) {
				tempDecoration = new Decoration ();
			}

			// The incoming z is replaced: decorations sit at decorationZ plus the element's own
			// offset, whatever their row.
			newPosition.z = decorationZ + dElement.GetZOffset();

			dElement.gameObject.transform.SetParent(GetElementContainer().transform);
			dElement.gameObject.transform.position = newPosition;

			SaveGameBase data = _saveGameService.Get<SaveGameBase>();
			data.grid.AddDecoration (tempDecoration);

			dElement.MovedToGrid (tempDecoration, silentAction);
		}

		protected void InitializeModule()
		{
			// Create grid
			CreateGrid();
			
		}
     
        private void ResetModule()
        {
			GameManager.ResetModule ();
			InitializeModule();
        }

		protected void OnClearConstruction()
		{
			SaveGameBase data = _saveGameService.Get<SaveGameBase>();
			
			// Objects are destroyed first, while the saved cells and decorations still reference
			// them. The lists are cleared afterwards, so CreateGrid sees 0 cells and rebuilds the
			// data.
			foreach (Cell cell in data.grid.cells) 
			{
				if (cell.GetConstructElement() != null)
				{
					Destroy (cell.GetConstructElement().gameObject);
				}
			}
			foreach (Decoration d in data.grid.decorations) 
			{
				if (d.GetConstructElement() != null)
				{
					Destroy (d.GetConstructElement().gameObject);
				}
			}
			data.grid.cells.Clear ();
			data.grid.decorations.Clear ();
			CreateGrid ();
		}

        protected void CreateGrid()
        {
			SaveGameBase data = _saveGameService.Get<SaveGameBase>();
			
			int expectedCellAmount = gridHeight * gridWidth;
			// A saved grid of a different size (with the default values, anything other than 7 *
			// 12 = 84 cells) is discarded and rebuilt; a matching grid keeps its saved contents.
			if (data.grid.cells.Count != expectedCellAmount)
			{
				CreateGridDataStructure();
			}
			
			CreateGridGameObjects();
			CreateDecorationGameObjects ();
        }

		protected void CreateGridDataStructure()
		{
			SaveGameBase data = _saveGameService.Get<SaveGameBase>();

			Grid tempGrid = new Grid();
			// Cells are stored column by column, so the cell at (x, y) lands at index x *
			// gridHeight + y.
			for (int x = 0; x < gridWidth; x++) 
			{
				for (int y = 0; y < gridHeight; y++) 
				{
					Cell tempCell = new Cell();

					tempCell.SetGridWith(gridWidth);
					tempCell.x = x;
					tempCell.y = y;

					// The bottom numberOfGroundLevels rows start as ground; the rest start empty.
					if (tempCell.y < numberOfGroundLevels)
					{
						tempCell.cellContent = CellContent.Ground;
					} 
					else 
					{
						tempCell.cellContent = CellContent.None;
					}
					tempGrid.cells.Add (tempCell);
				}
			}
			data.grid = tempGrid;
		}
			
		protected void CreateGridGameObjects()
		{
			SaveGameBase data = _saveGameService.Get<SaveGameBase>();

			for (int i = 0; i < data.grid.cells.Count; i++) 
			{
				Cell tempCell = data.grid.cells[i];
				// Each cell's position is its min corner, matching the flooring in GetCellAtPoint;
				// cell (3, 2) with the default values is at (-3, -1, 0).
				float tempPosX = gridOffsetX + tempCell.x * cellWidth;
				float tempPosY = gridOffsetY + tempCell.y * cellHeight;
				tempCell.CellPosition = new Vector3(tempPosX, tempPosY, 0.0f); 

				// Only cells with a non-negative building id get a building instance restored.
				if (tempCell.buildingElementId >= 0) {
					BuildingElement tempElement = InventoryManager.GetBuildingElementInstance(tempCell.buildingElementId, GetElementContainer());
					tempElement.MoveToCell(tempCell, false, true);
				}
			}
		}

		protected void CreateDecorationGameObjects()
		{
			SaveGameBase data = _saveGameService.Get<SaveGameBase>();

			for (int i = 0; i < data.grid.decorations.Count; i++) 
			{
				Decoration tempDecoration = data.grid.decorations[i];

				// Decorations with a negative id are skipped. The others are spawned, linked to
				// their record and moved to its saved position.
				if (tempDecoration.decorationElementId >= 0) {
					DecorationElement dElement = InventoryManager.GetDecorationElementInstance(tempDecoration.decorationElementId, GetElementContainer());
					dElement.SetDecoration (tempDecoration);
					dElement.MoveToGrid (tempDecoration.position, true);
				}
			}
		}

		protected GameObject GetElementContainer()
		{
			// Looked up by tag only when not set in the inspector, then cached; the first match is
			// used.
			if (elementContainer == null) 
			{
				elementContainer = GameObject.FindGameObjectsWithTag ("BuildingElementsContainer") [0];
			}
			return elementContainer;
		}
    }
}
