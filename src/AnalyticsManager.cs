using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Analytics hits, logged only (no analytics service here).
    /// </summary>
    public class AnalyticsManager : Singleton<AnalyticsManager>
    {
        public void CreateScreen(string screenName)
        {
            Debug.Log("Analytics screen: " + screenName);
        }

        public void CreateEvent(string category, string action)
        {
            Debug.Log("Analytics event: " + category + " / " + action);
        }
    }
}
