using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Keeps each achievement's progress in PlayerPrefs under "Achievement" + type.
    /// </summary>
    public class AchievementsManager : Singleton<AchievementsManager>
    {
        public enum AchievementsType { TakeDamage, RewindTime, CompleteLevel }

        public bool AchievementsDisabled;

        public void ProgressAchievement(AchievementsType type, int value, bool set)
        {
            string key = "Achievement" + type;
            PlayerPrefs.SetInt(key, set ? value : PlayerPrefs.GetInt(key, 0) + value);
        }
    }
}
