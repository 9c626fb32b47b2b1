/*
 * Drives the English learning app through scripted runs and checks its four parts: finding hidden
 * items, choosing a picture, placing letters, and the saved progress. Each test hands
 * PlayerRun.Run a list of text commands and Action<PlayerRun.Game> steps, then checks the output
 * lines and the "look" snapshots that PlayerRun.Looks splits out of them. Helpers such as FindAll,
 * Choose and Spell read live module state through PlayerRun.Member and game.Call, then turn it
 * into click or drag commands via PlayerRun.Then. Expected words, groups and clozes come from the
 * bundled vocabulary JSON, and saved state is read back from App2SaveGame.json after a run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LearningApps.Tests
{
    public class EnglishModuleTests
    {
        /// <summary>
        /// Startup script that taps the start button and the second module entry, with waits so
        /// each scene can load before the next tap.
        /// </summary>
        internal static readonly string[] ToKitchen = { "wait 3", "click StartButton", "wait 2", "click ModuleEntry2", "wait 3" };

        /// <summary>The vocabulary database, in the order of the identifiers.</summary>
        static readonly JToken[] Words = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "App2", "VocabularyDatabase.json")))["vocabularies"].ToArray();

        /// <summary>The hidden items a look shows.</summary>
        static string[] Shown(string[] look)
        {
            // Skips to the "  Items" header, then takes the lines under it that are indented by
            // four spaces and keeps the first word of each. For example, "    Spoon [x]" gives
            // "Spoon". The first line with less indentation ends the list, and a look with no
            // Items header gives an empty array.
            return look.SkipWhile(l => l != "  Items").Skip(1).TakeWhile(l => l.StartsWith("    ")).Select(l => l.Trim().Split(' ')[0]).ToArray();
        }

        /// <summary>
        /// First throws if no database entry has this id, so a word missing from the JSON fails the
        /// test at this point.
        /// </summary>
        static string GroupOf(string id) { return (string)Words.First(w => (string)w["id"] == id)["group"]; }

        /// <summary>
        /// Reads the component's gameObject and then that object's name, which is the name that
        /// click and drag commands use.
        /// </summary>
        static string Name(object component) { return (string)PlayerRun.Member(PlayerRun.Member(component, "gameObject"), "name"); }

        /// <summary>Taps each shown hidden item and closes its zoom; looks at the first zoom.</summary>
        static readonly Action<PlayerRun.Game> FindAll = PlayerRun.Then(game => ((IEnumerable)PlayerRun.Member(game.Component("Module", "Lorvatia.Module.ModuleFindItems"), "ItemsNotFound"))
            .Cast<object>().SelectMany((item, i) => new[] { "click " + Name(item), "wait 0.3", i == 0 ? "look" : "wait 0", "click CloseZoom" }));

        /// <summary>Taps the card of the requested word, or with right false another card.</summary>
        static Action<PlayerRun.Game> Choose(bool right)
        {
            // The card is the first one whose Id equals the requested vocabulary exactly when
            // right is true. With right false, it is the first card for any other word.
            return PlayerRun.Then(game =>
            {
                object module = game.Component("Module", "Lorvatia.Module.ModuleChoseImage");
                object requested = PlayerRun.Member(module, "_currentlyRequestedVocabulary");
                // Equals on the two reflected values compares the boxed identifiers by value, not
                // by reference.
                return new[] { "click " + Name(((IEnumerable)PlayerRun.Member(module, "_cards")).Cast<object>().First(c => PlayerRun.Member(c, "Id").Equals(requested) == right)) };
            });
        }

        /// <summary>Drags the letter cards onto the empty visible slots in the word's order; with swap the first
        /// two letters change places.</summary>
        internal static Action<PlayerRun.Game> Spell(bool swap = false)
        {
            // Emits one drag per empty slot, in word order, using the module's state at the moment
            // the step runs.
            return PlayerRun.Then(game =>
            {
                object module = game.Component("Module", "Lorvatia.Module.ModulePlaceLetters");
                // Spaces are removed so that letter index i matches slot i. For example, "ice
                // cream" becomes "icecream", which fills eight slots.
                string word = ((string)PlayerRun.Member(PlayerRun.Member(module, "_currentVocabulary"), "Name")).Replace(" ", "");
                // GetMagnets supplies the slots, and the loop assumes they come back in the same
                // order as the word's letters.
                var slots = ((IEnumerable)game.Call(module, "GetMagnets")).Cast<object>().ToList();
                // Only cards that are active and not frozen can be dragged, so a letter already
                // fixed in place is never picked up again.
                var free = ((IEnumerable)PlayerRun.Member(module, "_cards")).Cast<object>().Where(c => (bool)PlayerRun.Member(PlayerRun.Member(c, "gameObject"), "activeSelf") && !(bool)PlayerRun.Member(c, "Freeze")).ToList();
                var commands = new List<string>();
                for (int i = 0; i < word.Length; i++)
                {
                    // A slot that already holds a card is skipped; this covers letters the module
                    // placed itself, as on medium.
                    if (PlayerRun.Member(slots[i], "magnetizedObject") != null) continue;
                    // With swap, index 0 takes letter 1 and index 1 takes letter 0. For example,
                    // "cup" gives u, c, p, which is a full row with exactly two wrong letters.
                    char letter = word[swap && i < 2 ? 1 - i : i];
                    object card = free.FirstOrDefault(c => (string)PlayerRun.Member(c, "Text") == letter.ToString());
                    if (card == null) continue;
                    // Removing the used card lets a repeated letter, like the two p's in "apple",
                    // pick a different card each time. If no card is left for a letter, that slot
                    // is skipped.
                    free.Remove(card);
                    object at = PlayerRun.Member(PlayerRun.Member(slots[i], "transform"), "position");
                    // InvariantCulture keeps the decimal point as '.' in the coordinates, whatever
                    // the machine's locale is.
                    commands.Add(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2}", Name(card), PlayerRun.Member(at, "x"), PlayerRun.Member(at, "y")));
                }
                return commands;
            });
        }

        /// <summary>
        /// Gets IModuleService from the game's ServiceLocator through reflection: it reads the
        /// static Instance property, then invokes Resolve closed over the service interface.
        /// </summary>
        static object ModuleService(PlayerRun.Game game)
        {
            object locator = game.Type("Assets.Scripts.Services.ServiceLocator").GetProperty("Instance").GetValue(null);
            return locator.GetType().GetMethod("Resolve").MakeGenericMethod(game.Type("Assets.Scripts.App2English.Services.IModuleService")).Invoke(locator, null);
        }

        /// <summary>
        /// Parses the save file written by the run, so what it returns is whatever was last
        /// persisted.
        /// </summary>
        static JObject Saved(PlayerRun run) { return JObject.Parse(File.ReadAllText(run.SaveFile("App2SaveGame.json"))); }

        [Fact]
        public void FindItems_EachTapZoomsTheThingWithItsWordAndClip_AllFoundLoadsChooseImage()
        {
            using var run = new PlayerRun("App2English");
            // Starts at -1 so the check fails if the counting step never ran; the assert expects
            // 0.
            int zoomClickHandlers = -1;
            // Reads the private static OnClick delegate and counts the subscribers whose target is
            // a ZoomingController. A null delegate, meaning no subscribers at all, counts as 0.
            // This checks that no zoom click handler is still subscribed once the module is left.
            Action<PlayerRun.Game> countZoomClickHandlers = game => zoomClickHandlers = ((Delegate)game.Type("Lorvatia.ClickHandler").GetField("OnClick", BindingFlags.NonPublic | BindingFlags.Static)
                .GetValue(null))?.GetInvocationList().Count(d => d.Target.GetType().Name == "ZoomingController") ?? 0;
            string[] lines = run.Run(ToKitchen.Concat(new object[] { "click EasyButton", "wait 2", "look", FindAll, "wait 4", "look", countZoomClickHandlers }).ToArray());
            // looks[0] is the items list, looks[1] is the first zoom taken inside FindAll, and
            // looks[2] is the scene that follows.
            string[][] looks = PlayerRun.Looks(lines);
            Assert.Equal(0, zoomClickHandlers);
            Assert.Contains("analytics TopicKitchen:Enter", lines);
            Assert.Contains("audio Voice Topicarea2_IntroDifficulty", lines);
            Assert.Contains("audio Voice Module1_FirstTime_Topic_Food", lines);
            string[] shown = Shown(looks[0]);
            Assert.Equal(8, shown.Length);
            // The zoomed item's id is the text between the brackets of the ZoomedItem line.
            string zoomed = looks[1].Single(l => l.StartsWith("    ZoomedItem [")).Split('[', ']')[1];
            Assert.Contains(zoomed, shown);
            // The zoom word is the id lowercased with underscores turned into spaces. For example,
            // "Tea_Pot" is expected as "tea pot".
            Assert.Contains("    ZoomWord \"" + zoomed.ToLower().Replace('_', ' ') + "\"", looks[1]);
            foreach (string word in shown) Assert.Contains("audio Voice " + word, lines);
            // The last two voice lines before the switch to module 2 must be the positive effect
            // followed by the food topic's result line.
            Assert.Equal(new[] { "audio Voice Effect_Feedback_Positiv", "audio Voice Module1_CorrectResult_Food" },
                lines.TakeWhile(l => l != "scene SceneApp2Module2").Where(l => l.StartsWith("audio Voice")).TakeLast(2));
            Assert.Equal("scene SceneApp2Module2", looks[2][0]);
        }

        [Fact]
        public void ChooseImage_TheRightPictureScoresAndMovesOn_AnotherSaysItsOwnWord_AfterTheRoundsPlaceLettersLoads()
        {
            using var run = new PlayerRun("App2English");
            string[] lines = run.Run("wait 3", PlayerRun.Load("SceneApp2GardenModule1"), "wait 2", "click MediumButton", PlayerRun.Load("SceneApp2Module2"), "wait 1",
                Choose(true), "wait 2", Choose(false), "wait 1.5", Choose(true), "wait 4", Choose(true), "wait 3", Choose(true), "wait 3", Choose(true), "wait 4", "look");
            // "Looking for " is 12 characters long, so the substring is the requested word id.
            string[] requested = lines.Where(l => l.StartsWith("Looking for ")).Select(l => l.Substring(12)).ToArray();
            Assert.Equal(4, requested.Distinct().Count());
            // Collects voice and analytics lines from the module's first-time intro onward.
            // voice[1] is the first prompt and voice[2] is the word spoken for the wrong card.
            string[] voice = lines.SkipWhile(l => l != "audio Voice Module2_FirstTime").Where(l => l.StartsWith("audio Voice ") || l.StartsWith("analytics")).ToArray();
            Assert.Equal("audio Voice " + requested[0], voice[1]);
            Assert.StartsWith("audio Voice ", voice[2]);
            Assert.NotEqual("audio Voice " + requested[0], voice[2]);
            // A wrong tap logs a failed attempt, plays wrong feedback and repeats the request. The
            // right tap after it activates the word and plays the correct feedback.
            Assert.Equal(new[] { "analytics Module2:DifficultyMedium:FailedAttempt", "audio Voice General_Feedback_WrongResult", "audio Voice " + requested[0],
                "analytics Dictionary:Word:Active:" + requested[0], "audio Voice Effect_Feedback_Positiv", "audio Voice General_Feedback_CorrectResult" }, voice.Skip(3).Take(6));
            // Five right taps are made, but only four correct results are expected.
            Assert.Equal(4, lines.Count(l => l == "audio Voice General_Feedback_CorrectResult"));
            Assert.Equal("scene SceneApp2Module3", PlayerRun.Looks(lines)[0][0]);
            // Save entries store an index into Words, which is ordered by identifier, so the index
            // is mapped back to the word id string.
            var points = Saved(run)["vocabularyKnowledgePoints"].ToDictionary(k => (string)Words[(int)k["id"]]["id"], k => (float)k["knowledgePoints"]);
            Assert.Equal(requested.OrderBy(w => w), points.Keys.OrderBy(w => w));
            // The wrong tap took nothing away: each of the four requested words has exactly one
            // point.
            Assert.All(points.Values, p => Assert.Equal(1f, p));
        }

        [Fact]
        public void PlaceLetters_SpelledWordsScore_AfterTheRoundsTheResultShowsWithTheTracking_RepeatReloadsTheTopic()
        {
            using var run = new PlayerRun("App2English");
            // One round is start, spell and wait. It is concatenated three times to play three
            // words.
            var round = new object[] { "click LetterStartButton", "wait 0.5", Spell(), "wait 3.2" };
            string[] lines = run.Run(ToKitchen.Concat(new object[] { "click HardButton", PlayerRun.Load("SceneApp2Module3"), "wait 3", "look" })
                .Concat(round).Concat(round).Concat(round).Concat(new object[] { "look", "click ResultRepeatButton", "wait 3", "look" }).ToArray());
            string[][] looks = PlayerRun.Looks(lines);
            // The word id of the current picture sits inside the brackets of the Picture line.
            string word = looks[0].Single(l => l.StartsWith("Picture [")).Split('[', ']')[1];
            string name = (string)Words.First(w => (string)w["id"] == word)["name"];
            // The letter cards must show the word's name letter by letter, with any space dropped.
            Assert.Equal(name.Select(c => "    Letter \"" + c + "\"").Where(l => l != "    Letter \" \""),
                looks[0].SkipWhile(l => l != "LetterCards").Where(l => l.StartsWith("    Letter")));
            Assert.Contains("LetterStartButton [LetterStartButton]", looks[0]);
            // The first four voice and analytics lines after the first look are the first word's
            // success sequence.
            Assert.Equal(new[] { "audio Voice " + word, "analytics Dictionary:Word:Active:" + word, "audio Voice Effect_Feedback_Positiv", "audio Voice General_Feedback_CorrectResult" },
                lines.SkipWhile(l => l != "end look").Where(l => l.StartsWith("audio Voice") || l.StartsWith("analytics")).Take(4));
            Assert.Equal(3, lines.Count(l => l == "audio Voice General_Feedback_CorrectResult"));
            Assert.Contains("screens HeaderBarScreen ScreenIngameModule ResultScreen", looks[1]);
            // Takes the analytics lines from the active-word count onward, leaving out lines about
            // Thaler. end[2] is not checked.
            string[] end = lines.SkipWhile(l => l != "analytics Dictionary:ActiveWords:Amount 3").Where(l => l.StartsWith("analytics") && !l.Contains("Thaler")).Take(5).ToArray();
            Assert.Equal("analytics Dictionary:InactiveWords:Amount 57", end[1]);
            Assert.StartsWith("analytics TopicKitchen:Exit ", end[3]);
            Assert.StartsWith("analytics TopicKitchen:DifficultyHard:Exit ", end[4]);
            // Repeat reloads the kitchen topic scene, and because the topic was already played,
            // its return intro plays.
            Assert.Equal("scene SceneApp2KitchenModule1", looks[2][0]);
            Assert.Contains("audio Voice Module1_FirstReturn_Topic_Food", lines);
        }

        [Fact]
        public void Progress_PlayedTopicsPersist_TheNextRunsIntrosFollowThem()
        {
            using var run = new PlayerRun("App2English");
            // Shared opening for each run: it loads the room topic and picks easy.
            object[] room = { "wait 3", PlayerRun.Load("SceneApp2RoomModule1"), "wait 2", "click EasyButton", "wait 1" };
            string[] first = run.Run(room.Concat(new object[] { PlayerRun.Load("SceneApp2Module2"), "wait 2" }).ToArray());
            Assert.Contains("audio Voice Topicarea1_IntroDifficulty", first);
            Assert.Contains("audio Voice Module1_FirstTime_Topic_Toys", first);
            Assert.Contains("audio Voice Module2_FirstTime", first);
            // Each entry is formatted as "topic module plays". The two entries show that module 0
            // and module 1 of topic 0 were each recorded once.
            Assert.Equal(new[] { "0 0 1", "0 1 1" }, Saved(run)["topicModulePlays"].Select(p => p["topic"] + " " + p["module"] + " " + p["plays"]));

            // A second Run on the same PlayerRun starts from the saved progress, so the return
            // intros replace the first-time ones.
            string[] second = run.Run(room.Concat(new object[] { PlayerRun.Load("SceneApp2Module2"), "wait 2" }).ToArray());
            Assert.DoesNotContain("audio Voice Topicarea1_IntroDifficulty", second);
            Assert.Contains("audio Voice Module1_FirstReturn_Topic_Toys", second);
            Assert.Contains("audio Voice Module2_Return", second);

            // The toys topic now counts as returned to, while the animals topic is still heard for
            // the first time.
            string[] third = run.Run(room.Concat(new object[] { PlayerRun.Load("SceneApp2GardenModule1"), "wait 2" }).ToArray());
            Assert.Contains("audio Voice Module1_Return_Topic_Toys", third);
            Assert.Contains("audio Voice Module1_FirstTime_Topic_Animals", third);
        }

        [Fact]
        public void Words_OneOfEachPlaceOfTheTopicIsShown_ChooseImageAndPlaceLettersAskForTheSameWords()
        {
            using var run = new PlayerRun("App2English");
            string[][] looks = PlayerRun.Looks(run.Run("wait 3", PlayerRun.Load("SceneApp2RoomModule1"), "wait 2", "click MediumButton", "wait 1", "look",
                PlayerRun.Load("SceneApp2Module2"), "wait 2", "look", PlayerRun.Load("SceneApp2Module3"), "wait 3", "look"));
            string[] shown = Shown(looks[0]);
            // Sorted lists are compared, so the shown items must cover each group of the Room
            // topic exactly once. A repeated or missing group changes the list.
            Assert.Equal(Words.Where(w => (string)w["topic"] == "Room").Select(w => (string)w["group"]).Distinct().OrderBy(g => g), shown.Select(GroupOf).OrderBy(g => g));
            // The medium cards in choose-image must be the same word ids as the hidden items.
            Assert.Equal(shown.OrderBy(w => w), looks[1].SkipWhile(l => l != "  MediumCards").Where(l => l.StartsWith("      Image [")).Select(l => l.Split('[', ']')[1]).OrderBy(w => w));
            Assert.Contains(looks[2].Single(l => l.StartsWith("Picture [")).Split('[', ']')[1], shown);
        }

        [Fact]
        public void PlaceLetters_AWrongFullRowHighlightsTheWrongLettersOnce_MovingThemRightScores()
        {
            using var run = new PlayerRun("App2English");
            // Drags whatever card sits on slot 0 onto the position of slot 1.
            Action<PlayerRun.Game> fix = PlayerRun.Then(game =>
            {
                var slots = ((IEnumerable)game.Call(game.Component("Module", "Lorvatia.Module.ModulePlaceLetters"), "GetMagnets")).Cast<object>().ToList();
                object at = PlayerRun.Member(PlayerRun.Member(slots[1], "transform"), "position");
                return new[] { string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2}", PlayerRun.Member(PlayerRun.Member(slots[0], "magnetizedObject"), "name"), PlayerRun.Member(at, "x"), PlayerRun.Member(at, "y")) };
            });
            string[] lines = run.Run("wait 3", PlayerRun.Load("SceneApp2RoomModule1"), "wait 2", "click HardButton", PlayerRun.Load("SceneApp2Module3"), "wait 3",
                "click LetterStartButton", "wait 0.5", Spell(true), "wait 1.5", "look", fix, "wait 3.2", "look");
            string[][] looks = PlayerRun.Looks(lines);
            // The swapped row has exactly two wrong letters, and each one gets a highlight.
            Assert.Equal(2, looks[0].Count(l => l == "    FailHighlight [FailHighlight]"));
            // Each of these is asserted to occur exactly once.
            Assert.Single(lines, "audio Voice General_Feedback_WrongResult");
            Assert.Single(lines, "analytics Module3:DifficultyHard:FailedAttempt");
            Assert.Single(lines, "audio Voice General_Feedback_CorrectResult");
            Assert.DoesNotContain("    FailHighlight [FailHighlight]", looks[1]);
        }

        [Fact]
        public void PlaceLetters_MediumScattersOnlyTheClozesLetters_EasyShowsTheLettersOnTheSlotsAndScattersAtOnce()
        {
            using var run = new PlayerRun("App2English");
            string[] medium = run.Run("wait 3", PlayerRun.Load("SceneApp2RoomModule1"), "wait 2", "click MediumButton", PlayerRun.Load("SceneApp2Module3"), "wait 3",
                "click LetterStartButton", "wait 0.5", "look", Spell(), "wait 3.2");
            string[] look = PlayerRun.Looks(medium)[0];
            string word = look.Single(l => l.StartsWith("Picture [")).Split('[', ']')[1];
            string cloze = (string)Words.First(w => (string)w["id"] == word)["cloze"];
            // Spaces in the cloze are dropped. Each '_' expects a scattered LetterCard and every
            // other character a LetterCardDown; for example, "c_p" gives Down, Card, Down. The
            // fourth token of each Card line is compared.
            Assert.Equal(cloze.Where(c => c != ' ').Select(c => c == '_' ? "[LetterCard]" : "[LetterCardDown]"),
                look.SkipWhile(l => l != "LetterCards").Where(l => l.StartsWith("  Card")).Select(l => l.Split(' ')[3]));
            Assert.Single(medium, "audio Voice General_Feedback_CorrectResult");

            // Same PlayerRun, so module 3 has already been played once before this run.
            string[] easy = run.Run("wait 3", PlayerRun.Load("SceneApp2RoomModule1"), "wait 2", "click EasyButton", PlayerRun.Load("SceneApp2Module3"), "wait 3",
                "look", Spell(), "wait 3.2");
            look = PlayerRun.Looks(easy)[0];
            word = look.Single(l => l.StartsWith("Picture [")).Split('[', ']')[1];
            Assert.DoesNotContain(look, l => l.StartsWith("LetterStartButton"));
            // On easy, the letters of the whole name are listed before ScatterPlaces, and there is
            // no start button.
            Assert.Equal(((string)Words.First(w => (string)w["id"] == word)["name"]).Where(c => c != ' ').Select(c => "    Letter \"" + c + "\""),
                look.TakeWhile(l => l != "ScatterPlaces").Where(l => l.StartsWith("    Letter")));
            Assert.Contains("audio Voice Module3_Return_Difficulty1", easy);
            Assert.Single(easy, "audio Voice General_Feedback_CorrectResult");
        }

        [Fact]
        public void KnowledgePoints_ARightAnswerAddsOne_AWrongOneTakesOneDownToZero_TheNextStartLoadsThem()
        {
            using var run = new PlayerRun("App2English");
            string id = null;
            var points = new List<float>();
            // Finds the vocabulary whose Id string matches id in the module service's vocabulary
            // list and records its KnowledgePoints.
            Action<PlayerRun.Game> read = game => points.Add((float)PlayerRun.Member(((IEnumerable)game.Call(PlayerRun.Member(ModuleService(game), "_vocabularyService"), "GetAll")).Cast<object>()
                .First(v => PlayerRun.Member(v, "Id").ToString() == id), "KnowledgePoints"));
            Func<bool, Action<PlayerRun.Game>> answer = right => game =>
            {
                // id is the enum name, so it is parsed back into the game's identifier type before
                // the call.
                game.Call(ModuleService(game), "UpdateVocabularyProgress", Enum.Parse(game.Type("Scripts.App2English.Models.VocabularyIdentifier"), id), right);
                read(game);
            };
            Action<PlayerRun.Game> pick = game =>
            {
                object service = ModuleService(game);
                game.Call(service, "SetTopic", Enum.Parse(game.Type("Scripts.App2English.Models.VocabularyTopic"), "Kitchen"));
                // Takes the first vocabulary of the kitchen topic; every later step uses this id.
                id = PlayerRun.Member(((IList)game.Call(service, "GetVocabularies"))[0], "Id").ToString();
            };
            // Trace: right 0→1, right 1→2, wrong 2→1, wrong 1→0, wrong stays 0, right 0→1.
            string[] first = run.Run("wait 3", pick, answer(true), answer(true), answer(false), answer(false), answer(false), answer(true));
            // A fresh run reads 1 again, which shows the points were saved and loaded.
            run.Run("wait 3", read);
            Assert.Equal(new[] { 1f, 2f, 1f, 0f, 0f, 1f, 1f }, points);
            // The word turns active twice, once for each rise from 0 to 1.
            Assert.Equal(2, first.Count(l => l == "analytics Dictionary:Word:Active:" + id));
        }
    }
}
