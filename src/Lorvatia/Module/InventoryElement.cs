/*
 * An inventory card that shows one prefab in two copies. A background copy sits at depth -9.1 with
 * its colliders off. A draggable copy sits at depth -0.5 under elementContainer and is removed
 * when the amount is zero or less. Both copies are scaled to fit 80% of the first background
 * sprite and are centred on the card. The draggable copy's position and scale are stored as its
 * origin, so a dropped piece can tween back to them. TakeConstructElementBack keeps a returned
 * piece only if it is the card's current one; any other piece is destroyed. A piece already placed
 * on the grid is left alone by hide, show, refresh and restock.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Lorvatia.Module {
	public class InventoryElement : MonoBehaviour {
		[SerializeField]
		protected GameObject backgroundContainer;
		/// <summary>
		/// Not serialized; SetElementContainer must be called before SetElementPrefab or a returned
		/// piece is re-parented.
		/// </summary>
		protected GameObject elementContainer;

		[SerializeField]
		protected GameObject cardBackgroundBulding, cardBackgroundDeco;

		/// <summary>
		/// The draggable copy. It may be on the grid after a drop and still be referenced here
		/// until the next SetElementPrefab.
		/// </summary>
		protected GameObject constructElementGameObject;
		protected ConstructElement constructElement;
		protected ConstructElement backgroundConstructElement;

		/// <summary>
		/// Position tween of a piece going back to the card; CancelPositioningTween finishes it
		/// early when a new drag starts.
		/// </summary>
		private GoTween tween;

		[SerializeField]
		protected List<SpriteRenderer> textBackgrounds = new List<SpriteRenderer>();

		[SerializeField]
		protected List<Text> amountTexts = new List<Text>();

		[SerializeField]
		protected List<SpriteRenderer> inventoryElementBackgrounds = new List<SpriteRenderer>();

		/// <summary>
		/// Fraction of the card background a sprite may fill in either dimension.
		/// </summary>
		protected float scalingFactor = 0.8f;

		private float tweenPositionDuration = 0.25f;
		private float tweenScaleDuration = 0.25f;

		/// <summary>
		/// Recorded after each fit. It stays set even when the amount is zero, so pieces still
		/// going back tween to the right spot.
		/// </summary>
		protected Vector3 elementOriginPosition = Vector3.zero;
		protected Vector3 elementOriginScale = Vector3.zero;

		/// <summary>
		/// Base for CorrectXPosition; corrections replace each other and do not add up. With base x
		/// 2, two calls with 0.5 both give x 2.5.
		/// </summary>
		public Vector3 BaseUIPosition { get; set; }

		#region METHODS
		public ConstructElement GetConstructElement() {
			return constructElement;
		}

		public void SetElementContainer(GameObject gObject) {
			elementContainer = gObject;
		}

		/// <summary>
		/// Changes only the card backgrounds and text backgrounds, not either copy of the element.
		/// </summary>
		public void SetSpriteMaterial(Material material) {
			foreach (SpriteRenderer backgroundRenderer in inventoryElementBackgrounds) {
				backgroundRenderer.material = material;
			}

			foreach (SpriteRenderer backgroundRenderer in textBackgrounds) {
				backgroundRenderer.material = material;
			}	
		}

		public void CorrectXPosition(float xCorrection) {
			Vector3 position = BaseUIPosition;
			position.x += xCorrection;
			this.gameObject.transform.position = position;
		}

		public void HideConstructElement() {
			// Pieces on the grid are skipped, so hiding the card never hides placed pieces.
			if(constructElement && !constructElement.IsPlacedOnGrid()) {
				constructElementGameObject.SetActive(false);
			}
		}

		public void ShowConstructElement() {
			if(constructElement && !constructElement.IsPlacedOnGrid()) {
				constructElementGameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Fits the piece to the card again and records a new origin, for example after the card
		/// has moved.
		/// </summary>
		public void UpdatePositionOfConstructElement() {
			if(constructElement && !constructElement.IsPlacedOnGrid()) {
				UpdateElementPositionAndScale(constructElement, -0.5f);
				elementOriginPosition = constructElement.GetUIPosition();
				elementOriginScale = constructElement.GetUIScale();
			}
		}

		public void TakeConstructElementBack(ConstructElement cElement, bool doTween) {
			bool destroyAfterwards = true;

			// Matched by instance ID; when the card has no current piece, every returned piece is
			// destroyed.
			if(constructElement != null && cElement.GetInstanceID() == constructElement.GetInstanceID()) {
				destroyAfterwards = false;
			}

			if(!destroyAfterwards) {
				constructElementGameObject = cElement.gameObject;
				// Puts the piece back under the card's container after dragging moved it.
				constructElementGameObject.transform.SetParent(elementContainer.transform);
				constructElement = cElement;
			}

			// Position and scale tween separately over the same duration; only the position tween
			// is stored and has the completion handler.
			if(doTween) {
				GoTweenConfig tweenConfig = new GoTweenConfig();
				tweenConfig.position(elementOriginPosition, false);
				if(destroyAfterwards) {
					tweenConfig.onComplete(t => {
						// Stops the scale tween that is still running on the transform before the
						// object is destroyed.
						Go.killAllTweensWithTarget(cElement.gameObject.transform);
						GameObject.Destroy(cElement.gameObject);					
					});
				} else {
					tweenConfig.onComplete(t => {
						// Puts the card's material back on the piece after the drag's
						// defaultMaterial.
						cElement.GetSpriteRenderer().material = inventoryElementBackgrounds[0].material;
						tween = null;
					});
				}

				tween = new GoTween(cElement.gameObject.transform, tweenPositionDuration, tweenConfig);
				Go.addTween(tween);

				// Update scaling
				GoTweenConfig scaleTweenConfig = new GoTweenConfig();
				scaleTweenConfig.scale(elementOriginScale, false);
				Go.to(cElement.gameObject.transform, tweenScaleDuration, scaleTweenConfig);
			} else {
				// Without a tween the kept piece snaps to its origin at once, and its material
				// stays as it is.
				if(!destroyAfterwards) {
					cElement.SetUIPosition(elementOriginPosition);
					cElement.SetUIScale(elementOriginScale);
				} else if(destroyAfterwards) {
					GameObject.Destroy(cElement.gameObject);
				}
			}
		}

		public void CancelPositioningTween() {
			// Completing, not dropping, the tween lets its handler still destroy a returned piece.
			if(tween != null) {
				tween.complete();
			}
		}

		/// <summary>
		/// Rebuilds the card for a prefab and a stock count. Because the draggable copy is
		/// destroyed when the amount is zero or less, the card then shows only the background copy.
		/// </summary>
		public void SetElementPrefab(GameObject prefab, int amount) {
			// Removes the previous background copy before a new one is made.
			GameManager.DestroyAllChildren(backgroundContainer);

			GameObject backgroundGameObject = GameObject.Instantiate(prefab);
			backgroundGameObject.transform.SetParent(backgroundContainer.transform);
			backgroundConstructElement = backgroundGameObject.GetComponent<ConstructElement>();
			backgroundConstructElement.GetSpriteRenderer().material = inventoryElementBackgrounds[0].material;
			backgroundConstructElement.DisableAllBoxColliders();
			UpdateElementPositionAndScale(backgroundConstructElement, -9.1f);

			// A placed piece stays in the world, and the card just makes a new copy.
			if(constructElementGameObject != null && !constructElement.IsPlacedOnGrid()) {
				// Kills its tweens so a pending completion handler does not touch a destroyed
				// object.
				Go.killAllTweensWithTarget(constructElementGameObject.transform);
				GameObject.Destroy(constructElementGameObject);
			}

			constructElementGameObject = GameObject.Instantiate(prefab);
			constructElementGameObject.transform.SetParent(elementContainer.transform);
			constructElement = constructElementGameObject.GetComponent<ConstructElement>();
			constructElement.GetSpriteRenderer().material = inventoryElementBackgrounds[0].material;
			constructElement.DisableAllBoxColliders();

			// The fit and the origin are computed before the amount check below, so the origin is
			// valid even when the copy is removed.
			UpdateElementPositionAndScale(constructElement, -0.5f);
			elementOriginPosition = constructElement.GetUIPosition();
			elementOriginScale = constructElement.GetUIScale();

			// With zero or negative stock, constructElement becomes null, so any piece handed back
			// later is destroyed.
			if(amount <= 0) {
				GameObject.Destroy(constructElementGameObject);
				constructElementGameObject = null;
				constructElement = null;
			}
			
			// Card style follows the background copy; any type that is not a building gets the
			// decoration card.
			if(backgroundConstructElement != null && backgroundConstructElement.GetElementType() == Configuration.ConstructElementType.Building) {
				cardBackgroundBulding.SetActive(true);
				cardBackgroundDeco.SetActive(false);
			} else {
				cardBackgroundBulding.SetActive(false);
				cardBackgroundDeco.SetActive(true);
			}

			foreach (Text amountText in amountTexts) {
				// Shown exactly as given, including 0 or negative values.
				amountText.text = amount.ToString();
			}
		}

		public Vector2 GetSize() {
			// The card's size comes from its first background sprite, which must exist, as in the
			// other sizing code.
			return GetWidthAndHeightOfSprite(inventoryElementBackgrounds[0]);
		}
		#endregion

		#region HELPER METHODS
		/// <summary>
		/// Scales the element to fit the card while keeping its proportions, using the smaller fit
		/// factor. Example: card 4×2 and sprite 1×2 with factor 0.8 give a height factor of 1.6/2 =
		/// 0.8 and a width factor of 3.2/1 = 3.2, so both axes scale by 0.8. z scale is left
		/// unchanged.
		/// </summary>
		protected void UpdateElementPositionAndScale(ConstructElement element, float zValue) {
			if(element == null) {
				Debug.LogError("Building element not found. Could not update element position and scale.");
				return;
			}

			//Fallback if element is placed on grid
			element.gameObject.transform.position = Vector3.zero;

			Vector2 barSize = GetWidthAndHeightOfSprite(inventoryElementBackgrounds[0]);
			Vector2 elementSize = GetWidthAndHeightOfSprite(element.GetSpriteRenderer());

			Vector3 elementScale = element.GetCurrentScale();

			float scaleFactorHeight = (barSize.y * scalingFactor) / elementSize.y;
			float scaleFactorWidth = (barSize.x * scalingFactor) / elementSize.x;

			if(scaleFactorHeight > scaleFactorWidth) {
				elementScale.x *= scaleFactorWidth;
				elementScale.y *= scaleFactorWidth;
			} else {
				elementScale.x *= scaleFactorHeight;
				elementScale.y *= scaleFactorHeight;
			}

			SpriteRenderer constructSprite = element.GetSpriteRenderer();

			if(constructSprite != null) {
				// A mapped multiplier that is not 1.0 is divided by 1.12; for example 1.4 becomes
				// 1.25. Unmapped sprites keep their fitted size.
				float customScale = Lorvatia.InventoryCustomSpriteScale.GetScalingForSprite(constructSprite.sprite);
				if(customScale != 1.0f) {
					// make it look exactly like bigger (weird mapping that works /:)
					customScale /= 1.12f;
				}

				elementScale *= customScale;
			}

			element.SetUIScale(elementScale);

			// Measured again after scaling, because centring needs the new size.
			elementSize = GetWidthAndHeightOfSprite(element.GetSpriteRenderer());

			Vector3 newPosition = this.gameObject.transform.position;
			// The transform was zeroed above, so bounds.min is the sprite's offset from its pivot.
			// With width 2 and min.x -0.2, x moves by -0.8, and the box, which spans -0.2 to 1.8
			// from the pivot, is centred on the card.
			newPosition.x -= (elementSize.x / 2.0f) - (element.GetSpriteRenderer().bounds.min.x * -1);
			newPosition.y -= (elementSize.y / 2.0f) - (element.GetSpriteRenderer().bounds.min.y * -1);
			newPosition.z = zValue;
			
			element.SetUIPosition(newPosition);
		}

		/// <summary>
		/// Full world-space width and height, taken as twice the bounds extents.
		/// </summary>
		protected Vector2 GetWidthAndHeightOfSprite(SpriteRenderer spriteRenderer) {
			return new Vector2() {
				x = spriteRenderer.bounds.extents.x * 2.0f,
				y = spriteRenderer.bounds.extents.y * 2.0f
			};
		}
		#endregion
	}
}
