// The shop and construction scenes, and the construct-element prefabs they use.
using System.Collections.Generic;
using System.Linq;
using Lorvatia;
using Lorvatia.Module;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Player.Kit;

namespace Player.Scenes
{
    public static class ShopAndConstruction
    {
        /// <summary>The inventory strip's card, kept outside the scenes.</summary>
        static GameObject inventoryCard;

        /// <summary>Builds the construct-element prefabs under the prefab root and makes them known by name:
        /// buildings of their width and height in cells, decorations one unit in size.</summary>
        public static List<GameObject> Prefabs(GameObject prefabs)
        {
            var elements = new List<GameObject>
            {
                Building("Building01", 59, 1, 1, prefabs), Building("Tower02", 52, 1, 2, prefabs), Building("Wall01", 55, 2, 1, prefabs),
                Decoration("Tree", 77, prefabs), Decoration("Flower", 74, prefabs),
            };
            elements.ForEach(Resources.RegisterPrefab);
            inventoryCard = InventoryCard(prefabs);
            return elements;
        }

        /// <summary>A building whose pivot is its base cell's corner; its sprite and collider cover the cells it takes.</summary>
        static GameObject Building(string name, int id, int width, int height, GameObject prefabs)
        {
            GameObject piece = Piece(name, prefabs, new Vector2(width, height), new Vector2(width / 2f, height / 2f));
            var cells = Enumerable.Range(0, width * height).Select(i => new BuildingElementCellRequirement { x = i % width, y = i / width }).ToList();
            piece.Add<BuildingElement>("id", id, "spriteGameObject", piece.transform.GetChild(0).gameObject,
                "boxColliders", new List<BoxCollider2D> { piece.GetComponent<BoxCollider2D>() }, "cellRequirements", cells);
            piece.Add<BuildingElementDragAndDrop>();
            return piece;
        }

        static GameObject Decoration(string name, int id, GameObject prefabs)
        {
            GameObject piece = Piece(name, prefabs, Vector2.one, Vector2.zero);
            piece.Add<DecorationElement>("id", id, "spriteGameObject", piece.transform.GetChild(0).gameObject,
                "boxColliders", new List<BoxCollider2D> { piece.GetComponent<BoxCollider2D>() });
            piece.Add<DecorationElementDragAndDrop>();
            return piece;
        }

        static GameObject Piece(string name, GameObject prefabs, Vector2 size, Vector2 centre)
        {
            GameObject piece = Obj(name, prefabs);
            piece.Add<BoxCollider2D>("size", size, "offset", centre);
            GameObject sprite = Obj(name + "Sprite", piece).At(centre.x, centre.y);
            sprite.Add<SpriteRenderer>().sprite = new Sprite(name) { size = size };
            return piece;
        }

        /// <summary>A card of the strip: its background sets the card size, a container holds the
        /// piece's background copy, the type backgrounds and the amount.</summary>
        static GameObject InventoryCard(GameObject prefabs)
        {
            GameObject card = Obj("InventoryElement", prefabs);
            var background = Obj("CardBackground", card).Add<SpriteRenderer>();
            background.sprite = new Sprite("InventoryCard") { size = new Vector2(1.4f, 1.4f) };
            var amountBackground = Obj("AmountBackground", card).At(0.5f, -0.5f).Add<SpriteRenderer>();
            amountBackground.sprite = new Sprite("AmountBackground") { size = new Vector2(0.4f, 0.4f) };
            var element = card.Add<InventoryElement>("backgroundContainer", Obj("BackgroundContainer", card),
                "cardBackgroundBulding", Obj("CardBackgroundBuilding", card), "cardBackgroundDeco", Obj("CardBackgroundDeco", card),
                "inventoryElementBackgrounds", new List<SpriteRenderer> { background }, "textBackgrounds", new List<SpriteRenderer> { amountBackground },
                "amountTexts", new List<UnityEngine.UI.Text> { Label<UnityEngine.UI.Text>("Amount", amountBackground.gameObject) });
            card.Add<InventoryElementDragAndDrop>("inventoryElement", element, "defaultMaterial", new Material { name = "Sprites-Default" });
            return card;
        }

        /// <summary>Registers the builders of the shop and construction scenes.</summary>
        public static void Register(GameManager.App app)
        {
            SceneManager.Register("ShopScene", () => Obj("ShopSceneController").Add<ShopSceneController>());
            SceneManager.Register("ConstructionModule", Construction);
        }

        /// <summary>The 12 x 7 grid from (-6, -3), one unit a cell, the tagged container of placed
        /// pieces, and the inventory strip below the grid with its arrows at both ends.</summary>
        static void Construction()
        {
            Obj("ModuleConstruction").Add<ModuleConstruction>();
            Obj("BuildingElementsContainer").tag = "BuildingElementsContainer";
            GameObject inventory = Obj("Inventory");
            GameObject mask = Obj("InventoryMask", inventory).At(0, -4.2f);
            mask.transform.localScale = new Vector3(6, 1.6f, 1);
            mask.Add<MeshRenderer>();
            GameObject minus = Obj("InventoryMinusButton", inventory).At(-3.5f, -4.2f);
            minus.Add<InventoryMinusButton>();
            GameObject plus = Obj("InventoryPlusButton", inventory).At(3.5f, -4.2f);
            plus.Add<InventoryPlusButton>();
            inventory.Add<InventoryUIManager>("inventoryElementPrefab", inventoryCard, "container", Obj("InventoryCards", inventory),
                "inventoryElementsContainer", Obj("InventoryPieces", inventory), "maskGameObject", mask, "minusButton", minus, "plusButton", plus,
                "material", new Material { name = "InventoryCard" }, "xSpacing", 0.8f, "yOffset", -4.2f);
        }
    }
}
