/*
 * Service exposing the configured list of shop items.
 */
using System.Collections.Generic;
using Lorvatia.Configuration;

namespace Assets.Scripts.Services
{
    public interface IShopConfigurationService : IService
    {
        List<ShopItem> ShopItems { get; }
    }
}
