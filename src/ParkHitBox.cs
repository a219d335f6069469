using UnityEngine;

/// <summary>
/// Reports whether a car or trailer is currently inside this trigger.
/// </summary>
public class ParkHitBox : MonoBehaviour
{

    public bool isTriggerd { get; set; }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Car" || other.tag == "Trailer")
        {
            isTriggerd = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Stay re-sets the flag, restoring it after another collider's exit cleared it.
        if (other.tag == "Car" || other.tag == "Trailer")
        {
            isTriggerd = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Car" || other.tag == "Trailer")
        {
            isTriggerd = false;
        }
    }

    void OnDisable()
    {
        // Cleared on disable since no exit event arrives for a disabled trigger.
        isTriggerd = false;
    }

}
