using Lorvatia;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Keeps an app's save game in a file named after its type, in the serializer's format.
    /// </summary>
    public class AppSaveGameService<T> : SaveGameService<T> where T : SaveGameBase, new()
    {
        private readonly ISaveGameSerializer _serializer;

        public AppSaveGameService(ISaveGameSerializer serializer)
        {
            _serializer = serializer;
        }

        protected override string SaveFileName
        {
            get { return typeof(T).Name + _serializer.FileExtension; }
        }

        protected override ISaveGameSerializer SaveGameSerializer
        {
            get { return _serializer; }
        }
    }
}
