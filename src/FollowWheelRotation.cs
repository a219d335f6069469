/*
 * Copies target's rotation every frame and lowers this object's local height by the suspension
 * travel, the world-height gap from target up to suspensionReference.
 */
using UnityEngine;

public class FollowWheelRotation : MonoBehaviour
{
    public Transform target;
    public Transform suspensionReference;
    float initY;

    // Use this for initialization
    void Start()
    {
        initY = transform.localPosition.y;
        transform.rotation = target.rotation;
        transform.localPosition = new Vector3(transform.localPosition.x,
            initY - GetSuspensionTravel(), transform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = target.rotation;
        transform.localPosition = new Vector3(transform.localPosition.x,
           initY - GetSuspensionTravel(), transform.localPosition.z);
    }

    float GetSuspensionTravel()
    {
        // With the reference at 1.2 and the wheel at 1.0, travel is 0.2, so the object sits 0.2
        // below its starting height.
        return suspensionReference.transform.position.y - target.transform.position.y;
    }
}
