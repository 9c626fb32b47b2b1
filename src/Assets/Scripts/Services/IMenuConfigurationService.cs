/*
 * Service that looks up a main menu module by its index.
 */
using Lorvatia.Configuration;

namespace Assets.Scripts.Services
{
    public interface IMenuConfigurationService : IService
    {
        Module GetModuleByIndex(int index);
    }
}
