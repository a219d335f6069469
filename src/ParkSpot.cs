/*
 * Each frame checks whether all hit boxes report a trigger and starts the timer when that becomes
 * true, stopping it when it becomes false; subclasses override these two hooks.
 */
using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Parking place: parked while every hit box holds the car; its timer completes the objective.
    /// </summary>
    public class ParkSpot : MonoBehaviour
    {
        public ParkHitBox[] hitBoxes;
        public ParkTimer parkTimer;

        bool parked;

        void Awake()
        {
            // parkTimer must be assigned before Awake runs, or this line has no timer to wire.
            parkTimer.onComplete = () => GameManager.instance.NextObjective();
        }

        void Update()
        {
            // Starts as true only when there is at least one box, so a spot with no hit boxes
            // never counts as parked.
            bool allTriggered = hitBoxes.Length > 0;
            foreach (ParkHitBox hitBox in hitBoxes)
            {
                if (!hitBox.isTriggered)
                    allTriggered = false;
            }

            if (allTriggered && !parked)
            {
                parked = true;
                OnParked();
            }
            else if (!allTriggered && parked)
            {
                parked = false;
                OnUnparked();
            }
        }

        protected virtual void OnParked()
        {
            parkTimer.StartTimer();
        }

        protected virtual void OnUnparked()
        {
            parkTimer.StopTimer();
        }
    }
}
