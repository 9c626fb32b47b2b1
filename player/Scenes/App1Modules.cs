// The App1 exercise module scenes: sorting time cards, choosing the clock, setting the clock with
// its tutorial and sandbox.
using System.Collections.Generic;
using System.Linq;
using Lorvatia;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using Lorvatia.Module;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Player.Kit;

namespace Player.Scenes
{
    public static class App1Modules
    {
        /// <summary>The module configurations the ConfigurationManager loads, by id, and their Resources paths.</summary>
        public static readonly ModuleConfigId[] ConfigIds = { ModuleConfigId.Module1, ModuleConfigId.Module2, ModuleConfigId.Module3 };
        public static readonly string[] ConfigPaths = { "App1/Module1Configuration", "App1/Module2Configuration", "App1/Module3Configuration" };

        /// <summary>Registers the builders of the module scenes.</summary>
        public static void Register(GameManager.App app)
        {
            SceneManager.Register("SceneApp1Module1", CardSort);
            SceneManager.Register("SceneApp1Module2", ClockChoice);
            SceneManager.Register("SceneApp1Module3", InputTime);
            SceneManager.Register("Module3TutorialScene", () => Obj("Module3TutorialSceneController").Add<Module3TutorialSceneController>());
            SceneManager.Register("SceneApp1Module3Sandbox", Sandbox);
        }

        /// <summary>Module 1: per difficulty a row of draggable cards (3, 4, 5) under a row of magnets,
        /// the slot template a card left beside the magnets returns to, and the zoom of a tapped card.</summary>
        static void CardSort()
        {
            GameObject module = Obj("Module");
            var fields = new List<object> { "ModuleConfigId", ModuleConfigId.Module1, "cardSlotTemplate", SlotTemplate() };
            string[] levels = { "Easy", "Medium", "Hard" };
            for (int level = 0; level < 3; level++)
            {
                GameObject cards = Obj(levels[level] + "Cards"), bar = Obj(levels[level] + "Bar");
                for (int i = 0; i < level + 3; i++)
                {
                    float x = (i - (level + 2) / 2f) * 2.5f;
                    GameObject card = SpriteObj(levels[level] + "Card" + (i + 1), cards).At(x, -3);
                    card.Add<DragCard>("cardFailHightlight", Obj("FailHighlight", card, false));
                    card.Add<DragAndDropHandler>("snapToMagnets", true, "dropToOriginWhenNotSnapped", true);
                    card.Add<ClickHandler>();
                    card.Add<Rigidbody2D>().isKinematic = true;
                    GameObject magnet = Obj(levels[level] + "Magnet" + (i + 1), bar).At(x, 1);
                    magnet.Add<BoxCollider2D>().isTrigger = true;
                    magnet.Add<Magnet>("parentGameObject", magnet);
                }
                string key = levels[level].ToLowerInvariant();
                fields.AddRange(new object[] { key + "DragCardParent", cards, key + "DropBarParent", bar });
            }
            GameObject zoom = Obj("CardZoomDisplay", null, false);
            GameObject close = SpriteObj("ZoomBackground", zoom);
            close.Add<ClickHandler>();
            GameObject zoomed = Obj("ZoomedCard", zoom).At(0, 0.5f);
            zoomed.Add<SpriteRenderer>();
            module.Add<ZoomingController>("CardZoomDisplay", zoom, "DeactivateZoomObject", close, "ZoomedInObject", zoomed.Add<BaseCard>());
            module.Add<DraggingController>();
            module.Add<ModuleDragCardSort>(fields.ToArray());
        }

        static GameObject SlotTemplate()
        {
            Transform known = Boot.Prefabs.transform.Find("CardSlot");
            if (known != null) return known.gameObject;
            GameObject slot = Obj("CardSlot", Boot.Prefabs);
            slot.Add<BoxCollider2D>().isTrigger = true;
            slot.Add<CardSlot>();
            return slot;
        }

