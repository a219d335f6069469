using UnityEngine;

namespace WelbeVel.Rateme
{
    /// <summary>
    /// Rate-the-game prompt; once disabled (kept in PlayerPrefs) it is not offered again.
    /// </summary>
    public class RatemeHandler : Singleton<RatemeHandler>
    {
        public GameObject panel;

        public bool IsDisabled()
        {
            return PlayerPrefs.GetInt("RatemeDisabled", 0) == 1;
        }

        public void ShowNow()
        {
            panel.SetActive(true);
        }

        public void DisableRateme()
        {
            PlayerPrefs.SetInt("RatemeDisabled", 1);
            panel.SetActive(false);
        }
    }
}
