/*
 * Drives the shared header bar from the current view's name: it shows the HeaderBarScreen, hides
 * every element, then turns on the buttons listed for that name. Subclasses can override
 * UpdateHeaderBarElements to change the mapping. VocabularyBookVisited is a plain flag stored here
 * for other code to read and write.
 */
using Lorvatia.UserInterface;
using UnityGameBase.Core.XUI;

namespace Assets.Scripts.Services
{
    public abstract class ViewService : IViewService
    {
        protected ViewService()
        {
        }

        #region IViewService Members

        public bool VocabularyBookVisited { get; set; }

        public virtual void UpdateHeaderBarElements(IGameView gameView)
        {
            var screen = ScreenManager.Instance.GetScreen<HeaderBarScreen>("HeaderBarScreen");
            screen.Show();
            // Hiding everything first means each case lists only what to show, and a view name
            // without a case leaves the header bar visible but empty.
            screen.GetController().HideAllElements();

            // Names are compared exactly and case-sensitively, so a renamed view falls through to
            // the empty header bar.
            switch (gameView.ViewName)
            {
                // Main menu shows back, tutorial, thaler count, construct and shop buttons.
                case "MainMenuView":
                {
                    screen.GetController().ShowBackButton(true);
                    screen.GetController().ShowTutorialButton(true);
                    screen.GetController().ShowThaler(true);
                    screen.GetController().ShowConstructButton(true);
                    screen.GetController().ShowShopButton(true);
                    break;
                }
                // These informational and tutorial views get only the back button.
                case "LegalInformationView":
                {
                    screen.GetController().ShowBackButton(true);
                    break;
                }
                case "ParentalControlView":
                {
                    screen.GetController().ShowBackButton(true);
                    break;
                }
                case "Module3TutorialSceneView":
                {
                    screen.GetController().ShowBackButton(true);
                    break;
                }
                case "ModuleInputTimeSandboxView":
                {
                    screen.GetController().ShowBackButton(true);
                    break;
                }
                // Construction view shows back, tutorial and shop, but no construct button or
                // thaler count.
                case "ModuleConstructionView":
                {
                    screen.GetController().ShowBackButton(true);
                    screen.GetController().ShowTutorialButton(true);
                    screen.GetController().ShowShopButton(true);
                    break;
                }
                // Controller view swaps the shop button for the task button.
                case "ModuleControllerView":
                {
                    screen.GetController().ShowBackButton(true);
                    screen.GetController().ShowTutorialButton(true);
                    screen.GetController().ShowTaskButton(true);
                    break;
                }
                // Shop view matches the main menu minus its own shop button.
                case "ShopSceneView":
                {
                    screen.GetController().ShowBackButton(true);
                    screen.GetController().ShowTutorialButton(true);
                    screen.GetController().ShowThaler(true);
                    screen.GetController().ShowConstructButton(true);
                    break;
                }
            }
        }

        #endregion
    }
}
