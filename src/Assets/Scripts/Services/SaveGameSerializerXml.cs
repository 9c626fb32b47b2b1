/*
 * Serializes save games as XML with an XmlSerializer built for T and reads them back, returning
 * null when the XML can't be deserialized into T.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class SaveGameSerializerXml : ISaveGameSerializer
    {
        public SaveGameSerializerXml()
        {
        }

        #region ISaveGameSerializer Members

        public string FileExtension
        {
            get { return ".xml"; }
        }

        public void Serialize<T>(T saveGame, string filePath)
        {
            // The empty extra-types array adds no known types beyond what T itself declares.
            var formatter = new XmlSerializer(typeof(T), new Type[] { });
            var streamWriter = new StreamWriter(filePath);
            try
            {
                formatter.Serialize(streamWriter, saveGame);
            }
            finally
            {
                // Closing in finally releases the file even when serialization throws.
                streamWriter.Close();
            }
        }

        public T Deserialize<T>(string filePath) where T : class
        {
            var formatter = new XmlSerializer(typeof(T), new Type[] { });
            var streamReader = new StreamReader(filePath);
            // A null XmlResolver keeps the reader from resolving external resources such as DTDs
            // while parsing.
            var xmlReader = XmlReader.Create(streamReader, new XmlReaderSettings { XmlResolver = null });
            T saveGame = null;
            try
            {
                saveGame = (formatter.Deserialize(xmlReader) as T);
            }
            catch (InvalidOperationException ex)
            {
                Debug.LogWarning("Deserialization failed: '" + ex + "'");
            }
            finally
            {
                streamReader.Close();
            }           

            return saveGame;
        }

        #endregion
    }
}
