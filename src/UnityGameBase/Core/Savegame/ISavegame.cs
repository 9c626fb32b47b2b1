namespace UnityGameBase.Core.Savegame
{
    /// <summary>
    /// Interface for savegames
    /// </summary>
    public interface ISavegame
    {
        ///<summary>Metadata of savegame</summary>
        Metadata Metadata  { get; }

        ///<summary>Serializes object to string</summary>
        string Serialize();

        ///<summary>Deserializes object from string</summary>
        void Deserialize(string pSavegame);

        ///<summary>Updates the metadata</summary>
        void UpdateMetadata();

        ///<summary>Updates the metadata</summary>
        void UpdateMetadata(Metadata pData);

        ///<summary>Called after creating the object</summary>
        void Initialize(string pData, Metadata pMetadata);
    }
}
