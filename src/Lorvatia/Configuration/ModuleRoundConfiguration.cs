/*
 * Serializable round count per difficulty, with cards shown by default.
 */
using System;

namespace Lorvatia.Configuration
{
    [Serializable]
    public class ModuleRoundConfiguration
    {
        public Difficulty difficulty;
        public int numberOfRounds;
        public bool showCards = true;
    }
}
