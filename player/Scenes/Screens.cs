// The screens under the ScreenManager, hidden until shown, each with its controller and the children
// its serialized fields name; buttons are wired to the controllers' public methods.
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvatia;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using Lorvatia.Module;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using static Player.Kit;
using Image = UnityEngine.UI.Image;

namespace Player.Scenes
{
    /// <summary>
    /// Screens creates every screen under the ScreenManager object and wires each button to a
    /// method of the controller on the same screen.
    /// </summary>
    public static class Screens
    {
        /// <summary>
        /// Called by Boot.Build after Prefabs is set, which Shop needs for its item prefab.
        /// </summary>
        public static void Build(GameObject manager, GameManager.App app)
        {
            Splash(manager);
            MainMenu(manager);
            ParentalControl(manager, app);
            HeaderBar(manager);
            FullVersionOverlay(manager);
            LegalInformation(manager);
            DifficultySelection(manager);
            // The ingame module screen only needs its controller, no children.
            Screen<IngameModuleScreen>("ScreenIngameModule", manager).Add<IngameModuleScreenController>();
            // An input-blocking screen without a controller.
            Screen<DisableIngameInputScreen>("DisableIngameInputScreen", manager);
            Result(manager);
            Shop(manager);
            ConstructionModule(manager);
            Module3Tutorial(manager);
            // Screens listed here are made with Obj directly because their component is added by
            // Type rather than as a type argument; the entry is created hidden and added like the
            // others.
            foreach (var (name, type) in new[]
            {
                ("RatingScreen", typeof(RatingScreen)),
            })
                Obj(name, manager, false).Add(type);
        }

        static void ConstructionModule(GameObject manager)
        {
            GameObject screen = Screen<ConstructionModuleScreen>("ScreenConstructionModule", manager);
            // The controller is added inline and its ClearConstruction method is the button's
            // action.
            Button("ClearButton", screen, screen.Add<ConstructionModuleScreenController>().ClearConstruction);
        }

        /// <summary>The shop: a scroll view with its two scroll buttons for each kind of item, the
        /// payment overlay with a coin for each type, and the container the bought item flies in.</summary>
        static void Shop(GameObject manager)
        {
            GameObject screen = Screen<ShopScreen>("ShopScreen", manager);
            // One item prefab is shared by both scroll views.
            GameObject item = ShopItem();
            var views = new System.Collections.Generic.List<ShopScrollView>();
            // Two passes: buildings, then decorations, each with its own view, list container and
            // element-type filter.
            foreach (var (kind, type) in new[] { ("Buildings", ConstructElementType.Building), ("Decorations", ConstructElementType.Decoration) })
            {
                GameObject view = Obj(kind + "ScrollView", screen);
                var scrollRect = view.Add<ScrollRect>();
                var shopView = view.Add<ShopScrollView>("container", Obj(kind + "List", view), "inventoryElementPrefab", item, "shownElementType", type);
                views.Add(shopView);
                // The left button decreases the scroll position, the right one increases it.
                foreach (var (side, mode) in new[] { ("Left", ScrollButtonMode.Decrease), ("Right", ScrollButtonMode.Increase) })
                {
                    // Each scroll button knows both its ScrollRect and its ShopScrollView.
                    var scroll = Obj(kind + "Scroll" + side, view).Add<Lorvatia.Menu.ScrollButton>("scrollButtonMode", mode, "scrollRect", scrollRect, "shopScrollView", shopView);
                    scroll.gameObject.Add<Image>();
                    scroll.gameObject.Add<UnityEngine.UI.Button>().onClick.AddListener(scroll.Scroll);
                }
            }
            // Created before the controller, because the controller's fields refer to it and to
            // its cost text.
            GameObject overlay = Obj("ConfirmPaymentOverlay", screen);
            var controller = screen.Add<ShopScreenController>("tweenContainer", Obj("TweenContainer", screen), "confirmPaymentOverlay", overlay,
                "confirmPaymentOverlayCostText", Label<Text>("CostText", overlay), "shopScrollViews", views);
            // The field and object names are built from the coin name, e.g. "owl" gives the field
            // "owlThaler" and the object "PayOwlThaler".
            foreach (string coin in new[] { "mouse", "owl", "rabbit", "bee" })
                Set(controller, coin + "Thaler", Obj("Pay" + char.ToUpper(coin[0]) + coin.Substring(1) + "Thaler", overlay));
            // Accept and decline both act on the same controller.
            Button("AcceptPaymentButton", overlay, controller.AcceptPayment);
            Button("DeclinePaymentButton", overlay, controller.DeclinePayment);
        }

