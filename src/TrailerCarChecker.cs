using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trailer trigger that keeps the cargo cars standing on it.
/// </summary>
public class TrailerCarChecker : MonoBehaviour
{
    public string cargoTag = "Cargo";
    private List<GameObject> cargo = new List<GameObject>();

    void Awake()
    {
        // The trailer is where the checker sits; the rewind reads it from the car.
        CarPlayer car = GetComponentInParent<CarPlayer>();
        if (car != null)
            car.trailer = gameObject;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == cargoTag && !cargo.Contains(other.gameObject))
            cargo.Add(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == cargoTag)
            cargo.Remove(other.gameObject);
    }

    public bool HasAttachedCars()
    {
        return cargo.Count > 0;
    }
}
