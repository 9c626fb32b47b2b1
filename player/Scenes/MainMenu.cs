// The main menu scene: the scene controller, the background with its scenery, the menu art and the
// module entries, the parental and legal buttons, wired to the persistent menu screen's controller.
using System;
using Lorvatia;
using Lorvatia.Configuration;
using Lorvatia.Menu;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using static Player.Kit;

namespace Player.Scenes
{
    /// <summary>
    /// MainMenu builds the main menu scene's own objects and ties them to the menu screen that Boot
    /// created and kept across loads.
    /// </summary>
    public static class MainMenu
    {
        /// <summary>
        /// Must run after Boot.Build, because the first step looks the menu screen up in
        /// ScreenManager.Instance.
        /// </summary>
        public static void Build(GameManager.App app)
        {
            // Passing true makes GetComponentInChildren also search inactive objects, needed
            // because the screen starts hidden and its controller sits on a child made by
            // Screens.MainMenu.
            var menu = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu").GetComponentInChildren<MainMenuScreenController>(true);
            Obj("MainMenuSceneController").Add<MainMenuSceneController>();

            GameObject background = Obj("MainMenuBackground");
            background.Add<Animator>();
            // Start button and logo sit side by side below the centre, both tappable.
            SpriteObj("StartButton", background).At(0, -2).Add<MainMenuButton>();
            SpriteObj("Soltador", background).At(2, -2).Add<MainMenuButton>();
            // Each Scenery call makes the object tappable and returns its animator, which becomes
            // one of the four animation fields.
            var animations = Obj("MainMenuAnimationController", background).Add<MainMenuAnimationController>(
                "bird2Anim", Scenery("Tree2", background, -4, 2), "squirrel", Scenery("Squirrel", background, -3, 0),
                "butterfly", Scenery("Butterfly", background, 3, 2), "ballonAnim", Scenery("Balloon", background, 0, 3));
            // The English app gets an extra worker animation and a doorbell.
            if (app == GameManager.App.App2English)
            {
                // Set afterwards because the worker field is only filled for App2English.
                Set(animations, "worker", Scenery("Worker", background, 4, -1));
                SpriteObj("Doorbell", background).At(5, 0).Add<MainMenuButton>();
            }
            GameObject cat = Obj("Cat", background).At(-5, -2);
            var catAnimator = cat.Add<Animator>();
            // Each of the four cat triggers gets an animation event at 0.5 that calls PlayAudio.
            foreach (string trigger in new[] { "TriggerCatIdle", "TriggerCatBlink", "TriggerCatTail", "TriggerDefault" })
                catAnimator.AddEvent(trigger, 0.5f, "PlayAudio");
            cat.Add<CatAnimationController>();
            // A 3D box collider on a child of the cat.
            Obj("CatObject", cat).Add<BoxCollider>();

            Obj("MenuCustomizer").Add<MenuCustomizer>("AppScriptableObject", Resources.Load<MenuConfiguration>(Assets.Folder(app) + "/MenuConfiguration"));
            GameObject backgroundImage = Obj("BackgroundImage", background);
            backgroundImage.Add<SpriteRenderer>().sprite = Sprite("MenuBackground");
            // Tells the replacer which menu sprite slot this image is.
            backgroundImage.Add<MenuImageReplacer>("spriteID", MenuSpriteID.Background);

            GameObject entries = Obj("ModuleEntries");
            // Three entries with ModuleIndex 0, 1 and 2.
            for (int i = 0; i < 3; i++)
            {
                // Only the second entry (i = 1) opens module 2; entries 0 and 2 show the
                // full-version overlay. The cast gives the conditional a common delegate type for
                // the two method groups.
                Action open = i == 1 ? menu.GoToModule2 : (Action)menu.ShowFullVersionOverlay;
                GameObject entry = Button("ModuleEntry" + (i + 1), entries, open);
                // The ModuleUpdater type is resolved by its assembly-qualified name at run time.
                entry.Add(Type.GetType("Assets.Scripts.Screens.ModuleUpdater, LearningApps"), "ModuleIndex", i);
                Label<Text>("Label", entry);
            }
            // The parental button opens the parental area directly, while the controller keeps a
            // reference to it.
            Set(menu, "parentalControlButton", Button("ParentalControlButton", entries, menu.GoToParentalControlArea));
            Button("LegalInformationButton", entries, menu.ShowLegalInformation);
        }

        /// <summary>A tappable scenery object with its animator.</summary>
        static Animator Scenery(string name, GameObject parent, float x, float y)
        {
            // Placed at the given position under the background.
            GameObject go = SpriteObj(name, parent).At(x, y);
            go.Add<MainMenuButton>();
            return go.Add<Animator>();
        }
    }
}
