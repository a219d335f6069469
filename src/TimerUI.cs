/*
 * Counts time down while running and writes it to timerText every frame, even when stopped; on
 * reaching zero it clamps time to 0, stops, and calls onComplete once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel
{
    /// <summary>
    /// Mission timer counting down to zero, shown as mm:ss.
    /// </summary>
    public class TimerUI : MonoBehaviour
    {
        public Text timerText;
        public float time;
        public float recordTime;
        public System.Action onComplete;

        bool running;

        public void StartTimer()
        {
            running = true;
        }

        public void StopTimer()
        {
            running = false;
        }

        void Update()
        {
            if (running)
            {
                time -= Time.deltaTime;
                if (time <= 0f)
                {
                    time = 0f;
                    running = false;
                    if (onComplete != null)
                        onComplete();
                }
            }
            timerText.text = FormatedTimeString(time);
        }

        public static string FormatedTimeString(float seconds)
        {
            // This floors to whole seconds and clamps negatives to 0: 125.7 gives 125, shown as
            // 02:05, and minutes past 99 print with more digits.
            int total = Mathf.Max(0, Mathf.FloorToInt(seconds));
            return string.Format("{0:00}:{1:00}", total / 60, total % 60);
        }
    }
}
