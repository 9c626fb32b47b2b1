// The App1 exercise module scenes.
using Lorvatia;
using Lorvatia.Configuration;

namespace Player.Scenes
{
    public static class App1Modules
    {
        /// <summary>The module configurations the ConfigurationManager loads, by id, and their Resources paths.</summary>
        public static readonly ModuleConfigId[] ConfigIds = new ModuleConfigId[0];
        public static readonly string[] ConfigPaths = new string[0];

        /// <summary>Registers the builders of the module scenes.</summary>
        public static void Register(GameManager.App app)
        {
        }
    }
}
