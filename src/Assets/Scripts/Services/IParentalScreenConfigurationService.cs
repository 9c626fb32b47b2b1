/*
 * Service that checks whether a parental-screen tab is known and returns its text.
 */
using Lorvatia.Configuration;

namespace Assets.Scripts.Services
{
    public interface IParentalScreenConfigurationService : IService
    {
        bool IsValidTab(TabId tabId);

        string GetConentForTab(TabId id);
    }
}
