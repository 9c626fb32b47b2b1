using Assets.Scripts.Services;
using Lorvatia;
using Lorvatia.Configuration;

namespace Scripts.App1Uhrzeit.Game
{
    /// <summary>
    /// The services of the clock app; its parents' area also has the Clocks tab.
    /// </summary>
    public class App1GameService : GameService
    {
        protected override ISaveGameService CreateSaveGameService()
        {
            return new AppSaveGameService<App1SaveGame>(new SaveGameSerializerXml());
        }

        protected override void AddTabs(ParentalScreenConfigurationService parentalScreenConfiguration)
        {
            base.AddTabs(parentalScreenConfiguration);
            parentalScreenConfiguration.AddTab(TabId.Clocks, "Clocks");
        }
    }
}
