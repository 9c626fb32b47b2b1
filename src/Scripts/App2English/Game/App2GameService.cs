using Assets.Scripts.Services;
using Lorvatia;

namespace Scripts.App2English.Game
{
    /// <summary>
    /// The services of the English app.
    /// </summary>
    public class App2GameService : GameService
    {
        protected override ISaveGameService CreateSaveGameService()
        {
            return new AppSaveGameService<App2SaveGame>(new SaveGameSerializerJson());
        }
    }
}
