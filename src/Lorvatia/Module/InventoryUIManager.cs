/*
 * Builds and drives a horizontally scrolling strip of inventory pieces for the construction
 * screen, and decides for each touch whether the gesture scrolls the strip or drags a piece out of
 * it. Initialize tears down and recreates one InventoryElement per visible save-game entry, laid
 * out at a fixed step and shifted by currentXCorrection. It reruns whenever pieces are placed or
 * removed, the construction is cleared or the component is enabled. currentXCorrection is the
 * shared scroll offset: the plus and minus buttons and scroll drags change it, it is clamped into
 * the minX to maxX range after each change, and UpdateArrowVisibility reads it. Drag callbacks
 * either forward to the chosen element's InventoryElementDragAndDrop or move all elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Scripts.Services;
using Lorvatia.Configuration;
using Lorvatia.Audio;
using UnityGameBase.Core.Extensions;
using Lorvatia.Tracking;
using Lorvatia.UserInterface;


namespace Lorvatia.Module
{
	public class InventoryUIManager : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler 
	{
		[SerializeField]
		protected bool hideElementsWithZeroAmount = false;

		[SerializeField] 
		protected Material material;

		[SerializeField]
		protected GameObject inventoryElementPrefab;

		[SerializeField]
		protected GameObject container; // used for zIndex sorting

		[SerializeField]
		protected GameObject inventoryElementsContainer;

		[SerializeField]
		protected float xSpacing;

		[SerializeField]
		protected float yOffset;

		[SerializeField]
		protected float zValue = 1.0f;

		/// <summary>
		/// Starts far below any normal range, so the first clamp in Initialize normally lifts it to
		/// minX.
		/// </summary>
		protected float currentXCorrection = -9999.0f;

		[SerializeField]
		protected GameObject maskGameObject;

		protected List<ConstructElementAmount> inventoryForUI = new List<ConstructElementAmount> ();

		protected Vector2 sizeOfInventoryElements;

		protected Bounds maskBounds;
		/// <summary>
		/// Copy of maskBounds exposed to other classes, set by Awake.
		/// </summary>
		public static Bounds StaticMaskBounds { get; set; }

		/// <summary>
		/// Keyed by construct element id and filled only for elements that are shown, so hidden
		/// zero-amount entries have no key. A duplicate id in the inventory list would make Add
		/// throw.
		/// </summary>
		protected Dictionary<int, InventoryElement> inventoryElementsById = new Dictionary<int, InventoryElement> ();

		[SerializeField]
		protected GameObject minusButton;

		[SerializeField]
		protected GameObject plusButton;

		protected float maxX = 0.0f;
		protected float minX = 0.0f;
		protected Vector3 lastDragPosition = Vector3.zero;

		protected Vector3 startDragPosition = Vector3.zero;
		protected PointerEventData startEventData = null;

		protected InventoryElementDragAndDrop iDragElement = null;
		protected InventoryMode inventoryMode ;

		/// <summary>
		/// Counts drops for the feedback sound cadence used in OnEndDrag.
		/// </summary>
		private int piecesDropped = 0;
		private ISaveGameService _saveGameService;
		/// <summary>
		/// Static, so it outlives this component and marks the first opening of the screen in the
		/// whole run.
		/// </summary>
		private static bool alreadyOpened = false;
		
		void Awake()
		{
			BuildingElement.OnMovedToCell += OnConstructElementPositionChanged;
			BuildingElement.OnRemovedFromCell += OnConstructElementPositionChanged;
			DecorationElement.OnMovedToGrid += OnConstructElementPositionChanged;
			DecorationElement.OnRemovedFromGrid += OnConstructElementPositionChanged;

			ConstructElementDragAndDrop.OnReturnToOrigin += OnReturnToOrigin;

			InventoryPlusButton.OnIncreaseInventory += IncreaseInventoryPosition;
			InventoryMinusButton.OnDecreaseInventory += DecreaseInventoryPosition;

			ConstructionModuleScreenController.OnClearConstruction += Initialize;

            // A throwaway element is created only to measure its size, which sets the scroll step
            // and bounds, and it is destroyed right away.
            InventoryElement measuringElement = InstantiateInventoryElement();
            sizeOfInventoryElements = measuringElement.GetSize();
            Destroy(measuringElement.gameObject);

			// The renderer is switched on only while its bounds are read and then switched off
			// again, so the mask itself stays invisible.
			maskGameObject.GetComponent<MeshRenderer>().enabled = true;
            maskBounds = maskGameObject.GetComponent<MeshRenderer>().bounds;
			StaticMaskBounds = maskBounds;
			maskGameObject.GetComponent<MeshRenderer>().enabled = false;

			_saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
		}

		private void PlayTutorialSound()
		{
			GameManager.TrackingController.TrackPressed(TrackingEventPart.ConstructionModule, TrackingEventPart.TutorialButton);
			// With nothing in the inventory, the no-pieces intro replaces the tutorial.
			if (inventoryForUI.Count == 0) {
				GameManager.audioController.Play (AudioFile.Build_Intro_No_Pieces, AudioCategory.Voice, null, false);	
			} else  {
				GameManager.audioController.Play (AudioFile.Build_Tutorial, AudioCategory.Voice, null, false);	
			}

		}
		void Start () 
		{
			// OnEnable already ran Initialize before Start, so this only retries when that run
			// produced an empty inventory.
			if (inventoryForUI.Count == 0) {
				Initialize();
			}
			
			// On the first opening in the run with pieces available, the return intro plays and
			// the tutorial is chained in its completion callback. Later openings play only the
			// return intro.
			if (!alreadyOpened) 
			{
				alreadyOpened = true;

				if (inventoryForUI.Count == 0) {
					GameManager.audioController.Play (AudioFile.Build_Intro_No_Pieces, AudioCategory.Voice, null, false);	
				} else  {
					GameManager.audioController.Play (AudioFile.Build_Intro_Return, AudioCategory.Voice, delegate { 
						GameManager.audioController.Play (AudioFile.Build_Tutorial, AudioCategory.Voice, null, false);	
					}, false);
				}
			} 
			else 
			{
				GameManager.audioController.Play (AudioFile.Build_Intro_Return, AudioCategory.Voice, null, false);	
			}
		}

		void OnEnable()
		{
			HeaderBarScreenController.OnShowTutorial += PlayTutorialSound;
			Initialize ();
		}

		void OnDisable()
		{
			HeaderBarScreenController.OnShowTutorial -= PlayTutorialSound;
		}

		void OnDestroy()
		{
			BuildingElement.OnMovedToCell -= OnConstructElementPositionChanged;
			BuildingElement.OnRemovedFromCell -= OnConstructElementPositionChanged;
			DecorationElement.OnMovedToGrid -= OnConstructElementPositionChanged;
			DecorationElement.OnRemovedFromGrid -= OnConstructElementPositionChanged;

			ConstructElementDragAndDrop.OnReturnToOrigin -= OnReturnToOrigin;

			InventoryPlusButton.OnIncreaseInventory -= IncreaseInventoryPosition;
			InventoryMinusButton.OnDecreaseInventory -= DecreaseInventoryPosition;

			ConstructionModuleScreenController.OnClearConstruction -= Initialize;
		}

		protected void OnConstructElementPositionChanged(ConstructElement element)
		{
			Initialize();
		}

		protected void OnReturnToOrigin(ConstructElement cElement, bool doTween)
		{
			SaveGameBase data = _saveGameService.Get<SaveGameBase>();

			// A piece that belongs to a placed decoration also has that decoration removed from
			// the saved grid.
			if (cElement.GetDecoration () != null) {
				//if this construct element is part of a decoration, we need to delete it
				data.grid.RemoveDecoration (cElement.GetDecoration ());
			} 
			// The piece goes back to the matching strip element. Ids missing from the dictionary,
			// such as hidden zero-amount entries, fall to the else branch.
			if (inventoryElementsById.ContainsKey (cElement.GetId ())) {
				inventoryElementsById [cElement.GetId ()].TakeConstructElementBack (cElement, doTween);
				cElement.RemovedFromGrid (true);
			} else {
				//this should not happen but we make sure to delete the construct element.
				cElement.RemovedFromGrid (true);
				Destroy (cElement.gameObject);
			}
		}

		protected void Initialize()
		{
			// Everything is rebuilt from scratch: both containers are emptied and the save game's
			// inventory list is read again.
			GameManager.DestroyAllChildren (container);
			GameManager.DestroyAllChildren (inventoryElementsContainer);
			inventoryForUI.Clear ();
			inventoryElementsById.Clear ();

			SaveGameBase data = _saveGameService.Get<SaveGameBase>();

			inventoryForUI = data.GetInventoryForConstructionModule();		
			// Counts the entries that will be skipped, so the scroll range covers only visible
			// ones.
			int numberOfHiddenElements = 0;
			if (hideElementsWithZeroAmount) {
				for (int i = 0; i < inventoryForUI.Count; i++) {
					if (inventoryForUI [i].amount <= 0) {
						numberOfHiddenElements++;
					}
				}
			}

			// calculate max X to stop scrolling at this to position
			float maxXFirst = maskBounds.center.x - maskBounds.extents.x + (sizeOfInventoryElements.x / 2.0f) + 0.2f;
			// Example with mask centre 0, extents 5, size.x 2, xSpacing 0.5 and 10 visible
			// elements. The first value, -5 + 1 + 0.2 = -3.8, puts the first element at the left
			// edge. The second, 5 - 1 - 0.2 - 9 * 1.5 = -9.7, puts the last element at the right
			// edge. Max and min are both taken because with few elements the second value is the
			// larger one; 2 elements give 2.3.
			float maxXSecond = maskBounds.center.x + maskBounds.extents.x - (sizeOfInventoryElements.x / 2.0f) - 0.2f;
			maxXSecond -= (inventoryForUI.Count - numberOfHiddenElements - 1) * ((sizeOfInventoryElements.x / 2.0f) + xSpacing); // calculates the lowest position needed for the last element
			maxX = Mathf.Max (maxXFirst, maxXSecond);
			minX = Mathf.Min (maxXFirst, maxXSecond);
			
			// corrects camera position to fit into new extents (its needed if somebody built something, we return to construction module and we need to go back to the min and max position to fit into new maxPos)
			currentXCorrection = Mathf.Min (currentXCorrection, maxX);
			currentXCorrection = Mathf.Max (currentXCorrection, minX);
			
			// Reset so it serves as the running count of hidden entries before index i.
			numberOfHiddenElements = 0;
			for (int i = 0; i < inventoryForUI.Count; i++) {
				ConstructElementAmount elementAmount = inventoryForUI[i];
				if (hideElementsWithZeroAmount) {
					if (elementAmount.amount <= 0) {
						numberOfHiddenElements++;
						continue;
					}
				}			
				
				InventoryElement inventoryElement = InstantiateInventoryElement();
				
				// Hidden entries take no slot. With one hidden entry before it, entry 3 gets slot
				// 2, at x = 2 * 1.5 = 3 with the example values, before the scroll offset is
				// added.
				Vector3 position = Vector3.zero;
				// Steps use size.x, as the scroll bounds do.
				position.x = (i-numberOfHiddenElements) * (xSpacing + (sizeOfInventoryElements.x / 2.0f));
				position.y = yOffset;
				position.z = zValue;
				
				// BaseUIPosition keeps the unscrolled position; the scroll offset is added only to
				// the transform.
				inventoryElement.BaseUIPosition = position;
				
				position.x += currentXCorrection;    
				inventoryElement.gameObject.transform.position = position;
				
				inventoryElement.SetElementPrefab(InventoryManager.GetConstructElementPrefab(elementAmount.constructElementId), elementAmount.amount);
				
				// Elements are placed in inventoryForUI order. NumberOfShownElements and the hit
				// test in OnBeginDrag walk that same order.
				inventoryElementsById.Add(elementAmount.constructElementId, inventoryElement);
			}

			UpdateArrowVisibility ();
		}

		/// <summary>
		/// Estimates how many elements fit in the mask from the real distance between the first two
		/// placed elements: usable width (mask width minus the two 0.2 margins) divided by that
		/// spacing. With mask width 10 and spacing 1.5 this gives 9.6 / 1.5 = 6.4. Returns 0 when
		/// fewer than two elements exist.
		/// </summary>
		protected float NumberOfShownElements()
		{
			float numberOfElements = 0.0f;
			
			List<Vector3> tempPositions = new List<Vector3>();
			foreach (ConstructElementAmount elementAmount in inventoryForUI)
			{
				if (inventoryElementsById.ContainsKey(elementAmount.constructElementId) == true)
				{
					tempPositions.Add (inventoryElementsById[elementAmount.constructElementId].gameObject.transform.position);
				}
				
				if (tempPositions.Count >= 2)
				{
					break;
				}
			}
			
			if (tempPositions.Count >= 2)
			{   
				Vector3 position1 = tempPositions[0];
				Vector3 position2 = tempPositions[1];
				
				float realSpacing = Mathf.Abs(position2.x - position1.x);
				numberOfElements = ((maskBounds.extents.x * 2.0f)-0.4f) / realSpacing;
			}
			return numberOfElements;
		}

		protected int NumberOfShownElementsAsInt()
		{
			float numberOfElements = NumberOfShownElements ();
			
			return Mathf.FloorToInt(numberOfElements);
		}
		
		protected void UpdateArrowVisibility()
		{
			// Arrows are hidden when the estimate is 0 or every element fits. Otherwise each arrow
			// hides at the end of the range it would scroll toward.
			bool shouldBeInvisible = true;
			int numberOfElements = NumberOfShownElementsAsInt();
			if (numberOfElements > 0)
			{
				if (inventoryElementsById.Count > numberOfElements)
				{
					shouldBeInvisible = false;
				}
			}
			if (shouldBeInvisible)
			{
				minusButton.SetActive(false);
				plusButton.SetActive(false);
			} 
			else 
			{
				// Exact float comparison works because each clamp assigns minX or maxX itself.
				if (currentXCorrection == minX) 
				{
					minusButton.SetActive(true);
					plusButton.SetActive(false);
    			} 
				else if (currentXCorrection == maxX) 
				{
					minusButton.SetActive(false);
					plusButton.SetActive(true);
      			} 
				else 
				{
					minusButton.SetActive(true);
					plusButton.SetActive(true);
				}       
			}      
		}
		
		protected InventoryElement InstantiateInventoryElement()
		{
			// Parented under container at unit scale; the element is told about
			// inventoryElementsContainer separately.
			GameObject newInventoryElementObject = Instantiate(inventoryElementPrefab);
			newInventoryElementObject.transform.SetParent(container.transform);
			newInventoryElementObject.transform.localScale = Vector3.one;

			InventoryElement inventoryElement = newInventoryElementObject.GetComponent<InventoryElement>();
			inventoryElement.SetSpriteMaterial(material);

			inventoryElement.SetElementContainer(inventoryElementsContainer);
			return inventoryElement;
		}

		protected void ChangePosition()
		{
			// corrects camera position to fit into new extents
			currentXCorrection = Mathf.Min (currentXCorrection, maxX);
			currentXCorrection = Mathf.Max (currentXCorrection, minX);

			// Construct elements are hidden while the strip moves and shown again once their
			// positions are updated.
			foreach (KeyValuePair<int, InventoryElement> iterator in inventoryElementsById)
			{
				iterator.Value.HideConstructElement();
				iterator.Value.CorrectXPosition (currentXCorrection);
				iterator.Value.UpdatePositionOfConstructElement();
				iterator.Value.ShowConstructElement();
			} 
		}      

		protected void IncreaseInventoryPosition()
		{
			// Plus shifts every element left by one step (half the element width plus spacing).
			// ChangePosition then clamps the offset at minX.
			currentXCorrection -= (sizeOfInventoryElements.x / 2.0f) + xSpacing;
			ChangePosition();
			UpdateArrowVisibility();
		}
		
		protected void DecreaseInventoryPosition()
		{
			// Minus shifts every element right by one step, clamped at maxX.
			currentXCorrection += (sizeOfInventoryElements.x / 2.0f) + xSpacing;     
			ChangePosition();
			UpdateArrowVisibility();
		}


		//--- BEGIN INTERFACE PART ---

        public void OnBeginDrag(PointerEventData eventData)
        {
			// Each gesture starts undecided; the mode is fixed here or on the first movement in
			// OnDrag.
			inventoryMode = InventoryMode.None;
			startEventData = eventData;
			startDragPosition = Camera.main.ScreenToWorldPoint(eventData.position);
			lastDragPosition = startDragPosition;

			iDragElement = null;

			// The hit test uses x only, in inventoryForUI order, against each shown element's
			// width. These locals shadow the scroll range fields.
			for (int i = 0; i < inventoryForUI.Count; i++ ) {
				ConstructElementAmount elementAmount = inventoryForUI[i];

				if (inventoryElementsById.ContainsKey(elementAmount.constructElementId) == true) {
					InventoryElement inventoryElement = inventoryElementsById[elementAmount.constructElementId];

					float minX = inventoryElement.gameObject.transform.position.x - (sizeOfInventoryElements.x / 2.0f);
					float maxX = inventoryElement.gameObject.transform.position.x + (sizeOfInventoryElements.x / 2.0f);
					if (startDragPosition.x >= minX && startDragPosition.x <= maxX) {
						iDragElement = inventoryElement.gameObject.GetComponent<InventoryElementDragAndDrop>();
						break;
					}
				} 
			}

			int numberOfElements = NumberOfShownElementsAsInt();
			// When nothing can scroll, the gesture is decided at once. A press on an element drags
			// it; anything else is marked INVALID, which OnDrag and OnEndDrag do not act on.
			if ((numberOfElements == 0 || inventoryElementsById.Count <= numberOfElements)) {
				if (iDragElement == null) {
						inventoryMode = InventoryMode.INVALID;
				} else {
						inventoryMode = InventoryMode.Drag;
						iDragElement.OnBeginDrag (startEventData);
				}
			} 
			else {
				// When the strip can scroll, a press on empty space scrolls. A press on an element
				// stays None until OnDrag sees which way it moves.
				if (iDragElement == null) {
					inventoryMode = InventoryMode.Scroll;
				} 
			}
        } 

        public void OnDrag(PointerEventData eventData)
        {
			Vector3 currentDragPosition = Camera.main.ScreenToWorldPoint(eventData.position);
			if (inventoryMode == InventoryMode.None) {
				float distance = Vector2.Distance (startDragPosition, currentDragPosition);
				// Movement beyond 0.15 world units decides the mode. The angle is measured against
				// straight down, so motion within 45 degrees of vertical (angle under 45 or over
				// 135) drags the piece out; a straight upward drag gives 0. Sideways motion,
				// around 90, scrolls.
				if (distance > 0.15f) {

					Vector3 direction = startDragPosition - currentDragPosition;
					Vector3 targetDir = new Vector3(0.0f, -1.0f, 0.0f);
					float angle = Vector3.Angle(targetDir, direction);
					float verticalDragAngle = 45.0f;
					if (angle < verticalDragAngle || angle > (180.0f - verticalDragAngle)) {
						inventoryMode = InventoryMode.Drag;
						iDragElement.OnBeginDrag (startEventData);
					} else {
						inventoryMode = InventoryMode.Scroll;
					}
				}
			}

			if (inventoryMode == InventoryMode.Drag) {
				iDragElement.OnDrag(eventData);
			} else if (inventoryMode == InventoryMode.Scroll) {
				// Scrolling follows the pointer's x movement since the previous event. After
				// clamping, elements only get their x corrected, and their construct elements stay
				// hidden until OnEndDrag.
				float scrollAmount = lastDragPosition.x - currentDragPosition.x;
				lastDragPosition = currentDragPosition;
				
				currentXCorrection -= scrollAmount;
				
				// corrects camera position to fit into extents
				if (currentXCorrection > maxX)
				{
					currentXCorrection = maxX;
				} 
				else if (currentXCorrection < minX) 
				{
					currentXCorrection = minX;
				}
				foreach (KeyValuePair<int, InventoryElement> iterator in inventoryElementsById)
				{
					iterator.Value.HideConstructElement();
					iterator.Value.CorrectXPosition (currentXCorrection);
				} 
				UpdateArrowVisibility();
			}
        } 

        public void OnEndDrag(PointerEventData eventData)
        {
			if (inventoryMode == InventoryMode.Drag) {
				bool playFeedbackSound = false;
				// The counter skips 0, so the cadence starts at 1. Drops one to three are silent,
				// the fourth drop (counter at 4) plays the feedback sound, and so does every
				// fourth drop after that.
				if (piecesDropped == 0) 
				{
					piecesDropped = 1;
				}
				if (piecesDropped % 4 == 0) 
				{
					playFeedbackSound = true;
				}
				piecesDropped ++;
				iDragElement.OnEndDrag(eventData, playFeedbackSound);
			} else if (inventoryMode == InventoryMode.Scroll) {
				// do position changes on the elements
				foreach (KeyValuePair<int, InventoryElement> iterator in inventoryElementsById) {
					// Construct element positions are updated and shown only once the scroll ends.
					iterator.Value.UpdatePositionOfConstructElement ();
					iterator.Value.ShowConstructElement ();
				}
			}
        } 

		//--- END INTERFACE PART ---

	}
}
