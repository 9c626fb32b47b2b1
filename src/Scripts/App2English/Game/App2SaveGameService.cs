using Assets.Scripts.Services;

namespace Scripts.App2English.Game
{
    /// <summary>
    /// Keeps the English app's save game in a JSON file.
    /// </summary>
    public class App2SaveGameService : SaveGameService<App2SaveGame>
    {
        private readonly ISaveGameSerializer _serializer = new SaveGameSerializerJson();

        protected override string SaveFileName
        {
            get { return "App2SaveGame" + _serializer.FileExtension; }
        }

        protected override ISaveGameSerializer SaveGameSerializer
        {
            get { return _serializer; }
        }
    }
}
