/*
 * Each frame moves this object to the current car's position, adds offset in local space and
 * copies the car's yaw; the first frame only looks up the car.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour
{
    private Transform target;
    public Vector3 offset;

    // Update is called once per frame
    private void Update()
    {
        if (target == null)
        {
            target = GameManager.instance.currentCar.transform;
        }
        else
        {
            transform.position = target.position;
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, target.eulerAngles.y, transform.eulerAngles.z);
            transform.localPosition = transform.localPosition + offset;
        }
    }
}
