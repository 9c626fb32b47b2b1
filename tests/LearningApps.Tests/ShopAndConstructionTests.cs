/*
 * Drives the English and clock apps through their shop and construction screens with PlayerRun,
 * one fresh load context and data folder per run, and checks the printed looks, voice and
 * analytics lines and the save file written at the end. The helpers either prefix the menu steps
 * that reach a screen, write or read the save the next start loads, or cut a look's lines down to
 * the ones a test compares. Steps are strings for the player or Action<PlayerRun.Game> calls that
 * go past the tap code through reflection, mixed in one object array and carried out in order. A
 * second Run on the same PlayerRun loads the save the first one left.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LearningApps.Tests
{
    public class ShopAndConstructionTests
    {
        /// <summary>
        /// The three-second wait lets the two-second splash end before the menu is tapped; steps
        /// given here are appended after the shop has had two seconds to open.
        /// </summary>
        static object[] Shop(params object[] then) { return new object[] { "wait 3", "click StartButton", "wait 2", "click ShopButton", "wait 2" }.Concat(then).ToArray(); }

        static object[] Construct(params object[] then) { return new object[] { "wait 3", "click StartButton", "wait 2", "click ConstructButton", "wait 2" }.Concat(then).ToArray(); }

        /// <summary>A save file of the English app holding these pieces (id, amount) and thalers (type, amount).</summary>
        static void Save(PlayerRun run, (int id, int amount)[] pieces, params (string thaler, int amount)[] thalers)
        {
            // The thalers go in by name, and the purchase test later finds them saved back as a
            // number, so the loader has to accept the enum name.
            var save = new JObject
            {
                ["inventory"] = new JArray(pieces.Select(p => new JObject { ["constructElementId"] = p.id, ["amount"] = p.amount })),
                ["thalerStorage"] = new JArray(thalers.Select(t => new JObject { ["thaler"] = t.thaler, ["amount"] = t.amount })),
            };
            // Must be written before Run, because Boot reads it; the name is the English app's
            // save, so the clock app would not find it.
            File.WriteAllText(run.SaveFile("App2SaveGame.json"), save.ToString());
        }

        static JObject Saved(PlayerRun run) { return JObject.Parse(File.ReadAllText(run.SaveFile("App2SaveGame.json"))); }

        /// <summary>The saved grid's buildings, "x,y id" for each base cell, and "x,y" for each cell a building takes.</summary>
        static string[] Grid(JObject save)
        {
            // Only cells whose cellContent is 3 count; a cell with a negative buildingElementId
            // prints without an id, so a building over two cells gives "2,1 55" and "3,1".
            return save["grid"]["cells"].Where(c => (int)c["cellContent"] == 3)
                .Select(c => c["x"] + "," + c["y"] + ((int)c["buildingElementId"] >= 0 ? " " + c["buildingElementId"] : "")).ToArray();
        }

        /// <summary>The look's lines that start with one of the names, trimmed.</summary>
        static string[] Lines(string[] look, params string[] names)
        {
            // Matching is by prefix on the trimmed line and keeps the look's order, so the short
            // name "Price" also picks up lines such as "PriceMouseThaler".
            return look.Select(l => l.Trim()).Where(l => names.Any(l.StartsWith)).ToArray();
        }

        /// <summary>The pieces on the grid, in the look.</summary>
        static string[] Placed(string[] look)
        {
            // The container line must match with no indentation; its direct children are the lines
            // indented two spaces, and deeper lines of four or more spaces are dropped. No
            // container gives an empty array.
            return look.SkipWhile(l => l != "BuildingElementsContainer").Skip(1).TakeWhile(l => l.StartsWith("  ")).Where(l => !l.StartsWith("    ")).Select(l => l.Trim()).ToArray();
        }

        /// <summary>A test's own tap on a shop item through the purchase code the lite build never reaches.</summary>
        static Action<PlayerRun.Game> Choose(string list, int index)
        {
            return game =>
            {
                // Takes the list's child at that index and its InventoryUIElement, as a tap on
                // that shop item would hand it over.
                object item = game.Call(game.Call(game.Component(list, "UnityEngine.Transform"), "GetChild", index), "GetComponent", game.Type("Lorvatia.InventoryUIElement"));
                // Calling OnClickedElement directly is what lets the clock app buy at all, as its
                // own tap only opens the full-version overlay.
                game.Call(game.Component("ShopScreen", "Lorvatia.UserInterface.ShopScreenController"), "OnClickedElement", item);
            };
        }

        /// <summary>
        /// Stands for the confirm button of the payment overlay, so it only has an effect after a
        /// Choose has opened one.
        /// </summary>
        static readonly Action<PlayerRun.Game> Accept = game => game.Call(game.Component("ShopScreen", "Lorvatia.UserInterface.ShopScreenController"), "AcceptPayment");

        [Fact]
        public void Shop_ListsEachKindWithCoinAndPrice_ScrollsAndATapOnlyOpensTheFullVersionOverlay_HeaderLeadsOn()
        {
            // The clock app starts with no save, so its shop shows prices but owns nothing to
            // build with.
            using var run = new PlayerRun("App1Clock");
            // The second visit reaches the shop again from construction and leaves it by
            // BackButton, so two Enter/Exit pairs appear.
            string[] lines = run.Run(Shop("look", "click BuildingsScrollRight", "click BuildingsScrollRight", "look", "click ShopItem(Clone)", "look",
                "click CloseButton", "click TutorialButton", "wait 3", "click ConstructButton", "wait 2", "click ShopButton", "wait 2", "click BackButton", "wait 2", "look"));
            // looks[0] is the shop as opened, looks[1] after two right scrolls, looks[2] after the
            // item tap, looks[3] the menu after Back.
            string[][] looks = PlayerRun.Looks(lines);
            Assert.Contains("screens HeaderBarScreen ShopScreen", looks[0]);
            // Each item gives three lines in turn: its image, its price line of the building or
            // decoration list, and the coin it costs.
            Assert.Equal(new[]
            {
                "ElementImage [Building01]", "BuildingPrice \"2\"", "PriceMouseThaler", "ElementImage [Tower02]", "BuildingPrice \"3\"", "PriceOwlThaler",
                "ElementImage [Wall01]", "BuildingPrice \"2\"", "PriceRabbitThaler", "ElementImage [Tree]", "DecorationPrice \"1\"", "PriceMouseThaler",
                "ElementImage [Flower]", "DecorationPrice \"1\"", "PriceBeeThaler",
            }, Lines(looks[0], "ElementImage", "BuildingPrice ", "DecorationPrice ", "Price"));
            Assert.Equal(new[] { "BuildingsScrollRight", "DecorationsScrollRight" }, Lines(looks[0], "BuildingsScrollL", "BuildingsScrollR", "DecorationsScrollL", "DecorationsScrollR"));
            // After two right scrolls the building list shows a left button and no right one,
            // while the decoration list still shows only its right button.
            Assert.Equal(new[] { "BuildingsScrollLeft", "DecorationsScrollRight" }, Lines(looks[1], "BuildingsScrollL", "BuildingsScrollR", "DecorationsScrollL", "DecorationsScrollR"));
            Assert.Contains("screens HeaderBarScreen FullVersionOverlay ShopScreen", looks[2]);
            Assert.DoesNotContain(looks[2], l => l.Contains("ConfirmPaymentOverlay"));
            Assert.DoesNotContain(lines, l => l.StartsWith("audio Voice Shop_Purchase") || l.StartsWith("audio Voice Shop_Not"));
            // Exit lines end with the time spent, so they are cut to their name before the
            // sequence is compared; the tutorial tap replays the Shop_Into voice.
            Assert.Equal(new[] { "analytics Shop:Enter", "analytics Shop:Start", "audio Voice Shop_Into", "analytics Shop:TutorialButton:Pressed", "audio Voice Shop_Into",
                "analytics Shop:Exit", "analytics Shop:Enter", "analytics Shop:Start", "audio Voice Shop_Return", "analytics Shop:Exit" },
                lines.Where(l => l.StartsWith("audio Voice Shop") || l.StartsWith("analytics Shop:")).Select(l => l.StartsWith("analytics Shop:Exit") ? "analytics Shop:Exit" : l).ToArray());
            // The first visit spans the "wait 2" after opening and the "wait 3" after the
            // tutorial, five seconds, so one Exit begins "5.".
            Assert.Contains(lines, l => l.StartsWith("analytics Shop:Exit 5."));
            // Only the one trip through construction, between the two shop visits, leaves an Exit
            // line.
            Assert.Single(lines, l => l.StartsWith("analytics ConstructionModule:Exit"));
            Assert.Contains("scene MainMenu", looks[3]);
            Assert.Contains("audio Voice Build_Intro_No_Pieces", lines);
        }

        [Fact]
        public void Construction_ListsTheSavedInventory_PlacesMovesAndPutsBackPieces_AndTheNextStartRebuildsTheGrid()
        {
            using var run = new PlayerRun("App2English");
            // Five entries, the first with two pieces; the list order of the save is the order of
            // the Amount lines below.
            Save(run, new[] { (59, 2), (52, 1), (55, 1), (77, 1), (74, 1) });
            string[] lines = run.Run(Construct("look", "click InventoryMinusButton", "look",
                "drag CardBackgroundBuilding -3.5 -1.5", "drag CardBackgroundDeco 1.5 0.5", "wait 1", "look",
                "drag BuildingElementsContainer/Building01(Clone) -0.5 -1.5", "drag BuildingElementsContainer/Tree(Clone) 0 -4.2", "wait 1", "look", "pause on"));
            string[][] looks = PlayerRun.Looks(lines);
            Assert.Contains("audio Voice Build_Intro_Return", lines);
            Assert.Contains("audio Voice Build_Tutorial", lines);
            // Before the minus tap only the minus button is shown; after it both are.
            Assert.Equal(new[] { "Amount \"2\"", "Amount \"1\"", "Amount \"1\"", "Amount \"1\"", "Amount \"1\"" }, Lines(looks[0], "Amount "));
            Assert.Equal(new[] { "InventoryMinusButton" }, Lines(looks[0], "InventoryMinusB", "InventoryPlusB"));
            Assert.Equal(new[] { "InventoryMinusButton", "InventoryPlusButton" }, Lines(looks[1], "InventoryMinusB", "InventoryPlusB"));
            // The building drop takes the first entry (2 to 1) and the decoration drop the fourth
            // (1 to 0).
            Assert.Equal(new[] { "Building01(Clone)", "Tree(Clone)" }, Placed(looks[2]));
            Assert.Equal(new[] { "Amount \"1\"", "Amount \"1\"", "Amount \"1\"", "Amount \"0\"", "Amount \"1\"" }, Lines(looks[2], "Amount "));
            // Dragging the tree to y -4.2 puts it back and its entry returns to 1, while the moved
            // building stays placed.
            Assert.Equal(new[] { "Building01(Clone)" }, Placed(looks[3]));
            Assert.Equal(new[] { "Amount \"1\"", "Amount \"1\"", "Amount \"1\"", "Amount \"1\"", "Amount \"1\"" }, Lines(looks[3], "Amount "));
            JObject save = Saved(run);
            // Only the moved building's base cell remains, at 5,1, and no decoration is saved.
            Assert.Equal(new[] { "5,1 59" }, Grid(save));
            Assert.Empty(save["grid"]["decorations"]);

            // A fresh run on the same data folder rebuilds the saved building and keeps the first
            // entry at 1.
            string[] next = PlayerRun.Looks(run.Run(Construct("look")))[0];
            Assert.Equal(new[] { "Building01(Clone)" }, Placed(next));
            Assert.Equal("Amount \"1\"", Lines(next, "Amount ")[0]);
        }

        [Fact]
        public void Construction_ClearPutsEverythingBack_HeaderTutorialShopAndBackLeadOn()
        {
            using var run = new PlayerRun("App2English");
            Save(run, new[] { (59, 1), (77, 1) });
            string[] lines = run.Run(Construct("drag CardBackgroundBuilding -3.5 -1.5", "drag CardBackgroundDeco 1.5 0.5", "wait 1", "click ClearButton", "wait 1", "look",
                "pause on", "click TutorialButton", "click ShopButton", "wait 2", "look", "click ConstructButton", "wait 2", "click BackButton", "wait 2", "look"));
            string[][] looks = PlayerRun.Looks(lines);
            // Clear removes both pieces and each amount returns to 1, so the grid and the
            // decoration list are saved empty.
            Assert.Empty(Placed(looks[0]));
            Assert.Equal(new[] { "Amount \"1\"", "Amount \"1\"" }, Lines(looks[0], "Amount "));
            JObject save = Saved(run);
            Assert.Empty(Grid(save));
            Assert.Empty(save["grid"]["decorations"]);
            Assert.Contains("analytics ConstructionModule:TutorialButton:Pressed", lines);
            // The tutorial voice plays once on entering construction and again on the tutorial
            // tap.
            Assert.Equal(2, lines.Count(l => l == "audio Voice Build_Tutorial"));
            Assert.Contains("scene ShopScene", looks[1]);
            Assert.Contains("scene MainMenu", looks[2]);
        }

        [Fact]
        public void Purchase_BehindTheGate_WithEnoughThalersLowersTheStorageAndAddsThePiece_WithTooFewOnlyTellsSo()
        {
            using var run = new PlayerRun("App2English");
            // No pieces and five mouse thalers: Building01 costs 2, the second building costs 3
            // owl thalers, which the save does not hold.
            Save(run, new (int, int)[0], ("Mouse", 5));
            string[] lines = run.Run(Shop(Choose("BuildingsList", 0), "look", Accept, "wait 1", "look", Choose("BuildingsList", 1), "look", "pause on"));
            string[][] looks = PlayerRun.Looks(lines);
            // The overlay shows the cost 2 and the mouse coin to pay with before Accept.
            Assert.Equal(new[] { "ConfirmPaymentOverlay", "CostText \"2\"", "PayMouseThaler" }, Lines(looks[0], "ConfirmPayment", "CostText", "Pay"));
            Assert.Contains("audio Voice Shop_Purchase_Confirm", lines);
            Assert.Contains("analytics Shop:BuildingElement:Buy:Building01(59)", lines);
            Assert.Contains("audio Effect Effect_Cash_Register", lines);
            // In the header the amount sits two lines after the MouseThaler counter name: 5 - 2 =
            // 3.
            Assert.Equal("Amount \"3\"", looks[1][Array.FindIndex(looks[1], l => l.Trim() == "MouseThaler") + 2].Trim());
            Assert.Empty(Lines(looks[1], "ConfirmPayment"));
            // The second choice is refused with only the voice; the last audio line is that
            // refusal, and no overlay opens.
            Assert.Equal("audio Voice Shop_Not_Enough_Thalers", lines.Last(l => l.StartsWith("audio ")));
            Assert.Empty(Lines(looks[2], "ConfirmPayment"));
            JObject save = Saved(run);
            // Formatting.None gives compact JSON, so the whole array compares as one string.
            Assert.Equal("[{\"constructElementId\":59,\"amount\":1}]", save["inventory"].ToString(Newtonsoft.Json.Formatting.None));
            Assert.Equal("[{\"thaler\":1,\"amount\":3}]", save["thalerStorage"].ToString(Newtonsoft.Json.Formatting.None));
        }

        [Fact]
        public void Grid_ABuildingNeedsFreeCellsWithSupport_ADropFallsDownItsColumn_TakenCellsAndTheStripRefuse_PuttingBackFreesCells()
        {
            using var run = new PlayerRun("App2English");
            // Three pieces of 59, one of 55 and one of 77.
            Save(run, new[] { (59, 3), (55, 1), (77, 1) });
            // Four building drops and one decoration drop; only two buildings land, one on top of
            // the other in column 3, so 59 goes from 3 to 1 and 55 and 77 stay at 1.
            string[] lines = run.Run(Construct("drag CardBackgroundBuilding -2.5 2.5", "drag CardBackgroundBuilding -2.5 -1.5", "drag CardBackgroundBuilding -2.5 -0.5",
                "drag CardBackgroundBuilding 6.5 -1.5", "drag CardBackgroundDeco 0.5 -2.95", "wait 1", "look", "pause on"));
            JObject save = Saved(run);
            Assert.Equal(new[] { "3,1 59", "3,2 59" }, Grid(save));
            Assert.Empty(save["grid"]["decorations"]);
            Assert.Equal(new[] { "Amount \"1\"", "Amount \"1\"", "Amount \"1\"" }, Lines(PlayerRun.Looks(lines)[0], "Amount "));

            // false sorts before true, so 55 moves to the front and becomes the piece the building
            // card offers.
            save["inventory"] = new JArray(save["inventory"].OrderBy(e => (int)e["constructElementId"] != 55));
            File.WriteAllText(run.SaveFile("App2SaveGame.json"), save.ToString());
            // Dropping 55 at the same spot leaves the grid as it was.
            run.Run(Construct("drag CardBackgroundBuilding -3 -1.5", "pause on"));
            Assert.Equal(new[] { "3,1 59", "3,2 59" }, Grid(Saved(run)));
            // Putting back the Building01 at 3,1 frees that cell, and the same drop of 55 then
            // takes 2,1 and 3,1, while the building at 3,2 stays.
            run.Run(Construct("drag BuildingElementsContainer/Building01(Clone) 0 -4.2", "drag CardBackgroundBuilding -3 -1.5", "wait 1", "pause on"));
            Assert.Equal(new[] { "2,1 55", "3,1", "3,2 59" }, Grid(Saved(run)));
        }

        [Fact]
        public void Purchase_MergesIntoTheSavedEntry_TheExactPriceIsEnough_LessIsRefused()
        {
            using var run = new PlayerRun("App1Clock");
            // One Building01 owned and six mouse thalers, in the clock app's XML save.
            File.WriteAllText(run.SaveFile("App1SaveGame.xml"), "<App1SaveGame><inventory><ConstructElementAmount><constructElementId>59</constructElementId><amount>1</amount>"
                + "</ConstructElementAmount></inventory><thalerStorage><ThalerMapping><thaler>Mouse</thaler><amount>6</amount></ThalerMapping></thalerStorage></App1SaveGame>");
            // Three purchases at 2 each spend 6 - 2 - 2 - 2 = 0; the fourth choice is refused.
            string[] lines = run.Run(Shop(Choose("BuildingsList", 0), Accept, Choose("BuildingsList", 0), Accept, Choose("BuildingsList", 0), Accept, "wait 2",
                Choose("BuildingsList", 0), "pause on"));
            // The confirm voice comes only at the first purchase, and Shop_Purchase_3 only once.
            Assert.Single(lines, "audio Voice Shop_Purchase_Confirm");
            Assert.Equal(3, lines.Count(l => l == "audio Effect Effect_Cash_Register"));
            Assert.Single(lines, "audio Voice Shop_Purchase_3");
            Assert.Single(lines, "audio Voice Shop_Not_Enough_Thalers");
            XElement save = XElement.Load(run.SaveFile("App1SaveGame.xml"));
            // The three bought pieces merge into the saved entry: 1 + 3 = 4, still one entry.
            Assert.Equal(new[] { "59 4" }, save.Element("inventory").Elements().Select(e => e.Element("constructElementId").Value + " " + e.Element("amount").Value));
            Assert.Equal("0", save.Element("thalerStorage").Element("ThalerMapping").Element("amount").Value);
        }
    }
}
