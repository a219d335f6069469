/*
 * Fills the mission-completed screen: SetStars shows the first count star objects, CountAdAnim
 * starts a one-second count-up of the ad reward text that Update advances each frame, and Next
 * asks the level manager for the next mission.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Menus
{
    public class MissionCompletedMenu : MonoBehaviour
    {
        public Text currentTime;
        public Text yourBestTime;
        public GameObject[] stars;
        public Text adRewardText;

        const float countTime = 1f;
        bool counting;
        float countElapsed;
        int countAmount;

        public void SetStars(int count)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(i < count);
            }
        }

        public void CountAdAnim(int amount)
        {
            countAmount = amount;
            countElapsed = 0f;
            counting = true;
            adRewardText.text = "+0";
        }

        void Update()
        {
            if (!counting)
                return;

            countElapsed += Time.deltaTime;
            // t is the fraction of countTime passed; with amount 50, after 0.3 s the text reads
            // +15, and counting stops at +50 once t reaches 1.
            float t = Mathf.Clamp01(countElapsed / countTime);
            adRewardText.text = "+" + Mathf.RoundToInt(countAmount * t);
            if (t >= 1f)
                counting = false;
        }

        public void Next()
        {
            LevelManager.instance.StartNextMission();
        }
    }
}
