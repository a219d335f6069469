using UnityEngine;

namespace WelbeVel
{
    /// <summary>
    /// Marks where a mission spawns the player's car.
    /// </summary>
    public class SpawnPoint : MonoBehaviour
    {
    }
}