        /// <summary>A shop entry, kept outside the scenes: the piece's image, a background and a price
        /// for each kind, a coin for each type; a tap opens the full-version overlay.</summary>
        static GameObject ShopItem()
        {
            // Kept under Boot.Prefabs, so Boot.Build must have assigned it.
            GameObject item = Obj("ShopItem", Boot.Prefabs);
            var element = item.Add<InventoryUIElement>("buildingBackground", Obj("BuildingBackground", item), "decorationBackground", Obj("DecorationBackground", item),
                "elementImage", Obj("ElementImage", item).Add<UnityGameBase.Core.XUI.Image>(),
                "amountBuildingBackground", Obj("BuildingPriceBackground", item), "amountDecorationBackground", Obj("DecorationPriceBackground", item),
                "amountBuildingText", Label<Text>("BuildingPrice", item), "amountDecorationText", Label<Text>("DecorationPrice", item));
            // For "bee" this sets the field "beeThalerObject" to the child "PriceBeeThaler".
            foreach (string coin in new[] { "mouse", "owl", "rabbit", "bee" })
                Set(element, coin + "ThalerObject", Obj("Price" + char.ToUpper(coin[0]) + coin.Substring(1) + "Thaler", item));
            item.Add<Image>();
            // Tapping the item calls ClickedElement on its InventoryUIElement.
            item.Add<UnityEngine.UI.Button>().onClick.AddListener(element.ClickedElement);
            return item;
        }

        static void DifficultySelection(GameObject manager)
        {
            GameObject screen = Screen<DifficultySelectionScreen>("ScreenDifficultySelection", manager);
            // The three difficulty buttons each call their own select method.
            var controller = screen.Add<DifficultySelectionScreenController>();
            Button("EasyButton", screen, controller.SelectEasyDifficulty);
            Button("MediumButton", screen, controller.SelectMediumDifficulty);
            Button("HardButton", screen, controller.SelectHardDifficulty);
        }

        /// <summary>The result screen: four coins, each an animator whose reveal ends in the animation
        /// events that play the coin sound (gold coins only) and move on to the next coin.</summary>
        static void Result(GameObject manager)
        {
            GameObject screen = Screen<ResultScreen>("ResultScreen", manager);
            var controller = screen.Add<ResultScreenController>();
            // For "hare" the fields filled are "hareThaler", "hareThalerGold" and
            // "hareThalerGrey".
            foreach (string coin in new[] { "mouse", "owl", "hare", "bee" })
            {
                GameObject thaler = Obj(char.ToUpper(coin[0]) + coin.Substring(1) + "Thaler", screen);
                Obj("Image", thaler).Add<UnityGameBase.Core.XUI.Image>();
                thaler.Add<PlayNextThalerAnimation>();
                thaler.Add<PlayThalerSound>();
                var animator = thaler.Add<Animator>();
                // Variants 0, 1 and 2 each get the move-on event at 0.5; only variants 1 and 2
                // also get PlayAudio at 0.3, so their sound starts before the next coin.
                for (int variant = 0; variant <= 2; variant++)
                {
                    if (variant > 0) animator.AddEvent("Variant=" + variant, 0.3f, "PlayAudio");
                    animator.AddEvent("Variant=" + variant, 0.5f, "PlayNextAntimation");
                }
                // The coin object and its gold and grey sprites go into three controller fields
                // named after the coin.
                Set(controller, coin + "Thaler", thaler);
                Set(controller, coin + "ThalerGold", Sprite(coin + "ThalerGold"));
                Set(controller, coin + "ThalerGrey", Sprite(coin + "ThalerGrey"));
            }
            // Close, repeat and shop each call their own controller method.
            Button("ResultCloseButton", screen, controller.ClickedClose);
            Button("ResultRepeatButton", screen, controller.ClickedRepeat);
            Button("ResultShopButton", screen, controller.ClickedShop);
        }

