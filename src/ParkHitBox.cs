/*
 * Reports through isTriggered whether a Car- or Trailer-tagged collider is inside this trigger;
 * staying keeps it true, and leaving or disabling the object clears it.
 */
using UnityEngine;

public class ParkHitBox : MonoBehaviour
{

    public bool isTriggered { get; set; }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Car" || other.tag == "Trailer")
        {
            isTriggered = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Car" || other.tag == "Trailer")
        {
            isTriggered = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Car" || other.tag == "Trailer")
        {
            isTriggered = false;
        }
    }

    void OnDisable()
    {
        isTriggered = false;
    }

}
