/*
 * A park spot that switches the bus into loading or unloading the first time it is parked, starts
 * the park timer and moves one passenger per interval. Unparking later stops neither the timer nor
 * the transfers.
 */
using System.Collections;
using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Park spot where the parked bus loads or unloads its passengers, one per interval.
    /// </summary>
    public class BusStop : ParkSpot
    {
        public AiSpawn AiSpawn;
        public bool unload;
        public float passengerInterval = 1f;
        private bool started;

        protected override void OnParked()
        {
            // Only the first parking starts the stop; it then keeps going.
            if (started)
                return;
            started = true;
            BusPlayer bus = (BusPlayer)GameManager.instance.currentCar;
            bus.busState = unload ? BusPlayer.BusState.UnloadPassengers : BusPlayer.BusState.LoadPassengers;
            // When unloading, the timer starts from the number of passengers on board; when
            // loading, it starts from 0.
            parkTimer.count = unload ? bus.TotalPassengersInBus() : 0;
            parkTimer.StartTimer();
            StartCoroutine(MovePassengers(bus));
        }

        protected override void OnUnparked()
        {
        }

        IEnumerator MovePassengers(BusPlayer bus)
        {
            int next = 0;
            // The condition is checked again after each transfer: with 3 spawned passengers and a
            // 1 s interval, they board at 1, 2 and 3 s, and unloading ends once the bus is empty.
            while (unload ? bus.TotalPassengersInBus() > 0 : next < AiSpawn.passengers.Count)
            {
                yield return new WaitForSeconds(passengerInterval);
                if (unload)
                {
                    bus.ExitBus().SetMoveState(Character.MoveState.Walking);
                }
                else
                {
                    Character passenger = AiSpawn.passengers[next++];
                    passenger.SetMoveState(Character.MoveState.Walking);
                    bus.EnterBus(passenger);
                }
            }
        }
    }
}
