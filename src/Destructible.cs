/*
 * Base for objects a car can knock over. Awake enables gravity and puts the rigidbody to sleep,
 * and a Car_Coll collision plays the AudioSource clip and sets destroyed. The trigger methods are
 * empty virtual hooks for subclasses.
 */
using UnityEngine;

public class Destructible : MonoBehaviour
{
    [HideInInspector]
    public bool inRange;
    [HideInInspector]
    public Rigidbody myRigidbody;
    AudioSource audioSource;
    [HideInInspector]
    public bool destroyed;

    // Use this for initialization
    public virtual void Start()
    {

    }

    public virtual void Awake()
    {
        if (GetComponent<Rigidbody>())
            myRigidbody = GetComponent<Rigidbody>();
        myRigidbody.useGravity = true;
        myRigidbody.Sleep();
        audioSource = GetComponent<AudioSource>();
    }

    public virtual void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "Car_Coll")
        {
            // The sound plays on every Car_Coll hit, even after the object is destroyed.
            audioSource.PlayOneShot(audioSource.clip);
        }


        if (coll.gameObject.tag == "Car_Coll" && !destroyed)
        {
            destroyed = true;
        }
    }

    public virtual void OnTriggerEnter(Collider coll) { }
    public virtual void OnTriggerStay(Collider coll) { }
    public virtual void OnTriggerExit(Collider coll) { }
}
