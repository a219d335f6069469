using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Bus: the player car that carries passengers, who board and leave one at a time.
    /// </summary>
    public class BusPlayer : CarPlayer
    {
        public enum BusState { Driving, LoadPassengers, UnloadPassengers }

        public BusState busState;
        public System.Action OnEnterBus;
        public System.Action OnExitBus;
        private List<Character> passengers = new List<Character>();

        public int TotalPassengersInBus()
        {
            return passengers.Count;
        }

        public void EnterBus(Character character)
        {
            passengers.Add(character);
            character.gameObject.SetActive(false);
            if (OnEnterBus != null)
                OnEnterBus();
        }

        public Character ExitBus()
        {
            // Raised before the passenger is counted out: BusParkTimer's unload fill reaches 1
            // on the last one.
            if (OnExitBus != null)
                OnExitBus();
            Character character = passengers[passengers.Count - 1];
            passengers.RemoveAt(passengers.Count - 1);
            character.transform.position = transform.position + new Vector3(2f, 0f, 0f);
            character.gameObject.SetActive(true);
            return character;
        }
    }
}
