using Assets.Scripts.Services;

namespace Scripts.App1Uhrzeit.Game
{
    /// <summary>
    /// Keeps the clock app's save game in an XML file.
    /// </summary>
    public class App1SaveGameService : SaveGameService<App1SaveGame>
    {
        private readonly ISaveGameSerializer _serializer = new SaveGameSerializerXml();

        protected override string SaveFileName
        {
            get { return "App1SaveGame" + _serializer.FileExtension; }
        }

        protected override ISaveGameSerializer SaveGameSerializer
        {
            get { return _serializer; }
        }
    }
}
