namespace Lorvatia
{
    /// <summary>
    /// The thalers earned by one finished module.
    /// </summary>
    public class AchievementResult
    {
        public bool mouseThalerAchieved;
        public bool owlThalerAchieved;
        public bool hareThalerAchieved;
        public bool beeThalerAchieved;
    }
}
