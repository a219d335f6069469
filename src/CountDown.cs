/*
 * StartCountDown shows "3" and starts the count; Update then lowers the digit once per second of
 * elapsed time, and at 3 s hides the text and calls OnComplete once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel
{
    /// <summary>
    /// Shows 3, 2, 1 a second each, then hides the text and calls OnComplete.
    /// </summary>
    public class CountDown : MonoBehaviour
    {
        public Text countDownText;
        public System.Action OnComplete;

        bool counting;
        float elapsed;

        public void StartCountDown()
        {
            counting = true;
            elapsed = 0f;
            countDownText.gameObject.SetActive(true);
            countDownText.text = "3";
        }

        void Update()
        {
            if (!counting)
                return;

            elapsed += Time.deltaTime;
            if (elapsed < 3f)
            {
                // elapsed 0.4 shows "3", 1.2 shows "2", and 2.9 shows "1".
                countDownText.text = (3 - (int)elapsed).ToString();
                return;
            }

            counting = false;
            countDownText.gameObject.SetActive(false);
            if (OnComplete != null)
                OnComplete();
        }
    }
}
