/*
 * The last GameHud to wake becomes the static instance. It binds the current car's health to the
 * bar, writes objective progress as "done/total", and points the spot finder at its target every
 * frame while both are set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel
{
    public class GameHud : MonoBehaviour
    {
        public static GameHud instance;

        public TimerUI timerUI;
        public CountDown countDown;
        public Slider healthBar;
        public Text objectiveText;
        public GameObject parkingArrow;
        public Arrow spotFinder;

        Transform spotTarget;

        void Awake()
        {
            instance = this;
        }

        public void ResetUI()
        {
            CarPlayer car = GameManager.instance.currentCar;
            // The lambda captures this car and maps health to the slider's 0 to 1 range: 50 of 100
            // maximum gives 0.5.
            car.healthChanged = (float health) => healthBar.value = health / car.maxHealth;
            car.health = car.maxHealth;
        }

        public void SetParkingArrow(bool active)
        {
            if (parkingArrow != null)
                parkingArrow.SetActive(active);
        }

        public void ObjectiveProgress(int done, int total)
        {
            objectiveText.text = done + "/" + total;
        }

        public void SetSpotTarget(Transform target)
        {
            spotTarget = target;
        }

        public void SetSpotfinder(bool active)
        {
            if (spotFinder != null)
                spotFinder.gameObject.SetActive(active);
        }

        void Update()
        {
            if (spotFinder != null && spotTarget != null)
                spotFinder.transform.LookAt(spotTarget.position);
        }
    }
}