        /// <summary>Module 2: the card (also draggable onto a clock's magnet) and three clocks that show
        /// their picture on Easy and an analogue face on Medium and Hard.</summary>
        static void ClockChoice()
        {
            GameObject module = Obj("Module");
            GameObject card = SpriteObj("ClockCard", null).At(0, 3);
            card.Add<ClockCard>();
            card.Add<DragAndDropHandler>("snapToMagnets", true, "dropToOriginWhenNotSnapped", true);
            card.Add<Rigidbody2D>().isKinematic = true;
            var clocks = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                GameObject clock = Obj("Clock" + (i + 1)).At(i * 3 - 3, -1);
                clock.Add<SpriteRenderer>();
                clock.Add<BoxCollider2D>().isTrigger = true;
                SetTimeForAnalogueClock face = Face("Face", clock);
                clock.Add<Clock>("setTimeForClockMedium", face, "setTimeForClockHard", face);
                clock.Add<ClockClickHandler>("clockGameObject", clock);
                clock.Add<Magnet>("parentGameObject", clock);
                clocks.Add(clock);
            }
            module.Add<ModuleMultipleChoiceClocks>("ModuleConfigId", ModuleConfigId.Module2, "cardObject", card, "clockObjects", clocks);
        }

        /// <summary>Module 3: the clock manager beside the module, the time card with its analogue and
        /// digital faces, the analogue and digital input clocks, the finish button and the bear.</summary>
        static void InputTime()
        {
            GameObject module = Obj("Module");
            module.Add<ClockManager>();
            GameObject card = SpriteObj("TimeCard", null).At(-5, 2);
            card.Add<ClockTimeCard>("analogueClock", Face("CardAnalogueClock", card), "digitalClock", DigitalFace("CardDigitalClock", card));
            GameObject finish = FinishButton();
            module.Add<ModuleInputTime>("ModuleConfigId", ModuleConfigId.Module3, "cardObject", card, "finishedButtonObject", finish,
                "analogClock", AnalogInput(), "digitalClock", DigitalInput(), "finishButtonAnimator", finish.GetComponent<Animator>(),
                "bearGlowAnimator", Obj("Bear").At(5, 2).Add<Animator>());
            Readout();
        }

        /// <summary>The free play after the tutorial: the module 3 clocks, background clocks that follow
        /// the time, the day and night background, and the intro voice per difficulty.</summary>
        static void Sandbox()
        {
            GameObject sandbox = Obj("Sandbox");
            var manager = sandbox.Add<ClockManager>();
            GameObject background = Obj("Background");
            background.Add<Animator>();
            var night = Obj("Night", background).Add<SpriteRenderer>();
            AnalogClock analog = AnalogInput();
            GameObject finish = FinishButton();
            sandbox.Add<ModuleInputTimeSandbox>("clockManager", manager, "finishedButtonObject", finish, "analogClock", analog,
                "littleHandHandler", analog.GetComponentInChildren<DragAndDropLittleHandHandler>(), "digitalClock", DigitalInput(),
                "analogueBackgroundClock", Face("BackgroundAnalogueClock", null), "digitalBackgroundClock", DigitalFace("BackgroundDigitalClock", null),
                "easyIntroAudios", new List<AudioFile> { AudioFile.Module3_IntroTutorial_End },
                "mediumIntroAudios", new List<AudioFile> { AudioFile.Module3_IntroTutorial_End },
                "hardIntroAudios", new List<AudioFile> { AudioFile.Module3_IntroTutorial_End_2 },
                "finishButtonAnimator", finish.GetComponent<Animator>(), "bearGlowAnimator", Obj("Bear").At(5, 2).Add<Animator>(),
                "backgroundAnimationController", background.Add<BackgroundAnimationController>("backgroundNightRenderer", night));
            Readout();
        }

        static GameObject FinishButton()
        {
            GameObject finish = SpriteObj("FinishButton", null).At(5, -3);
            finish.Add<ClickHandler>();
            finish.Add<Animator>();
            return finish;
        }

        /// <summary>The time the clock manager announces, as text.</summary>
        static void Readout()
        {
            GameObject readout = Obj("ClockTime").At(0, 3);
            readout.Add<TextMesh>();
            readout.Add<DigitalClockText>();
        }