        /// <summary>The clock tutorial: a clock face with numbers, circles and hand handles, the chain
        /// whose steps are animator states (each sends the events that start its voice and end the
        /// step), per difficulty and, on Medium, per pronunciation; and the skip button.</summary>
        static void Module3Tutorial(GameObject manager)
        {
            // The tutorial screen.
            GameObject screen = Screen<Module3TutorialScreen>("Module3TutorialScreen", manager);
            GameObject face = Obj("TutorialClock", screen);
            GameObject steps = Obj("TutorialSteps", screen);
            var animator = steps.Add<Animator>();
            // Each of the six states sends AnimationStarted at 0.1 and AnimationFinished at 1.5;
            // these are the animation names the chain data below refers to.
            foreach (string state in new[] { "Instruction", "HourHandle", "MinuteHandle", "Quarters", "Digital1", "Digital2" })
            {
                animator.AddEvent(state, 0.1f, "AnimationStarted");
                animator.AddEvent(state, 1.5f, "AnimationFinished");
            }
            // Made before the controller because its animator is passed as finishButtonAnimator.
            GameObject skip = Obj("SkipButton", screen);
            // The face gets Number1 to Number12, two circles and two hand images. Easy and hard
            // each have two steps; the two medium chains share the MinuteHandle step and differ
            // only in the audio of the Quarters step.
            var controller = screen.Add<Module3TutorialScreenController>(
                "numberObjects", Enumerable.Range(1, 12).Select(n => Obj("Number" + n, face)).ToList(),
                "circleObjects", new List<GameObject> { Obj("HourCircle", face), Obj("MinuteCircle", face) },
                "handleObjects", new[] { "HourHandle", "MinuteHandle" }.Select(n => Obj(n, face).Add<UnityGameBase.Core.XUI.Image>()).ToList(),
                "fullHour", Obj("FullHour", face), "halfAnHour", Obj("HalfAnHour", face),
                "animationAndAudioChain", steps.Add<AnimationAndAudioChain>("animator", animator), "finishButtonAnimator", skip.Add<Animator>(),
                "easyChainData", Steps((AudioFile.Module3_TutorialInstruction, "Instruction"), (AudioFile.Module3_TutorialHourHandle, "HourHandle")),
                "mediumEastGermanyChainData", Steps((AudioFile.Module3_TutorialMinuteHandle, "MinuteHandle"), (AudioFile.Module3_IntroTutorial_Medium_OstDeutsch, "Quarters")),
                "mediumWestGermanyChainData", Steps((AudioFile.Module3_TutorialMinuteHandle, "MinuteHandle"), (AudioFile.Module3_IntroTutorial_Medium_WestDeutsch, "Quarters")),
                "hardChainData", Steps((AudioFile.Module3_TutorialDigital1, "Digital1"), (AudioFile.Module3_TutorialDigital2, "Digital2")));
            skip.Add<Image>();
            // Tapping skip calls SkipClicked.
            skip.Add<Button>().onClick.AddListener(controller.SkipClicked);
        }

        /// <summary>
        /// Turns audio/animation pairs into chain data, keeping the given order.
        /// </summary>
        static List<AnimationAndAudioData> Steps(params (AudioFile audio, string animation)[] steps)
        {
            return steps.Select(s => new AnimationAndAudioData { AudioFile = s.audio, AnimationName = s.animation }).ToList();
        }

        /// <summary>
        /// Every screen is created hidden under the manager with its screen component T; the object
        /// is returned so the caller can add the controller and children.
        /// </summary>
        static GameObject Screen<T>(string name, GameObject manager) where T : BaseScreen
        {
            GameObject screen = Obj(name, manager, false);
            screen.Add<T>();
            return screen;
        }

        static void Splash(GameObject manager)
        {
            GameObject screen = Screen<SplashScreen>("SplashScreen", manager);
            screen.Add<SplashScreenController>();
            GameObject art = Obj("SplashAnimation", screen);
            // The splash animation holds two animators, one per character.
            art.Add<SplashScreenAnimationController>("soltadorAnimator", Obj("SplashSoltador", art).Add<Animator>(),
                "catAnimator", Obj("SplashCat", art).Add<Animator>());
        }

        /// <summary>The menu screen with the parental gate: a question, the answer field, OK and Back.</summary>
        static void MainMenu(GameObject manager)
        {
            // Named "MainMenu", the name MainMenu.Build uses to find it.
            GameObject screen = Screen<MainMenuScreen>("MainMenu", manager);
            // The controller sits on a child while the animator sits on the screen object, which
            // is why the scene builder searches children for the controller.
            var menu = Obj("MainMenuScreenController", screen).Add<MainMenuScreenController>("animator", screen.Add<Animator>());
            GameObject gate = Obj("ParentalControlPasswordOverlay", screen);
            // The question field gets the label's GameObject, not the text component.
            var password = gate.Add<ParentalControlPasswordController>("parentalControlPasswordConfig",
                Resources.Load<ParentalControlPasswordConfiguration>("ParentalControlPasswordConfiguration"),
                "question", Label<LocalizedTextComponent>("Question", gate).gameObject);
            GameObject answer = Obj("Answer", gate);
            answer.Add<UnityGameBase.Core.XUI.InputField>();
            Set(password, "answerInput", answer);
            // The OK button is given both actions, input validation and then the parental area.
            Set(password, "validateButton", Button("ValidateButton", gate, password.ValidateInput, menu.GoToParentalControlArea));
            Set(password, "backButton", Button("GateBackButton", gate, menu.DeActivateParentalControlPasswordOverlay));
            // The menu controller keeps both the gate controller and the overlay object, so it can
            // show and hide the gate.
            Set(menu, "parentalControlPasswordController", password);
            Set(menu, "parentalControlPasswordOverlay", gate);
        }

