/*
 * Shows one shop item in the inventory list. Assigning ShopItem switches between the building and
 * decoration backgrounds and amount labels, sets the item sprite at a per-sprite scale, and shows
 * the single thaler icon that matches the cost, together with its amount. A click opens the
 * full-version overlay. TweenItemTo flies a copy of the image to a target position while shrinking
 * it to zero, then destroys the copy.
 */
using Lorvatia.Configuration;
using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia
{
    public class InventoryUIElement : MonoBehaviour
    {
        [SerializeField]
        protected GameObject buildingBackground;
        [SerializeField]
        protected GameObject decorationBackground;
        [SerializeField]
        protected UnityGameBase.Core.XUI.Image elementImage;

        // Thaler
        [SerializeField]
        protected GameObject mouseThalerObject;
        [SerializeField]
        protected GameObject owlThalerObject;
        [SerializeField]
        protected GameObject rabbitThalerObject;
        [SerializeField]
        protected GameObject beeThalerObject;

        [SerializeField]
        protected GameObject amountBuildingBackground;
        [SerializeField]
        protected GameObject amountDecorationBackground;
        [SerializeField]
        protected Text amountBuildingText;
        [SerializeField]
        protected Text amountDecorationText;

        protected ShopItem shopItem;
        /// <summary>
        /// The setter redraws at once, so the item's runtime ElementType and ElementSprite must
        /// already be assigned when it is handed over.
        /// </summary>
        public ShopItem ShopItem
        {
            get
            {
                return shopItem;
            }

            set
            {
                shopItem = value;
                UpdateDisplay();
                UpdateThalerDisplay();
            }
        }
        /// <summary>
        /// Must be set before TweenItemTo is called, because that method copies this view's local
        /// scale onto the flying clone.
        /// </summary>
        public ShopScrollView ShopScrollView { get; set; }
        /// <summary>
        /// Seconds for both the move tween and the shrink tween. They run in parallel, so the clone
        /// reaches the target just as it vanishes.
        /// </summary>
        protected float tweenDuration = 0.5f;
        /// <summary>
        /// The image size before any scaling, captured when the first item is displayed; it stays
        /// null until then.
        /// </summary>
        protected Vector2? unscaledImageSize;

        public delegate void InventoryUIElementEvent(InventoryUIElement element);
        public static event InventoryUIElementEvent OnClickedElement;

        /// <summary>
        /// Building and Decoration each show their own background and amount pair. Any other
        /// element type hides all six objects and leaves only the sprite visible.
        /// </summary>
        protected void UpdateDisplay()
        {
            if (ShopItem.ElementType == ConstructElementType.Building)
            {
                buildingBackground.SetActive(true);
                decorationBackground.SetActive(false);
                amountBuildingBackground.SetActive(true);
                amountDecorationBackground.SetActive(false);
                amountBuildingText.gameObject.SetActive(true);
                amountDecorationText.gameObject.SetActive(false);
            }
            else if (ShopItem.ElementType == ConstructElementType.Decoration)
            {
                buildingBackground.SetActive(false);
                decorationBackground.SetActive(true);
                amountBuildingBackground.SetActive(false);
                amountDecorationBackground.SetActive(true);
                amountBuildingText.gameObject.SetActive(false);
                amountDecorationText.gameObject.SetActive(true);
            }
            else
            {
                buildingBackground.SetActive(false);
                decorationBackground.SetActive(false);
                amountBuildingBackground.SetActive(false);
                amountDecorationBackground.SetActive(false);
                amountBuildingText.gameObject.SetActive(false);
                amountDecorationText.gameObject.SetActive(false);
            }

            elementImage.sprite = ShopItem.ElementSprite;
            // Scales the size the image had before its first item, so assigning another item to
            // the same element does not compound the scaling.
            float scale = InventoryCustomSpriteScale.GetScalingForSprite(ShopItem.ElementSprite);
            RectTransform rt = elementImage.GetComponent<RectTransform>();
            // Without a RectTransform the sprite is still set, but it is not resized.
            if (rt != null)
            {
                if (unscaledImageSize == null)
                    unscaledImageSize = rt.sizeDelta;
                // For example, a captured size of 100x80 with a scale of 1.5 gives 150x120 every
                // time, no matter how many items are assigned in turn.
                Vector2 size = unscaledImageSize.Value;
                size *= scale;
                rt.sizeDelta = size;
            }
        }

        /// <summary>
        /// All four icons are hidden first so a reused element never keeps the previous item's
        /// icon. A thaler type outside the four cases leaves no icon visible. Both amount labels
        /// receive the text, whichever one is visible.
        /// </summary>
        protected void UpdateThalerDisplay()
        {
            mouseThalerObject.SetActive(false);
            owlThalerObject.SetActive(false);
            rabbitThalerObject.SetActive(false);
            beeThalerObject.SetActive(false);

            switch (ShopItem.ItemCost.ThalerType)
            {
                case AchievementThaler.Mouse:
                    mouseThalerObject.SetActive(true);
                    break;
                case AchievementThaler.Owl:
                    owlThalerObject.SetActive(true);
                    break;
                case AchievementThaler.Hare:
                    rabbitThalerObject.SetActive(true);
                    break;
                case AchievementThaler.Bee:
                    beeThalerObject.SetActive(true);
                    break;
            }

            amountBuildingText.text = ShopItem.ItemCost.Amount.ToString();
            amountDecorationText.text = ShopItem.ItemCost.Amount.ToString();
        }

        /// <summary>
        /// Opens the overlay registered as FullVersionOverlay; the assigned shop item is not read
        /// here.
        /// </summary>
        public void ClickedElement()
        {
            UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<Lorvatia.UserInterface.FullVersionOverlay>("FullVersionOverlay").Show(null);
        }

        public void TweenItemTo(GameObject tweenContainer, Vector3 position)
        {
            var currentPosition = elementImage.gameObject.transform.position;
            var rotation = elementImage.gameObject.transform.rotation;
            // The clone starts at the image's world position and rotation. SetParent with true
            // keeps that world position under the tween container.
            GameObject clonedGameObject = Instantiate(elementImage.gameObject, currentPosition, rotation);
            clonedGameObject.transform.SetParent(tweenContainer.transform, true);

            // Replaces the clone's local scale, as it stands after the parent change, with the
            // scroll view's local scale.
            clonedGameObject.transform.localScale = ShopScrollView.gameObject.transform.localScale;

            // The false flag makes the target an absolute position rather than an offset from the
            // clone's start.
            GoTweenConfig config = new GoTweenConfig().position(position, false);

            Go.to(clonedGameObject.gameObject.transform, tweenDuration, config);
            var scaleConfig = new GoTweenConfig().scale(Vector3.zero, false);
            // When the shrink ends, any remaining tween on the clone is killed, including the move
            // of equal length, before the clone is destroyed, so no tween touches a destroyed
            // transform.
            scaleConfig.onComplete((t) =>
            {
                Go.killAllTweensWithTarget(clonedGameObject.gameObject.transform);
                Destroy(clonedGameObject.gameObject);
            });
            Go.to(clonedGameObject.gameObject.transform, tweenDuration, scaleConfig);
        }
    }
}
