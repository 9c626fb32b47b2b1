/*
 * Service that creates, loads, saves and checks for a save game, and returns it cast to a
 * requested type.
 */
namespace Assets.Scripts.Services
{
    public interface ISaveGameService : IService
    {
        T1 Get<T1>() where T1 : class;
        void New();
        void Load();
        void Save();
        bool SaveGameExists();
    }
}
