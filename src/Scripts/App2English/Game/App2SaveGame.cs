using System;
using Lorvatia;

namespace Scripts.App2English.Game
{
    /// <summary>
    /// Save game of the English app.
    /// </summary>
    [Serializable]
    public class App2SaveGame : SaveGameBase
    {
        public bool ModuleOverviewAudioPlayed;
    }
}
