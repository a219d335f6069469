// Stand-ins for the vehicle kit's BikeControl and BikeCamera (not the project's code): small working
// replacements that drive a Rigidbody and follow a target.
using System;
using UnityEngine;

public class BikeControl : MonoBehaviour
{
    public float accelFwd;
    public bool brake;
    public float steer;
    public float steerAmount;
    public bool crash;
    public float maxSpeed = 10f;
    public float turnSpeed = 60f;

    public float coastDeceleration = 5f;

    // The pedal sets the speed along forward; released, the vehicle rolls on and slows down; the
    // brake stops it. It turns by steerAmount as fast as it moves.
    void Update()
    {
        float dt = Time.deltaTime;
        var body = GetComponent<Rigidbody>();
        if (body == null)
            return;
        var forward = transform.forward;
        float speed = body.velocity.x * forward.x + body.velocity.y * forward.y + body.velocity.z * forward.z;
        float pedal = accelFwd * maxSpeed;
        if (brake)
            speed = 0f;
        else if (Math.Abs(pedal) >= Math.Abs(speed) || pedal * speed < 0f)
            speed = pedal;
        else
            speed -= Math.Sign(speed) * Math.Min(Math.Abs(speed) - Math.Abs(pedal), coastDeceleration * dt);
        var e = transform.eulerAngles;
        transform.eulerAngles = new Vector3(e.x, e.y + steerAmount * turnSpeed * speed / maxSpeed * dt, e.z);
        body.velocity = transform.forward * speed;
    }
}

public class BikeCamera : MonoBehaviour
{
    static readonly float[] distance = { 8f, 4f, 14f }, height = { 3f, 2f, 6f };
    public Transform target;
    public int view;

    public void CameraSwitch() => view = (view + 1) % 3;

    // Behind and above the target by its yaw, looking at it.
    void Update()
    {
        if (target == null)
            return;
        float yaw = target.eulerAngles.y * Mathf.Deg2Rad;
        transform.position = target.position + new Vector3(-MathF.Sin(yaw) * distance[view], height[view], -MathF.Cos(yaw) * distance[view]);
        transform.LookAt(target.position);
    }
}
