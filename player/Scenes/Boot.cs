// The first scene: the objects kept across loads (the game with its managers, the screens under the
// ScreenManager, the timer animator, the camera) and the prefabs, kept outside the scenes.
using System;
using System.Globalization;
using System.Linq;
using Lorvatia;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using Lorvatia.Module;
using Lorvatia.Tracking;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using static Player.Kit;

namespace Player.Scenes
{
    /// <summary>
    /// Boot runs once per start for either app and leaves the camera, the prefab root and the root
    /// of managers alive across scene loads; the scene builders (MainMenu, Screens,
    /// ShopAndConstruction) rely on what it creates.
    /// </summary>
    public static class Boot
    {
        /// <summary>
        /// Assigned at the start of Build and read later by GameServicePrefab,
        /// ShopAndConstruction.Prefabs and Screens.ShopItem, which all parent their prefabs to it,
        /// so Build must run before any of them; a second Build call would replace the reference
        /// with a new root.
        /// </summary>
        public static GameObject Prefabs;

        public static void Build(GameManager.App app)
        {
            // The per-app resource folder, prefixed to every configuration loaded below that
            // differs between the apps (achievements, main menu, shop); the rating configuration
            // is loaded from the resource root for both apps.
            string folder = Assets.Folder(app);
            // Created first because later steps in this method attach prefabs to it, and made with
            // the same false third argument that Screens uses for its hidden screens.
            Prefabs = Obj("Prefabs", null, false);
            UnityEngine.Object.DontDestroyOnLoad(Prefabs);

            GameObject camera = Obj("Main Camera");
            // The "MainCamera" tag is what Camera.main looks up.
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            // At z = -10 the camera sits in front of sprites placed at z = 0 and looks along +z
            // toward them.
            camera.transform.position = new Vector3(0, 0, -10);
            UnityEngine.Object.DontDestroyOnLoad(camera);

            GameObject root = Obj("SoltadorLearningApps");
            root.Add<SoltadorLearningApps>();
            // The tracking controller starts with both of its serialized arrays empty.
            var tracking = Obj("TrackingController", root).Add<TrackingController>("partArray", new TrackingEventPart[0], "nameArray", new string[0]);
            var rating = Obj("RatingManager", root).Add<RatingManager>("configuration", Resources.Load<RatingScreenConfiguration>("RatingScreenConfiguration"));
            // Any app value other than App1Clock falls through to the App2 data, here and in
            // GameServicePrefab.
            bool clock = app == GameManager.App.App1Clock;
            // Both arrays are taken from the same app's module class, so the configuration ids and
            // the paths given to the manager always belong to one app.
            var config = Obj("ConfigurationManager", root).Add<ConfigurationManager>("enumArray", clock ? App1Modules.ConfigIds : App2Modules.ConfigIds,
                "configArray", clock ? App1Modules.ConfigPaths : App2Modules.ConfigPaths);
            // ShopAndConstruction.Prefabs also registers the pieces and builds the inventory card,
            // so it has to run after Prefabs is set.
            Obj("InventoryManager", root).Add<InventoryManager>("constructElementPrefabs", ShopAndConstruction.Prefabs(Prefabs));
            // The GameManager receives the tracking, rating and configuration managers created
            // just above, so those three must exist first; its game service prefab is built on the
            // spot.
            Obj("GameManager", root).Add<GameManager>("_id", app, "GameServicePrefab", GameServicePrefab(app, folder),
                "trackingController", tracking, "ratingManagerInstance", rating, "configManagerInstance", config);

            Obj("AchievementManager", root).Add<AchievementManager>("configuration", Resources.Load<AchievementConfiguration>(folder + "/AchievementConfiguration"));

            GameObject timer = Obj("SoltadorTimerAnimator", root);
            timer.Add<Animator>();
            timer.Add<SoltadorTimerAnimator>();
            // A localized text child of the timer animator.
            Label<LocalizedTextComponent>("TimerText", timer);

            GameObject screens = Obj("ScreenManager", root);
            screens.Add<ScreenManager>();
            // Built last, once the managers exist; the shop item prefab made inside it is also
            // placed under Prefabs.
            Screens.Build(screens, app);
        }

