/*
 * Reads main menu modules from an injected main menu configuration.
 */
using Lorvatia.Configuration;

namespace Assets.Scripts.Services
{
    public class MenuConfigurationService : IMenuConfigurationService
    {
        private readonly IMainMenuConfiguration _mainMenuConfiguration;
        
        public MenuConfigurationService(IMainMenuConfiguration mainMenuConfiguration)
        {
            _mainMenuConfiguration = mainMenuConfiguration;
        }
        
        /// <summary>
        /// Passes the index straight to the Modules indexer; range checking is left to that
        /// collection.
        /// </summary>
        public Module GetModuleByIndex(int index)
        {
            return _mainMenuConfiguration.Modules[index];
        }
    }
}