        /// <summary>The parents' area: a tab per topic of the app and a content panel for each.</summary>
        static void ParentalControl(GameObject manager, GameManager.App app)
        {
            GameObject screen = Screen<ParentalControlScreen>("ParentalControlScreen", manager);
            GameObject tabs = Obj("Tabs", screen);
            // Four tabs; only Information has showOnStart set.
            foreach (TabId tab in new[] { TabId.Information, TabId.Timelimit, TabId.Clocks, TabId.Apps })
            {
                GameObject button = Obj(tab + "Tab", tabs);
                // All tabs share the same tracking part and the active colour (1, 0.8, 0.2).
                var element = button.Add<TabNavigationElement>("tabId", tab, "tabBackgroundImage", button.Add<Image>(),
                    "showOnStart", tab == TabId.Information, "trackingEventPart", Lorvatia.Tracking.TrackingEventPart.ParentalControl,
                    "tabActiveColor", new Color(1f, 0.8f, 0.2f, 1f));
                // Tapping a tab calls its ShowTab.
                button.Add<UnityEngine.UI.Button>().onClick.AddListener(element.ShowTab);
            }

            // The information panel gets fixed German text.
            Content("Information", screen).Add<Text>().text = "Informationen für Eltern";

            GameObject limit = Content("Timelimit", screen);
            // Made with a RectTransform directly instead of Obj; the slider goes up to 120 in
            // whole steps.
            var slider = new GameObject("TimeLimitSlider", typeof(RectTransform)).Add<UnityGameBase.Core.XUI.Slider>("maxValue", 120f, "wholeNumbers", true);
            // Passing false keeps the slider's local values instead of its world position.
            slider.transform.SetParent(limit.transform, false);
            ((RectTransform)slider.transform).sizeDelta = new Vector2(120, 10);
            // The screen controller reads the slider and writes the time-limit text.
            screen.Add<ParentalControlScreenController>("timeLimitForLockDownSlider", slider,
                "timeLimitForLockDownText", Label<LocalizedTextComponent>("TimeLimitText", limit));
            // The toggle sits 20 units below the panel's origin.
            GameObject toggle = Obj("ToggleTimeLimit", limit).At(0, -20);
            var activation = toggle.Add<ToggleTimeLimitActivation>("text", Label<Text>("Label", toggle), "highlight", Obj("Highlight", toggle));
            toggle.Add<Image>();
            // Tapping the toggle calls ChangeIsCountingForLockdown.
            toggle.Add<UnityEngine.UI.Button>().onClick.AddListener(activation.ChangeIsCountingForLockdown);

            // The Clocks panel exists only in the clock app, though the Clocks tab is built for
            // both.
            if (app == GameManager.App.App1Clock)
            {
                GameObject clocks = Content("Clocks", screen);
                // One button each for East and West German, each with its own highlight.
                foreach (AudioPronounciation pronunciation in new[] { AudioPronounciation.EastGerman, AudioPronounciation.WestGerman })
                {
                    GameObject button = Obj(pronunciation + "Button", clocks);
                    var change = button.Add<AudioPronounciationChangeButton>("audioPronounciation", pronunciation, "backgroundHighlight", Obj("Highlight", button));
                    button.Add<Image>();
                    button.Add<UnityEngine.UI.Button>().onClick.AddListener(change.ChangeAudioPronounciation);
                }
            }

            // Each app's panel opens its web page through one OpenUrl component.
            GameObject apps = Content("Apps", screen);
            var openUrl = apps.Add<OpenUrl>();
            Button("MoreAppsLink", apps, () => openUrl.OpenWebUrl("https://www.example.com/apps"));
        }

        /// <summary>
        /// Content panels are named id + "Content" and carry the same id string, e.g. "Timelimit"
        /// gives "TimelimitContent".
        /// </summary>
        static GameObject Content(string id, GameObject screen)
        {
            GameObject content = Obj(id + "Content", screen);
            content.Add<TabContent>("contentId", id);
            return content;
        }