        /// <summary>The app's game service beside its audio controller, whose sources play each
        /// category and whose files map every audio file to a placeholder clip of that name.</summary>
        static GameObject GameServicePrefab(GameManager.App app, string folder)
        {
            // The game service is a child of the prefab root, not of the manager root.
            GameObject prefab = Obj("GameService", Prefabs);
            // One child AudioSource per category, named after it: Voice, Effect and Music, in that
            // order.
            var sources = new[] { AudioCategory.Voice, AudioCategory.Effect, AudioCategory.Music }
                .Select(c => new AudioSourceMapping { audioCategory = c, audioSource = Obj(c.ToString(), prefab).Add<AudioSource>() }).ToList();
            if (app == GameManager.App.App1Clock)
            {
                // Every AudioFile value except INVALID gets exactly one mapping holding one
                // placeholder clip named like the value, so a new enum value gets a mapping with
                // no change here.
                var files = Enum.GetValues(typeof(AudioFile)).Cast<AudioFile>().Where(f => f != AudioFile.INVALID)
                    .Select(f => new AudioFileMapping { audioFile = f, audioClips = { AudioClip.Placeholder(f.ToString()) } }).ToList();
                // Only the clock app's controller receives the table of spoken times.
                prefab.Add<App1AudioController>("audioSources", sources, "audioFiles", files, "audioTimeValues", TimeValues());
                prefab.Add<Scripts.App1Uhrzeit.Game.App1GameService>("mainMenuConfiguration", Resources.Load<MainMenuConfiguration>(folder + "/MainMenuConfiguration"),
                    "shopConfiguration", Resources.Load<ShopConfiguration>(folder + "/ShopConfiguration"));
            }
            else
            {
                var files = Enum.GetValues(typeof(App2AudioFile)).Cast<App2AudioFile>().Where(f => f != App2AudioFile.INVALID)
                    .Select(f => new App2AudioFileMapping { audioFile = f, audioClips = { AudioClip.Placeholder(f.ToString()) } }).ToList();
                prefab.Add<App2AudioController>("audioSources", sources, "audioFiles", files);
                prefab.Add<Scripts.App2English.Game.App2GameService>("mainMenuConfiguration", Resources.Load<MainMenuConfiguration>(folder + "/MainMenuConfiguration"),
                    "shopConfiguration", Resources.Load<ShopConfiguration>(folder + "/ShopConfiguration"));
            }
            return prefab;
        }

        /// <summary>Every quarter hour from 1:00 to 12:45 with a digital clip; full and half hours
        /// are said alike everywhere (a general clip), quarters in East or West German.</summary>
        static AudioTimeValue TimeValues()
        {
            // Range(4, 48) yields q = 4 to 51, and q / 4 gives 1.0, 1.25, ... 12.75, 48 values;
            // for example q = 5 gives 1.25 and q = 51 gives 12.75.
            var mappings = Enumerable.Range(4, 48).Select(q => q / 4f).Select(t =>
            {
                // InvariantCulture writes a point as decimal separator whatever the device
                // culture, so t = 1.25 gives "Time_1.25".
                string name = "Time_" + t.ToString(CultureInfo.InvariantCulture);
                // Quarter values are exact in binary floating point, so the remainder is exactly 0
                // for full and half hours (1.5 % 0.5 = 0) and 0.25 for quarters (1.25 % 0.5 =
                // 0.25).
                bool regional = t % 0.5f != 0;
                return new AudioTimeValueMapping
                {
                    timeValue = t, digitalPronounciation = AudioClip.Placeholder(name + "_Digital"),
                    generalPronounciation = regional ? null : AudioClip.Placeholder(name),
                    eastGermanPronounciation = regional ? AudioClip.Placeholder(name + "_East") : null,
                    westGermanPronounciation = regional ? AudioClip.Placeholder(name + "_West") : null,
                };
            }).ToList();
            var times = new AudioTimeValue();
            // The list is stored in the "audioTimes" field through Set rather than through an
            // initializer.
            Set(times, "audioTimes", mappings);
            return times;
        }
    }
}
