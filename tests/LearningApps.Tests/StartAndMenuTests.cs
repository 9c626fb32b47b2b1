/*
 * Starts either app from an empty or prepared data folder and checks splash, greeting, save and
 * load, menu taps, module entries and the legal screen through printed lines and looks. The
 * Theories run the same steps for both apps, whose saves differ only in file name and format.
 * Tests that call Run twice on one PlayerRun rely on the first run's quit writing the save the
 * second start reads.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace LearningApps.Tests
{
    public class StartAndMenuTests
    {
        /// <summary>
        /// Any app other than App1Clock is taken as using the JSON save.
        /// </summary>
        static string SaveName(string app) { return app == "App1Clock" ? "App1SaveGame.xml" : "App2SaveGame.json"; }

        [Theory]
        [InlineData("App1Clock")]
        [InlineData("App2English")]
        public void Start_ShowsSplashForTwoSeconds_ThenNewGameOrLoadedGameGreetsInTheCity(string app)
        {
            using var run = new PlayerRun(app);
            // The first look, after one second, is still the splash; after three seconds in all
            // the menu shows.
            string[] first = run.Run("wait 1", "look", "wait 2", "look");
            string[][] looks = PlayerRun.Looks(first);
            Assert.Contains("screens SplashScreen", looks[0]);
            Assert.Contains("Create new save game.", first);
            // The save exists after the run because quit writes it.
            Assert.True(File.Exists(run.SaveFile(SaveName(app))));
            Assert.Contains("audio Voice OpeningOnAppstart_FirstTime", first);
            Assert.Contains("scene MainMenu", looks[1]);
            Assert.Contains("screens MainMenu HeaderBarScreen", looks[1]);
            Assert.Contains("MainMenuBackground {MainMenuCity}", looks[1]);

            // The second run starts in the same data folder and loads the file the first run left.
            string[] second = run.Run("wait 3");
            Assert.Contains("Loading save game.", second);
            Assert.Contains("audio Voice OpeningOnAppstart_Return", second);
            Assert.DoesNotContain("audio Voice OpeningOnAppstart_FirstTime", second);
        }

        [Theory]
        [InlineData("App1Clock")]
        [InlineData("App2English")]
        public void Start_WithAnUnreadableSaveFile_StartsANewGame(string app)
        {
            using var run = new PlayerRun(app);
            File.WriteAllText(run.SaveFile(SaveName(app)), "not a save game");
            // The quit at the end of the run writes a fresh save over the unreadable text.
            string[] lines = run.Run("wait 3", "look");
            Assert.Contains(lines, l => l.StartsWith("warning: Deserialization failed"));
            Assert.Contains("screens MainMenu HeaderBarScreen", lines);
            Assert.Contains("ModuleOverviewAudioPlayed", File.ReadAllText(run.SaveFile(SaveName(app))));
        }

        [Theory]
        [InlineData("App1Clock", "<ModuleOverviewAudioPlayed>true</ModuleOverviewAudioPlayed>")]
        [InlineData("App2English", "\"ModuleOverviewAudioPlayed\": true")]
        public void Save_OnPauseFocusLossAndQuit_WritesTheFileThatTheNextStartLoads(string app, string savedFlag)
        {
            using var run = new PlayerRun(app);
            // The first pause comes before the splash ends, the second one in the landscape; focus
            // loss and the appended quit add the third save.
            string[] lines = run.Run("pause on", "wait 3", "click StartButton", "wait 2", "pause on", "focus off");
            Assert.Equal(new[] { "Serializing save game (on paused).", "Serializing save game (on focus lost).", "Serializing save game (on quit)." },
                lines.Where(l => l.StartsWith("Serializing")).ToArray());
            // Each save prints both analytics lines once; nothing is owned or built, so both read
            // 0.
            Assert.Equal(3, lines.Count(l => l == "analytics ConstructionModule:Inventory:Elements 0"));
            Assert.Equal(3, lines.Count(l => l == "analytics ConstructionModule:Grid:BuildingElement:Amount 0"));
            Assert.Contains(savedFlag, File.ReadAllText(run.SaveFile(SaveName(app))));

            string[] next = run.Run("wait 3", "click StartButton", "wait 2");
            Assert.Contains("audio Voice ModuleOverview_Return", next);
            // DoesNotContain on an array matches whole lines, so the "_Return" line does not count
            // here.
            Assert.DoesNotContain("audio Voice ModuleOverview", next);
        }

        [Fact]
        public void Menu_StartButtonOpensTheLandscape_BackReturnsToTheCity_TutorialOnlyInTheLandscape()
        {
            using var run = new PlayerRun("App2English");
            string[] lines = run.Run("wait 3", "click TutorialButton", "wait 1", "click Soltador", "wait 2", "look",
                "click StartButton", "click TutorialButton", "wait 1", "click BackButton", "look");
            string[][] looks = PlayerRun.Looks(lines);
            Assert.Contains("    MainMenu {MainMenuCityUI FadeIn}", looks[0]);
            Assert.Contains("MainMenuBackground {MainMenuCity FadeIn}", looks[0]);
            // The overview voice is counted twice across the taps above.
            Assert.Equal(2, lines.Count(l => l == "audio Voice ModuleOverview"));
            // After Back the city UI shows again without fading in, and the header is faded out.
            Assert.Contains("    MainMenu {MainMenuCityUI}", looks[1]);
            Assert.Contains("    HeaderBarScreen {HeaderBarFadedOut}", looks[1]);
        }

        [Fact]
        public void Menu_SceneryTapsPlayTheirAnimationsAndEffects()
        {
            using var run = new PlayerRun("App2English");
            string[] lines = run.Run("wait 3", "click Worker", "click Doorbell", "click CatObject", "wait 1", "click Tree2", "look");
            Assert.Contains("audio Voice Effect_Worker", lines);
            Assert.Contains("audio Voice Effect_Doorbell", lines);
            Assert.Contains("audio Effect Effect_Cat", lines);
            // The tree's look line carries its animation marker after the tap.
            Assert.Contains("  Tree2 [Tree2] {^Play}", PlayerRun.Looks(lines)[0]);
        }

        [Theory]
        [InlineData("App1Clock", "SceneApp1Module2")]
        [InlineData("App2English", "SceneApp2KitchenModule1")]
        public void ModuleEntry_OnlyTheSecondEntryLoadsItsScene_TheOthersOfferTheFullVersion(string app, string scene)
        {
            using var run = new PlayerRun(app);
            // The ModuleEntry2 tap before StartButton plays no info voice; the second one, in the
            // landscape, loads the scene.
            string[] lines = run.Run("wait 3", "click ModuleEntry2", "click StartButton", "wait 2",
                "click ModuleEntry1", "click PlayStoreButton", "click ModuleEntry3", "click CloseButton", "look", "click ModuleEntry2", "wait 1");
            Assert.Single(lines, "audio Voice ModuleInfo_2");
            Assert.Contains("scene " + scene, lines);
            int press = System.Array.IndexOf(lines, "analytics FullVersionButtonPressed");
            Assert.True(press > 0);
            // The store link opens on the line right after the analytics entry.
            Assert.Equal("open url https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID", lines[press + 1]);
            // Counts only from the press up to the end of the next look: the overlay is hidden by
            // PlayStoreButton and again by CloseButton.
            Assert.Equal(2, lines.Skip(press).TakeWhile(l => l != "end look").Count(l => l == "screen hide FullVersionOverlay"));
            Assert.Contains("screens MainMenu HeaderBarScreen", PlayerRun.Looks(lines)[0]);
        }

        [Fact]
        public void LegalInformation_ShowsWithABackOnlyHeader_OpensItsLinks_BackReturnsToTheMenu()
        {
            using var run = new PlayerRun("App1Clock");
            string[] lines = run.Run("wait 3", "click LegalInformationButton", "look", "click WebLink", "click EmailLink", "click PlatformLink",
                "click BackButton", "look", "click StartButton", "wait 2", "click LegalInformationButton", "look");
            string[][] looks = PlayerRun.Looks(lines);
            Assert.Contains("screens HeaderBarScreen LegalInformationScreen", looks[0]);
            // The eight-space lines are the header's buttons; on the legal screen only Back is
            // shown.
            Assert.Contains("        BackButton", looks[0]);
            Assert.DoesNotContain("        TutorialButton", looks[0]);
            Assert.DoesNotContain("        ThalerContainer", looks[0]);
            Assert.Contains("open url https://www.example.com/datenschutz", lines);
            Assert.Contains("open url mailto:info@app-support.example?subject=&body=", lines);
            Assert.Contains("open url https://play.google.com/store/apps/developer?id=EXAMPLE", lines);
            Assert.Contains("screens MainMenu HeaderBarScreen", looks[1]);
            Assert.Contains("        TutorialButton", looks[1]);
            Assert.Contains("        ThalerContainer", looks[1]);
            Assert.DoesNotContain("        TaskButton", looks[1]);
            // The third look, after tapping legal in the landscape, still lists only the menu and
            // header screens.
            Assert.Contains("screens MainMenu HeaderBarScreen", looks[2]);
        }
    }
}
