/*
 * Keeps one save game of type T in memory and persists it through the serializer a subclass
 * supplies, at persistentDataPath joined with the subclass's file name. Load falls back to New,
 * which creates a default T and writes it at once, whenever deserialization yields null. Until New
 * or Load has run the in-memory save is null, so Get logs an error and returns null and Save hands
 * null to the serializer.
 */
using System.IO;
using Lorvatia;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public abstract class SaveGameService<T> : ISaveGameService where T : SaveGameBase, new()
    {
        private T _saveGame;

        protected SaveGameService()
        {
        }

        protected abstract string SaveFileName { get; }

        protected abstract ISaveGameSerializer SaveGameSerializer { get; }

        #region ISaveGameService Members

        private string SaveFilePath
        {
            get { return Application.persistentDataPath + "/" + SaveFileName; }
        }

        public void New()
        {
            _saveGame = new T();
            Save();
        }

        public void Load()
        {
            // A missing file throws from either serializer here rather than returning null, so
            // callers check SaveGameExists first.
            _saveGame = SaveGameSerializer.Deserialize<T>(SaveFilePath);
            if (_saveGame == null)
            {
                New();
            }
        }

        public void Save()
        {
            SaveGameSerializer.Serialize(_saveGame, SaveFilePath);
        }

        public bool SaveGameExists()
        {
            return File.Exists(SaveFilePath);
        }

        public T1 Get<T1>() where T1 : class
        {
            // Yields null with a logged error both when T1 doesn't match and when nothing has been
            // loaded yet.
            var result = _saveGame as T1;
            if (result == null)
            {
                Debug.LogError("Could not cast to save game of type" + typeof(T1));
            }

            return result;
        }

        #endregion
    }
}
