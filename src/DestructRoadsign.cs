/*
 * A destructible sign whose optional light follows the static lightActive flag at Start and
 * switches off on any collision. Without an assigned lightObject, the first child's first child is
 * used.
 */
using UnityEngine;


public class DestructRoadsign : Destructible
{
    /// <summary>
    /// Shared by every sign and read only in Start, so a change affects only signs that start
    /// afterwards.
    /// </summary>
    public static bool lightActive = false;

    public GameObject lightObject;
 

    public override void Start()
    {
        base.Start();
        // The child light is found first, so lightActive applies to it too.
        if (lightObject == null && transform.childCount > 0 && transform.GetChild(0).childCount > 0)
        {
            lightObject = transform.GetChild(0).GetChild(0).gameObject;
        }

        if (lightObject != null)
        {
            lightObject.SetActive(lightActive);
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);

        if (coll.gameObject.tag == "Car")
        {
            // Car-tagged collisions also mark the sign destroyed, in addition to the base Car_Coll
            // rule.
            destroyed = true;
        }

        if (lightObject != null)
        {
            lightObject.SetActive(false);
        }
    }

    public override void OnTriggerEnter(Collider coll)
    {
        base.OnTriggerEnter(coll);
    }

    public override void OnTriggerStay(Collider coll)
    {
        base.OnTriggerStay(coll);
    }

    public override void OnTriggerExit(Collider coll)
    {
        base.OnTriggerExit(coll);
    }

    void OnBecameInvisible()
    {
        // A destroyed sign is removed once no camera renders it.
        if (destroyed)
        {
           Destroy(this.gameObject);
        }
    }
}
