/*
 * Plays the clock module, and once the English module, to check which thalers a finished module
 * rewards, how the result screen, header counters and XML save show them, and when the hare and
 * bee rewards come. Clock steps come from ClockModuleTests; the hare Theory edits a loaded
 * configuration through a reflection step before the game is played. Runs on one PlayerRun share
 * the save, so counters carry from one run to the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace LearningApps.Tests
{
    public class ThalerTests
    {
        /// <summary>
        /// Builds a step that clicks the clock ClockWhere returns for a value other than CardValue,
        /// then waits two seconds.
        /// </summary>
        static readonly Action<PlayerRun.Game> WrongClock =
            PlayerRun.Then(game => new[] { "click " + ClockModuleTests.ClockWhere(game, v => v != ClockModuleTests.CardValue(game)), "wait 2" });

        static string[] Reward(string[] lines)
        {
            // Keeps reward voices and coin sounds, in the order they played.
            return lines.Where(l => l.StartsWith("audio Voice Reward_") || l == "audio Effect Effect_Thaler").ToArray();
        }

        static int Stored(XDocument save, string list, string thaler)
        {
            // SingleOrDefault gives 0 when the save has no mapping for that thaler, and throws if
            // it has two.
            return save.Root.Element(list).Elements().Where(m => m.Element("thaler").Value == thaler).Select(m => (int)m.Element("amount")).SingleOrDefault();
        }

        [Fact]
        public void NoMistakeInTimeGivesMouseOwlAndHare_TheCoinsShowInOrder_TheCountersAndTheSaveKeepThem()
        {
            using var run = new PlayerRun("App1Clock");
            // Two right clocks with no wait between, so the run stays within the time limit.
            string[] lines = run.Run(ClockModuleTests.FromMenu("click EasyButton", "wait 3", ClockModuleTests.RightClock, ClockModuleTests.RightClock,
                "wait 8", "look", "click ResultCloseButton", "wait 2", "look"));
            // One coin sound per thaler won: mouse, owl and hare.
            Assert.Equal(new[] { "audio Effect Effect_Thaler", "audio Effect Effect_Thaler", "audio Effect Effect_Thaler",
                "audio Voice Reward_Mouse_Owl_Hare", "audio Voice Reward_Finish_Overview" }, Reward(lines));
            string[][] looks = PlayerRun.Looks(lines);
            foreach (string coin in new[] { "mouse", "owl", "hare" })
                Assert.Contains("        Image [" + coin + "ThalerGold]", looks[0]);
            Assert.Contains("        Image [beeThalerGrey]", looks[0]);
            int mouse = Array.IndexOf(looks[1], "          MouseThaler");
            // The header's count sits two lines below the MouseThaler counter name.
            Assert.Equal("            Amount \"1\"", looks[1][mouse + 2]);
            var save = XDocument.Load(run.SaveFile("App1SaveGame.xml"));
            Assert.Equal(1, Stored(save, "thalerStorage", "Hare"));
            Assert.Equal(0, Stored(save, "thalerStorage", "Bee"));
            // Owl is counted toward achievements as well as stored.
            Assert.Equal(1, Stored(save, "thalerAmountsForAchievements", "Owl"));
            Assert.Equal(1, (int)save.Root.Element("modulesCompletedForAchievements"));
        }

        [Fact]
        public void WithAMistakeOnlyTheMouse_InTheEnglishAppToo()
        {
            using var run = new PlayerRun("App1Clock");
            // One wrong clock first leaves only the mouse: one coin sound and the mouse voice.
            string[] lines = run.Run(ClockModuleTests.FromMenu("click EasyButton", "wait 3", WrongClock, ClockModuleTests.RightClock, ClockModuleTests.RightClock, "wait 8"));
            Assert.Equal(new[] { "audio Effect Effect_Thaler", "audio Voice Reward_Mouse", "audio Voice Reward_Finish_Overview" }, Reward(lines));

            using var english = new PlayerRun("App2English");
            var round = new object[] { "click LetterStartButton", "wait 0.5", EnglishModuleTests.Spell(), "wait 3.2" };
            // PlayerRun.Load opens the third English module directly, and the three spelling
            // rounds are played in turn.
            string[] spelled = english.Run(EnglishModuleTests.ToKitchen.Concat(new object[] { "click HardButton", PlayerRun.Load("SceneApp2Module3"), "wait 3" })
                .Concat(round).Concat(round).Concat(round).Append("wait 8").ToArray());
            Assert.Contains("analytics Module3:MouseThaler:DifficultyHard:Gain", spelled);
            Assert.Contains("audio Voice Reward_Finish_Overview", spelled);
        }

        [Theory]
        [InlineData(0f, 90f, true)]
        [InlineData(90f, 90f, false)]
        [InlineData(0f, -1f, false)]
        public void TheHareComesOnlyWithinTheModulesTimeLimit(float delay, float limit, bool hare)
        {
            using var run = new PlayerRun("App1Clock");
            Action<PlayerRun.Game> setLimit = game =>
            {
                // Loads the clock app's achievement configuration and sets the first time limit of
                // its second hare configuration through Player.Kit.Set.
                object config = game.Call(game.Type("UnityEngine.Resources"), "Load", "App1/AchievementConfiguration", game.Type("Lorvatia.Configuration.AchievementConfiguration"));
                var hares = (System.Collections.IList)PlayerRun.Member(config, "GetHareThalerAchievementConfigurations");
                var mappings = (System.Collections.IList)PlayerRun.Member(hares[1], "timeLimitsForHareThaler");
                game.Call(game.Type("Player.Kit"), "Set", mappings[0], "timeLimit", limit);
            };
            // delay 0 with limit 90 keeps within time; a 90-second wait against limit 90, or any
            // time against -1, does not.
            string[] lines = run.Run(ClockModuleTests.FromMenu(setLimit, "click EasyButton", "wait 3", "wait " + delay, ClockModuleTests.RightClock, ClockModuleTests.RightClock, "wait 8"));
            Assert.Equal(hare, lines.Contains("audio Voice Reward_Mouse_Owl_Hare"));
            Assert.Equal(!hare, lines.Contains("audio Voice Reward_Mouse_Owl"));
        }

        [Fact]
        public void TheBeeComesWhenItsThresholdsAreMet_ThenItsCountersStartAgain()
        {
            using var run = new PlayerRun("App1Clock");
            // Starts counters one short of the bee: one completed module, one owl and one medium
            // game.
            var save = new XElement("App1SaveGame",
                new XElement("modulesCompletedForAchievements", 1),
                new XElement("thalerAmountsForAchievements", new XElement("ThalerMapping", new XElement("thaler", "Owl"), new XElement("amount", 1))),
                new XElement("gamesCompletedPerDifficulty", new XElement("DifficultyCompletionsMapping", new XElement("Difficulty", "Medium"), new XElement("CompletedGames", 1))));
            save.Save(run.SaveFile("App1SaveGame.xml"));
            object[] game = ClockModuleTests.FromMenu("click EasyButton", "wait 3", ClockModuleTests.RightClock, ClockModuleTests.RightClock, "wait 8", "click ResultCloseButton", "wait 2");

            // The first run adds its counts but gives no bee; the second run starts from the save
            // it wrote.
            Assert.DoesNotContain("audio Voice Reward_Bee", run.Run(game));
            string[] lines = run.Run(game);
            Assert.Equal(new[] { "audio Voice Reward_Generic", "audio Voice Reward_Bee", "audio Voice Reward_Finish_Overview" }, Reward(lines).Where(l => l.Contains("Voice")));
            // Three coin sounds for mouse, owl and hare, plus one for the bee.
            Assert.Equal(4, Reward(lines).Count(l => l.Contains("Effect_Thaler")));
            var after = XDocument.Load(run.SaveFile("App1SaveGame.xml"));
            Assert.Equal(1, Stored(after, "thalerStorage", "Bee"));
            // After the bee each counter returns to zero and the timestamp list is left empty.
            Assert.Equal(0, (int)after.Root.Element("modulesCompletedForAchievements"));
            Assert.Equal(0, Stored(after, "thalerAmountsForAchievements", "Owl"));
            Assert.Empty(after.Root.Element("timeStampsForAchievements").Elements());
            Assert.Equal("0", after.Root.Element("gamesCompletedPerDifficulty").Elements().Single(m => m.Element("Difficulty").Value == "Medium").Element("CompletedGames").Value);
        }

        [Theory]
        [InlineData("click BeeThaler", "audio Voice ThalerInfo_Bee")]
        [InlineData("click ShopButton", "audio Voice Shop_Thaler")]
        public void ATapOnAThalerCounterSaysWhatTheCoinIsFor_InTheShopTheThalerOverview(string step, string voice)
        {
            using var run = new PlayerRun("App2English");
            // Both steps end with a tap on the owl counter; the Theory checks only the voice
            // named.
            string[] lines = run.Run("wait 3", "click StartButton", "wait 2", step, "wait 2", "click OwlThaler");
            Assert.Contains(voice, lines);
        }
    }
}
