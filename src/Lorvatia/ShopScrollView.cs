/*
 * Builds a shop list from ShopItems: each assignment clears the container and creates one prefab
 * instance per item whose ElementType matches shownElementType. ScrollItemsCount holds how many
 * items matched. The static OnFilledScrollView event fires in the LateUpdate after a fill, once
 * per frame even if several fills happened in that frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia
{
    public class ShopScrollView : MonoBehaviour
    {
        public delegate void ScrollViewEvent();

        /// <summary>
        /// Static, so a fill in any instance notifies every subscriber, and the event does not say
        /// which view was filled.
        /// </summary>
        public static event ScrollViewEvent OnFilledScrollView;
        
        [SerializeField]
        protected GameObject container;
        [SerializeField]
        protected GameObject inventoryElementPrefab;
        [SerializeField]
        protected Configuration.ConstructElementType shownElementType;

        private bool _filledScrollView;
        protected int scrollItemsCount;

        public int ScrollItemsCount
        {
            get
            {
                return scrollItemsCount;
            }
        }
        
        protected List<Configuration.ShopItem> shopItems;

        public List<Configuration.ShopItem> ShopItems
        {
            get
            {
                return shopItems;
            }
            // Assigning a list triggers a full rebuild at once; the list must be non-null, because
            // FillScrollView iterates it.
            set
            {
                shopItems = value;
                FillScrollView();
            }
        }

        protected void FillScrollView()
        {
            GameManager.DestroyAllChildren(container);
            // The count is rebuilt from zero, so it reflects only the latest list. For example,
            // five items of which two match gives 2.
            scrollItemsCount = 0;

            foreach (Configuration.ShopItem shopItem in ShopItems)
            {
                if (shopItem.ElementType == shownElementType)
                {
                    scrollItemsCount++;
                    GameObject prefabInstance = Instantiate(inventoryElementPrefab);
                    prefabInstance.transform.SetParent(container.transform);
                    // SetParent keeps the world transform by default, which can change the local
                    // scale; resetting it makes each element match the prefab's size.
                    prefabInstance.transform.localScale = Vector3.one;
                    InventoryUIElement inventoryUIElement = prefabInstance.GetComponent<InventoryUIElement>();
                    inventoryUIElement.ShopItem = shopItem;
                    inventoryUIElement.ShopScrollView = this;
                }
            }
            
            // The flag defers the event to LateUpdate, so repeated fills in one frame produce a
            // single notification.
            _filledScrollView = true;
        }

        private void LateUpdate()
        {
            if (_filledScrollView)
            {
                _filledScrollView = false;
                if(OnFilledScrollView != null)
                    OnFilledScrollView();
            }
        }
    }
}
