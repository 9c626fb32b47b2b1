/*
 * Checks the parents area behind its question gate in both apps: the gate itself, the tabs, the
 * time limit lockdown, the pronunciation setting and the time spent. Answers come from the app's
 * question configuration JSON, matched to the question text the last look shows. Enter opens the
 * gate once to read the question, then starts a second run that types that answer and continues
 * with the given commands. This relies on the second run asking the same question.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LearningApps.Tests
{
    public class ParentsAreaTests
    {
        /// <summary>The answer to the question the last look shows.</summary>
        static string AnswerTo(string[] lines)
        {
            // Finds the last line whose trimmed text starts with Question ", then strips the
            // prefix and the quotes. For example, "  Question \"Q\"" gives Q. Last throws if no
            // question was shown.
            return Answer(lines.Last(l => l.Trim().StartsWith("Question \"")).Trim().Substring("Question ".Length).Trim('"'));
        }

        /// <summary>The answer to a gate question, from the game's own question list.</summary>
        internal static string Answer(string question)
        {
            var config = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "ParentalControlPasswordConfiguration.json")));
            // First throws if the question is not in the configuration, so an unknown question
            // fails the test.
            return (string)config["questions"].First(q => (string)q["question"] == question)["answer"];
        }

        static string[] Enter(PlayerRun run, params string[] then)
        {
            string answer = AnswerTo(run.Run("wait 3", "click ParentalControlButton", "look"));
            // The answer was read in a separate run, so this run starts over from startup.
            return run.Run(new[] { "wait 3", "click ParentalControlButton", "type Answer " + answer, "click ValidateButton" }.Concat(then).ToArray());
        }

        [Fact]
        public void Gate_OnlyTheRightAnswerOpensTheParentsArea_BackClosesTheGate()
        {
            using var run = new PlayerRun("App2English");
            // First validates an empty answer, then the wrong answer 1000, and finally goes back.
            string[] first = run.Run("wait 3", "click ParentalControlButton", "look", "click ValidateButton", "type Answer 1000", "click ValidateButton", "look",
                "click GateBackButton", "look");
            string[][] looks = PlayerRun.Looks(first);
            Assert.Contains("audio Voice ParentalControl_Info", first);
            Assert.Contains(looks[0], l => l.Trim().StartsWith("Question \"Wie viel"));
            // After both wrong answers the screen stack is still the main menu, with the typed
            // 1000 left in the field.
            Assert.Contains("screens MainMenu HeaderBarScreen", looks[1]);
            Assert.Contains("        Answer <1000>", looks[1]);
            Assert.DoesNotContain(looks[2], l => l.Contains("ParentalControlPasswordOverlay"));

            string[] second = Enter(run, "look");
            Assert.Contains("analytics ParentalControl:Enter", second);
            Assert.Contains("screens ParentalControlScreen HeaderBarScreen", PlayerRun.Looks(second)[0]);
        }

        [Theory]
        [InlineData("App1Clock", "ClocksTab")]
        [InlineData("App2English", "AppsTab")]
        public void Tabs_EachTabShowsItsOwnContent_TheClocksTabOnlyInTheClockApp(string app, string lastTab)
        {
            using var run = new PlayerRun(app);
            string[] lines = Enter(run, "look", "click TimelimitTab", "look", "click " + lastTab, "look");
            string[][] looks = PlayerRun.Looks(lines);
            string[] contents = { "InformationContent", "TimelimitContent", lastTab.Replace("Tab", "Content") };
            // For look i, only contents[i] may be shown, and every other content must be absent.
            for (int i = 0; i < 3; i++)
                foreach (string content in contents)
                    Assert.Equal(content == contents[i], looks[i].Any(l => l.Trim().StartsWith(content)));
            // The clocks tab must appear only in the clock app.
            Assert.Equal(app == "App1Clock", looks[0].Any(l => l.Trim() == "ClocksTab"));
        }

        [Fact]
        public void TimeLimit_WarnsAt15And10And5Minutes_ThenLocksTheAppUntilTheRightAnswer()
        {
            using var run = new PlayerRun("App1Clock");
            string answer = AnswerTo(run.Run("wait 3", "click ParentalControlButton", "look"));
            // This slider drag sets a 16-minute limit. After 61 s the timer shows 15, and 900 s
            // more passes the end, so the app locks.
            string[] setUp = { "wait 3", "click ParentalControlButton", "type Answer " + answer, "click ValidateButton", "click TimelimitTab",
                "drag TimeLimitSlider -44 0", "click ToggleTimeLimit", "look", "click BackButton", "wait 61", "look", "wait 900", "look" };
            string[] lines = run.Run(setUp);
            string[][] looks = PlayerRun.Looks(lines);
            Assert.Contains("        TimeLimitText \"16 Minuten\"", looks[0]);
            Assert.Contains("          Label \"Deaktivieren\"", looks[0]);
            Assert.Contains("    TimerText \"15\"", looks[1]);
            Assert.Contains("  SoltadorTimerAnimator {^timer}", looks[1]);
            Assert.Equal(new[] { "audio Voice AppLockDown_15", "audio Voice AppLockDown_10", "audio Voice AppLockDown_5", "audio Voice AppLockDown_Activated" },
                lines.Where(l => l.StartsWith("audio Voice AppLockDown")).ToArray());
            Assert.Contains("      ParentalControlPasswordOverlay", looks[2]);
            // The lockdown gate has no back button, so it can only be left by answering.
            Assert.DoesNotContain("        GateBackButton", looks[2]);

            string[] unlocked = run.Run(setUp.Concat(new[] { "type Answer " + AnswerTo(lines), "click ValidateButton", "look" }).ToArray());
            // looks[3] is the look taken after answering the lockdown question.
            string[] look = PlayerRun.Looks(unlocked)[3];
            Assert.Contains("screens ParentalControlScreen HeaderBarScreen", look);
            Assert.Contains("          Label \"Aktivieren\"", look);
        }

        [Fact]
        public void TimeLimit_AMarkIsWarnedWhenTheFirstCountedFrameCrossesIt_AndCountingPausesWithoutFocus()
        {
            using var run = new PlayerRun("App2English");
            // The 120 s with focus off are not counted, so only the single 10-minute warning is
            // expected and the app does not lock.
            string[] lines = Enter(run, "click TimelimitTab", "drag TimeLimitSlider -50 0", "click ToggleTimeLimit", "click BackButton", "wait 1",
                "focus off", "wait 120", "focus on", "look");
            Assert.Equal(new[] { "audio Voice AppLockDown_10" }, lines.Where(l => l.StartsWith("audio Voice AppLockDown")).ToArray());
            Assert.DoesNotContain("Setting application into lockdown mode!", lines);
            Assert.Contains("screens MainMenu HeaderBarScreen", PlayerRun.Looks(lines)[0]);
        }

        [Fact]
        public void Pronunciation_TheChosenRegionIsSavedAndHighlighted()
        {
            using var run = new PlayerRun("App1Clock");
            string[] lines = Enter(run, "click ClocksTab", "click EastGermanButton", "click WestGermanButton", "look");
            Assert.Contains("analytics ParentalControl:ClockSystem:WestGerman:Activate", lines);
            string[] look = PlayerRun.Looks(lines)[0];
            // The Highlight line sits directly below its button line in the look, so the line at
            // west + 1 tells whether the button is highlighted.
            int west = Array.IndexOf(look, "        WestGermanButton");
            Assert.Equal("          Highlight", look[west + 1]);
            Assert.NotEqual("          Highlight", look[Array.IndexOf(look, "        EastGermanButton") + 1]);
            // Clicking East and then West leaves West as the value saved to the clock app's save
            // file.
            Assert.Contains("<audioPronounciation>WestGerman</audioPronounciation>", File.ReadAllText(run.SaveFile("App1SaveGame.xml")));
        }

        [Fact]
        public void Leaving_BackReturnsToTheMenuAndTheTimeSpentIsSaved()
        {
            using var run = new PlayerRun("App2English");
            string[] lines = Enter(run, "wait 10", "click BackButton", "look");
            // Ten seconds of waiting make the exit analytics start with 10, and the saved time
            // must fall between 10 and 11 seconds.
            Assert.Contains(lines, l => l.StartsWith("analytics ParentalControl:Exit 10."));
            Assert.Contains("screens MainMenu HeaderBarScreen", PlayerRun.Looks(lines)[0]);
            float seconds = (float)JObject.Parse(File.ReadAllText(run.SaveFile("App2SaveGame.json")))["timeInParentalControlScreen"];
            Assert.InRange(seconds, 10f, 11f);
        }
    }
}
