/*
 * Exposes the shop items of an injected ShopConfiguration; each read goes straight to that
 * configuration.
 */
using System.Collections.Generic;
using Lorvatia.Configuration;

namespace Assets.Scripts.Services
{
    public class ShopConfigurationService : IShopConfigurationService
    {
        private readonly ShopConfiguration _shopConfiguration;

        public ShopConfigurationService(ShopConfiguration shopConfiguration)
        {
            _shopConfiguration = shopConfiguration;
        }

        public List<ShopItem> ShopItems
        {
            get { return _shopConfiguration.ShopItems; }
        }
    }
}
