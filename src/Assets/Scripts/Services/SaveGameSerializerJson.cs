/*
 * Serializes save games as JSON with Unity's JsonUtility and reads them back from a file,
 * returning null when parsing fails.
 */
using System;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class SaveGameSerializerJson : ISaveGameSerializer
    {
        public SaveGameSerializerJson()
        {
        }

        #region ISaveGameSerializer Members

        public string FileExtension
        {
            get { return ".json"; }
        }

        public void Serialize<T>(T saveGame, string filePath)
        {
            // The true argument makes the JSON indented and readable.
            var json = JsonUtility.ToJson(saveGame, true);        
            // This StreamWriter constructor overwrites any existing file at filePath.
            var streamWriter = new StreamWriter(filePath);
            streamWriter.Write(json);
            streamWriter.Close();
        }

        public T Deserialize<T>(string filePath) where T : class
        {
            // The reader is opened outside the try, so a missing file throws to the caller instead
            // of returning null.
            var reader = new StreamReader(filePath);
            T saveGame = null;
            try
            {
                saveGame = JsonUtility.FromJson<T>(reader.ReadToEnd());
            }
            catch (Exception ex)
            {
                // Parse failures are logged and swallowed, leaving saveGame null, which
                // SaveGameService.Load answers by starting a new save.
                Debug.LogWarning("Deserialization failed: '" + ex + "'");
            }
            finally
            {
                reader.Close();
            }           
            
            return saveGame;
        }

        #endregion
    }
}