        /// <summary>The analogue clock to set: the minute hand (the big hand) and the hour hand, turned
        /// by dragging around the centre; the hour hand starts at 9, the clock manager's first hour.</summary>
        static AnalogClock AnalogInput()
        {
            GameObject clock = Obj("AnalogClock");
            GameObject minute = SpriteObj("MinuteHand", clock);
            minute.Add<DragAndDropBigHandHandler>();
            GameObject hour = SpriteObj("HourHand", clock);
            hour.transform.eulerAngles = new Vector3(0, 0, 90);
            hour.Add<DragAndDropLittleHandHandler>();
            return clock.Add<AnalogClock>("bigHand", minute);
        }

        /// <summary>The digital clock to set: a digit column each for hours (0-23) and minutes (quarter
        /// hours), dragged up or down or stepped by the buttons above and below.</summary>
        static DigitalClock DigitalInput()
        {
            GameObject clock = Obj("DigitalClock");
            DigitalClockPlace hours = Place("HourPlace", clock, -1, ClockUnit.Hour, 9, Numbers("Hour_", Enumerable.Range(0, 24)));
            DigitalClockPlace minutes = Place("MinutePlace", clock, 1, ClockUnit.Minute, 0, Numbers("Minute_", Minutes));
            foreach (var (place, unit) in new[] { (hours, ClockUnit.Hour), (minutes, ClockUnit.Minute) })
                foreach (var (mode, y) in new[] { (DigitalClockButtonMode.Increase, 2f), (DigitalClockButtonMode.Decrease, -2f) })
                    SpriteObj(unit + (mode == DigitalClockButtonMode.Increase ? "Up" : "Down") + "Button", clock).At(place.transform.localPosition.x, y)
                        .Add<DigitalClockButton>("clockUnit", unit, "buttonMode", mode, "digitalClockPlace", place);
            return clock.Add<DigitalClock>();
        }

        static readonly int[] Minutes = { 0, 15, 30, 45 };

        static DigitalClockPlace Place(string name, GameObject clock, float x, ClockUnit unit, int start, List<DigitalClockPlaceNumberAndSprite> numbers)
        {
            GameObject place = Obj(name, clock).At(x, 0);
            place.Add<BoxCollider2D>();
            GameObject mask = Obj("Mask", place);
            mask.Add<MeshRenderer>();
            var rows = Enumerable.Range(1, 3).Select(i => Obj("Row" + i, place)).ToList();
            rows.ForEach(row => row.Add<SpriteRenderer>());
            return place.Add<DigitalClockPlace>("clockUnit", unit, "startIndex", start, "maskGameObject", mask,
                "numberSprites", numbers, "numberGameObjects", rows);
        }

        static List<DigitalClockPlaceNumberAndSprite> Numbers(string prefix, IEnumerable<int> numbers)
        {
            return numbers.Select(n => new DigitalClockPlaceNumberAndSprite { number = n, sprite = Sprite(prefix + n) }).ToList();
        }

        /// <summary>A clock face that shows a time by turning its hands.</summary>
        static SetTimeForAnalogueClock Face(string name, GameObject parent)
        {
            GameObject face = Obj(name, parent);
            return face.Add<SetTimeForAnalogueClock>("clockHandHours", Obj("FaceHourHand", face), "clockHandMinutes", Obj("FaceMinuteHand", face));
        }

        /// <summary>A digital face that shows a time as an hour and a minute sprite.</summary>
        static DigitalBackgroundClock DigitalFace(string name, GameObject parent)
        {
            GameObject face = Obj(name, parent);
            return face.Add<DigitalBackgroundClock>("leftNumber", Obj("FaceHours", face).Add<SpriteRenderer>(),
                "rightNumber", Obj("FaceMinutes", face).Add<SpriteRenderer>(),
                "leftNumberSprites", Numbers("Hour_", Enumerable.Range(0, 24)), "rightNumberSprites", Numbers("Minute_", Minutes));
        }
    }
}
