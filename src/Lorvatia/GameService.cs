using Assets.Scripts.Services;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using UnityEngine;
using UnityGameBase;

namespace Lorvatia
{
    /// <summary>
    /// Registers an app's services when the GameServicePrefab is created, and loads the main menu
    /// once the game has started.
    /// </summary>
    public abstract class GameService : MonoBehaviour, IGameService
    {
        [SerializeField]
        protected MainMenuConfiguration mainMenuConfiguration;
        [SerializeField]
        protected ShopConfiguration shopConfiguration;

        protected abstract ISaveGameService CreateSaveGameService();

        /// <summary>
        /// The tabs of the app's parents' area; each content name is the contentId of its TabContent.
        /// </summary>
        protected virtual void AddTabs(ParentalScreenConfigurationService parentalScreenConfiguration)
        {
            parentalScreenConfiguration.AddTab(TabId.Information, "Information");
            parentalScreenConfiguration.AddTab(TabId.Timelimit, "Timelimit");
            parentalScreenConfiguration.AddTab(TabId.Apps, "Apps");
        }

        protected virtual void Awake()
        {
            var parentalScreenConfiguration = new ParentalScreenConfigurationService();
            AddTabs(parentalScreenConfiguration);
            ServiceLocator.Instance.Register<ISaveGameService>(CreateSaveGameService());
            ServiceLocator.Instance.Register<IViewService>(new AppViewService());
            ServiceLocator.Instance.Register<IAudioService>(new AudioService(GetComponent<IAudioController>()));
            ServiceLocator.Instance.Register<IMenuConfigurationService>(new MenuConfigurationService(mainMenuConfiguration));
            ServiceLocator.Instance.Register<IParentalScreenConfigurationService>(parentalScreenConfiguration);
            ServiceLocator.Instance.Register<IShopConfigurationService>(new ShopConfigurationService(shopConfiguration));
        }

        public void OnGameStartCompleted()
        {
            Game.Instance.sceneTransition.LoadScene("MainMenu");
        }
    }
}
