using System;
using Lorvatia.Configuration;
using Scripts.App2English.Game;

namespace Scripts.App1Uhrzeit.Game
{
    /// <summary>
    /// Save game of the clock app. It derives from the English app's save game because the main
    /// menu, shared by both apps, reads that type.
    /// </summary>
    [Serializable]
    public class App1SaveGame : App2SaveGame
    {
        public AudioPronounciation audioPronounciation;
    }
}
