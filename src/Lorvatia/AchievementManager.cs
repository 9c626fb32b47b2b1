using UnityEngine;

namespace Lorvatia
{
    /// <summary>
    /// Decides the thalers of a finished module and reports them.
    /// </summary>
    public class AchievementManager : MonoBehaviour
    {
        public delegate void ModuleFinishedAchievementResult(AchievementResult achievementResult);
        public static event ModuleFinishedAchievementResult OnModuleFinishedAchievementResult;
    }
}
