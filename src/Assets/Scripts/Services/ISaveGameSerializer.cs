/*
 * Writes a save game object to a file path and reads one back; FileExtension gives the format's
 * suffix.
 */
namespace Assets.Scripts.Services
{
    public interface ISaveGameSerializer
    {
        void Serialize<T>(T saveGame, string filePath);

        T Deserialize<T>(string filePath) where T : class;

        string FileExtension { get; }
    }
}
