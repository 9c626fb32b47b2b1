/*
 * Holds the shop's item list as a Unity asset that is created from the editor menu. Each item
 * pairs a prefab with a cost, which is one thaler type and an amount, and these are set in the
 * inspector. The element id, type and sprite are plain runtime properties that Unity does not
 * serialize, so code must assign them before an item is displayed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Configuration
{
    [CreateAssetMenu(menuName = "General/ShopConfiguration")]
    public class ShopConfiguration : ScriptableObject
    {
        [SerializeField]
        protected List<ShopItem> shopItems;

        /// <summary>
        /// Returns the serialized list object itself, so a caller that adds or removes items
        /// changes the asset's list in memory.
        /// </summary>
        public List<ShopItem> ShopItems
        {
            get { return shopItems; }
        }
    }

    [System.Serializable]
    public class ShopItem
    {
        [SerializeField]
        protected GameObject elementPrefab;
        [SerializeField]
        protected ShopItemCost itemCost;
        public GameObject ElementPrefab { get { return elementPrefab; } }
        public ShopItemCost ItemCost { get { return itemCost; } }
        public int ElementId { get; set; }
        public ConstructElementType ElementType { get; set; }
        public Sprite ElementSprite { get; set; }
    }

    [System.Serializable]
    public class ShopItemCost
    {
        [SerializeField]
        protected AchievementThaler thalerType;
        [SerializeField]
        protected int amount;

        public AchievementThaler ThalerType { get { return thalerType; } }
        public int Amount { get { return amount; } }
    }
}
