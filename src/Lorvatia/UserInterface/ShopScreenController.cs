/*
 * Runs the shop screen: it fills each shop item's id, type and sprite from the item's prefab,
 * gives the list to every scroll view, and reacts to clicked inventory elements. A click checks
 * the player's thaler balance, then either opens the confirm-payment overlay with the cost and the
 * matching thaler icon, or plays a not-enough-thalers voice line. AcceptPayment charges the save
 * game, adds one element to the inventory, plays purchase audio and tweens the item to the header
 * bar's construct button, while DeclinePayment just closes the overlay. The save game and shop
 * configuration services are resolved from the ServiceLocator in Awake, so they must be registered
 * before this object awakes.
 */
using Assets.Scripts.Services;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using Lorvatia.Module;
using Lorvatia.Tracking;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
    public class ShopScreenController : UnityGameBase.GameComponent<SoltadorLearningApps>
    {
        /// <summary>
        /// Parent passed to TweenItemTo when a bought item flies to the construct button.
        /// </summary>
        [SerializeField]
        protected GameObject tweenContainer;
        /// <summary>
        /// Shown between an affordable click and AcceptPayment or DeclinePayment, both of which
        /// hide it again.
        /// </summary>
        [SerializeField]
        protected GameObject confirmPaymentOverlay;
        [SerializeField]
        protected Text confirmPaymentOverlayCostText;
        /// <summary>
        /// The four thaler icons in the overlay; OnClickedElement leaves only the one for the
        /// item's cost type active.
        /// </summary>
        [SerializeField]
        protected GameObject beeThaler;
        [SerializeField]
        protected GameObject mouseThaler;
        [SerializeField]
        protected GameObject rabbitThaler;
        [SerializeField]
        protected GameObject owlThaler;
        /// <summary>
        /// Each view receives the same ShopItems list in FillScrollViews.
        /// </summary>
        [SerializeField]
        protected List<ShopScrollView> shopScrollViews = new List<ShopScrollView>();
        /// <summary>
        /// Element awaiting confirmation; set by an affordable click and cleared by accept or
        /// decline.
        /// </summary>
        protected InventoryUIElement elementForPayment;
        /// <summary>
        /// Counts purchases in this controller's lifetime to pick special voice lines;
        /// AcceptPayment traces its cycle.
        /// </summary>
        private int piecesPurchased;

        /// <summary>
        /// The confirm voice prompt plays only on the first affordable click per controller
        /// instance.
        /// </summary>
        private bool showConfirmationFirstTime = true;
        private ISaveGameService _saveGameService;
        private IShopConfigurationService _shopConfigurationService;

        /// <summary>
        /// The static click event is subscribed here and removed in OnDestroy, so clicks are
        /// handled even while this component is disabled; the tutorial event instead follows
        /// OnEnable and OnDisable.
        /// </summary>
        private void Awake()
        {
            InventoryUIElement.OnClickedElement += OnClickedElement;

            _saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
            _shopConfigurationService = ServiceLocator.Instance.Resolve<IShopConfigurationService>();
        }

        private void OnEnable()
        {
            HeaderBarScreenController.OnShowTutorial += PlayTutorial;
        }

        private void OnDisable()
        {
            HeaderBarScreenController.OnShowTutorial -= PlayTutorial;
        }

        /// <summary>
        /// Tracks the tutorial press in the shop, then plays the shop intro voice line.
        /// </summary>
        private void PlayTutorial()
        {
            GameManager.TrackingController.TrackPressed(TrackingEventPart.Shop, TrackingEventPart.TutorialButton,
                TrackingEventPart.INVALID);
            GameManager.audioController.Play(AudioFile.Shop_Into, AudioCategory.Voice);
        }

        /// <summary>
        /// Clears any pending element and hides the overlay, then fills item data before handing
        /// the items to the scroll views, so the views get items that already carry id, type and
        /// sprite.
        /// </summary>
        void Start()
        {
            elementForPayment = null;
            confirmPaymentOverlay.SetActive(false);
            InitializeShopItems();
            FillScrollViews();
        }

        void OnDestroy()
        {
            InventoryUIElement.OnClickedElement -= OnClickedElement;
        }

        #region XUI Screen

        protected void HideScreen()
        {
            GetMyScreen().Hide();
        }

        protected ShopScreen GetMyScreen()
        {
            return ScreenManager.Instance.GetScreen<ShopScreen>("ShopScreen");
        }

        #endregion

        #region User Interaction

        /// <summary>
        /// Back leads to the construction module.
        /// </summary>
        public void GoToBack()
        {
            GoToConstructionModule();
        }

        public void GoToConstructionModule()
        {
            // Ignores the request while a scene transition is already running, so repeated taps
            // don't start a second load.
            if (Game.Instance.sceneTransition.IsInTransition)
            {
                return;
            }

            // Stops voice playback so shop lines don't carry on into the construction module.
            GameManager.audioController.StopPlayback(AudioCategory.Voice);

            Game.Instance.sceneTransition.LoadScene("ConstructionModule");

            // The shop screen is hidden only in the completion callback, after the construction
            // screen has finished showing.
            var screen = ScreenManager.Instance.GetScreen<ConstructionModuleScreen>("ScreenConstructionModule");
            screen.Show(() =>
            {
                Debug.Log("Go to construction module.");

                HideScreen();
            });
        }

        /// <summary>
        /// Instantiates each item's prefab briefly to read id, type and sprite from its
        /// ConstructElement and SpriteRenderer; an item missing either component logs an error and
        /// keeps whatever values it already had.
        /// </summary>
        protected void InitializeShopItems()
        {
            foreach (var shopItem in _shopConfigurationService.ShopItems)
            {
                var instance = Instantiate(shopItem.ElementPrefab);

                var constructElement = instance.GetComponent<ConstructElement>();
                if (constructElement)
                {
                    var spriteRenderer = constructElement.GetSpriteRenderer();
                    if (spriteRenderer)
                    {
                        shopItem.ElementId = constructElement.GetId();
                        shopItem.ElementType = constructElement.GetElementType();
                        shopItem.ElementSprite = spriteRenderer.sprite;
                    }
                    else
                    {
                        Debug.LogError("Shop items: Did not found sprite renderer!");
                    }
                }
                else
                {
                    Debug.LogError("Shop items: Did not found construct element!");
                }

                // The temporary instance is destroyed on every path, including the error ones.
                Destroy(instance);
            }
        }

        protected void FillScrollViews()
        {
            foreach (var scrollView in shopScrollViews)
            {
                scrollView.ShopItems = _shopConfigurationService.ShopItems;
            }
        }

        /// <summary>
        /// Only checks affordability and prepares the overlay; nothing is paid until AcceptPayment.
        /// Example: an item costing 5 owl thalers shows "5" and only the owl icon.
        /// </summary>
        protected void OnClickedElement(InventoryUIElement element)
        {
            var saveGame = _saveGameService.Get<SaveGameBase>();

            var hasEnoughThaler = saveGame.HasEnoughThaler(element.ShopItem.ItemCost.ThalerType, element.ShopItem.ItemCost.Amount);
            if (hasEnoughThaler)
            {
                elementForPayment = element;
                confirmPaymentOverlayCostText.text = elementForPayment.ShopItem.ItemCost.Amount.ToString();

                // All icons are hidden first so a previous click's icon doesn't linger; a thaler
                // type outside the four cases leaves none shown.
                beeThaler.SetActive(false);
                mouseThaler.SetActive(false);
                rabbitThaler.SetActive(false);
                owlThaler.SetActive(false);

                switch (elementForPayment.ShopItem.ItemCost.ThalerType)
                {
                    case AchievementThaler.Bee:
                        beeThaler.SetActive(true);
                        break;
                    case AchievementThaler.Mouse:
                        mouseThaler.SetActive(true);
                        break;
                    case AchievementThaler.Hare:
                        rabbitThaler.SetActive(true);
                        break;
                    case AchievementThaler.Owl:
                        owlThaler.SetActive(true);
                        break;
                    default:
                        break;
                }

                confirmPaymentOverlay.SetActive(true);

                if (showConfirmationFirstTime)
                {
                    showConfirmationFirstTime = false;
                    GameManager.audioController.Play(AudioFile.Shop_Purchase_Confirm, AudioCategory.Voice);
                }
            }
            else
            {
                // An unaffordable click leaves elementForPayment and the overlay as they were.
                GameManager.audioController.Play(AudioFile.Shop_Not_Enough_Thalers, AudioCategory.Voice);
            }
        }

        /// <summary>
        /// Relies on elementForPayment set by an affordable click, and pays again through
        /// PayWithThaler; if that payment fails, nothing is added or counted but the overlay still
        /// closes.
        /// </summary>
        public void AcceptPayment()
        {
            var saveGame = _saveGameService.Get<SaveGameBase>();
            var payedWitheThaler = saveGame.PayWithThaler(elementForPayment.ShopItem.ItemCost.ThalerType, elementForPayment.ShopItem.ItemCost.Amount);
            if (payedWitheThaler)
            {
                GameManager.TrackingController.TrackElementBuy(TrackingEventPart.Shop, elementForPayment.ShopItem.ElementType, elementForPayment.ShopItem.ElementId);
                saveGame.AddConstructElementToInventory(elementForPayment.ShopItem.ElementId, 1);
                piecesPurchased++;

                // Stops any running effect so the cash register sound starts fresh.
                GameManager.audioController.StopPlayback(AudioCategory.Effect);

                // Cycle from a fresh count: purchases 1 and 2 play only the register, 3 adds
                // Shop_Purchase_3, 4 adds Shop_Purchase_4 and resets the count to 1; from then on
                // it repeats register only, Purchase_3, Purchase_4, since the count never gets
                // past 4.
                if (piecesPurchased % 3 == 0)
                {
                    GameManager.audioController.StopPlayback(AudioCategory.Voice);
                    // The voice line starts only after the cash register effect finishes, through
                    // the completion callback.
                    GameManager.audioController.Play(AudioFile.Effect_Cash_Register, AudioCategory.Effect, () =>
                    {
                        GameManager.audioController.Play(AudioFile.Shop_Purchase_3, AudioCategory.Voice);
                    });
                }
                else if (piecesPurchased % 4 == 0)
                {
                    piecesPurchased = 1;
                    GameManager.audioController.StopPlayback(AudioCategory.Voice);

                    GameManager.audioController.Play(AudioFile.Effect_Cash_Register, AudioCategory.Effect, () =>
                    {
                        GameManager.audioController.Play(AudioFile.Shop_Purchase_4, AudioCategory.Voice);
                    });
                }
                else
                {
                    GameManager.audioController.Play(AudioFile.Effect_Cash_Register, AudioCategory.Effect);
                }

                // The bought item flies toward the world position of the header bar's construct
                // button.
                var headerBarScreen = ScreenManager.Instance.GetScreen<HeaderBarScreen>("HeaderBarScreen");
                var button = headerBarScreen.GetController().ConstructButton;
                elementForPayment.TweenItemTo(tweenContainer, button.gameObject.transform.position);
            }

            // Cleared whether or not payment succeeded, so each confirmation covers one purchase.
            elementForPayment = null;
            confirmPaymentOverlay.SetActive(false);
        }

        /// <summary>
        /// Cancels without charging or changing piecesPurchased.
        /// </summary>
        public void DeclinePayment()
        {
            elementForPayment = null;
            confirmPaymentOverlay.SetActive(false);
        }

        #endregion
    }
}
