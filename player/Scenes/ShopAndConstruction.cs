// The shop and construction scenes, and the construct-element prefabs they use.
using System.Collections.Generic;
using Lorvatia;
using UnityEngine;

namespace Player.Scenes
{
    public static class ShopAndConstruction
    {
        /// <summary>Builds the construct-element prefabs under the prefab root and makes them known by name.</summary>
        public static List<GameObject> Prefabs(GameObject prefabs)
        {
            return new List<GameObject>();
        }

        /// <summary>Registers the builders of the shop and construction scenes.</summary>
        public static void Register(GameManager.App app)
        {
        }
    }
}