        static void HeaderBar(GameObject manager)
        {
            GameObject screen = Screen<HeaderBarScreen>("HeaderBarScreen", manager);
            GameObject bar = Obj("HeaderBarScreenController", screen);
            var controller = bar.Add<HeaderBarScreenController>("animator", screen.Add<Animator>());
            GameObject thalers = Obj("ThalerContainer", bar);
            // Four coin displays, each with sprite, image and amount text.
            foreach (AchievementThaler thaler in new[] { AchievementThaler.Mouse, AchievementThaler.Owl, AchievementThaler.Hare, AchievementThaler.Bee })
            {
                GameObject display = Obj(thaler + "Thaler", thalers);
                display.Add<ThalerDisplay>("thalerType", thaler, "thalerSprite", Sprite(thaler + "Thaler"),
                    "imageObject", Obj("Image", display).Add<UnityEngine.UI.Image>(), "textObject", Label<Text>("Amount", display));
                // The clip name is built as "ThalerInfo_" + coin, e.g. ThalerInfo_Owl; Enum.Parse
                // throws if AudioFile has no such member.
                display.Add<PlayAudioClickThaler>("audioFile", Enum.Parse<AudioFile>("ThalerInfo_" + thaler));
            }
            // The container and every header button are stored in controller fields.
            Set(controller, "thalerContainer", thalers);
            Set(controller, "backButton", Button("BackButton", bar, controller.GoToBack));
            Set(controller, "tutorialButton", Button("TutorialButton", bar, controller.ShowTutorial));
            Set(controller, "taskButton", Button("TaskButton", bar, controller.ShowTask));
            Set(controller, "shopButton", Button("ShopButton", bar, controller.GoToShop));
            Set(controller, "constructButton", Button("ConstructButton", bar, controller.GoToConstruct));
            Set(controller, "vocabularyBookButton", Button("VocabularyBookButton", bar, controller.GoToVocabularyBook));
            Set(controller, "parentalControlButton", Button("HeaderParentalControlButton", bar));
            // The overlay is looked up when the button is tapped, so it is found even though
            // FullVersionOverlay is built after HeaderBar.
            Set(controller, "fullVersionButton", Button("HeaderFullVersionButton", bar, () => ScreenManager.Instance.GetScreen<FullVersionOverlay>("FullVersionOverlay").Show()));
        }

        static void FullVersionOverlay(GameObject manager)
        {
            // The full-version overlay.
            GameObject screen = Screen<FullVersionOverlay>("FullVersionOverlay", manager);
            var controller = screen.Add<FullVersionOverlayController>();
            var link = screen.Add<FullVersionLink>();
            // Both store buttons open their link, then hide the overlay.
            Button("PlayStoreButton", screen, link.GoToFullVersionPlayStore, controller.HideScreen);
            Button("AmazonAppShopButton", screen, link.GoToFullVersionAmazonAppShop, controller.HideScreen);
            Button("CloseButton", screen, controller.HideScreen);
        }

        static void LegalInformation(GameObject manager)
        {
            GameObject screen = Screen<LegalInformationScreen>("LegalInformationScreen", manager);
            GameObject scroll = Obj("ScrollView", screen);
            var scrollRect = scroll.Add<ScrollRect>();
            // The scroll view gets a vertical scrollbar.
            scrollRect.verticalScrollbar = Obj("Scrollbar", scroll).Add<Scrollbar>();
            var controller = screen.Add<LegalInformationScreenController>("scrollRect", scrollRect);
            Label<Text>("LegalText", scroll, "Impressum und Datenschutz");
            var openUrl = screen.Add<OpenUrl>();
            // The mail and web links go through one OpenUrl component on the screen.
            Button("EmailLink", scroll, () => openUrl.OpenEmailUrl("info@app-support.example"));
            Button("WebLink", scroll, () => openUrl.OpenWebUrl("https://www.example.com/datenschutz"));
            // Holds one link per platform and opens the one for the running platform.
            var platformLink = Obj("PlatformLink", scroll).Add<OpenSystemSpecificLink>("androidUrl", "https://play.google.com/store/apps/developer?id=EXAMPLE",
                "iosUrl", "https://apps.apple.com/developer/id0000000000");
            platformLink.gameObject.Add<UnityEngine.UI.Image>();
            platformLink.gameObject.Add<UnityEngine.UI.Button>().onClick.AddListener(platformLink.OpenSpecificUrl);
        }
    }
}
