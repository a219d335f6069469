/*
 * Creates total copies of the passenger prefab on Start, each 0.8 further along world x from this
 * object and with its rotation, and appends them to passengers, which BusStop boards in that
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Spawns the passengers waiting at a bus stop.
    /// </summary>
    public class AiSpawn : MonoBehaviour
    {
        public int total;
        public Character passengerPrefab;
        public List<Character> passengers;

        void Start()
        {
            for (int i = 0; i < total; i++)
            {
                Vector3 position = transform.position + new Vector3(i * 0.8f, 0f, 0f);
                passengers.Add(Instantiate(passengerPrefab, position, transform.rotation));
            }
        }
    }
}
