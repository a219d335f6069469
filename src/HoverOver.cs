/*
 * At rate checks per second, casts a ray straight down from reference for up to maxDistance. A hit
 * fires onHoverOver and a miss fires onHoverOut. The events fire on every check, not just when the
 * result changes.
 */
using UnityEngine;
using UnityEngine.Events;

public class HoverOver : MonoBehaviour
{
    public Transform reference;
    public float rate = 5.0f;
    public float maxDistance = 10f;
    public LayerMask layerMask = -1;
    public UnityEvent onHoverOver;
    public UnityEvent onHoverOut;

    private float elapsed = 0.0f;

    void Awake()
    {
        if (reference == null)
        {
            reference = transform;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        // With rate 5, the check runs once elapsed time exceeds 0.2 s, and the timer then restarts
        // at zero.
        if (elapsed > 1.0f / rate)
        {
            RaycastHit hitInfo;

            if (Physics.Raycast(reference.position, -Vector3.up, out hitInfo, maxDistance, layerMask))
            {
                OnHoverOver();
            }
            else
            {
                OnHoverOut();
            }


            elapsed = 0.0f;
        }
    }

    protected virtual void OnHoverOver()
    {
        if (onHoverOver != null)
        {
            onHoverOver.Invoke();
        }
    }

    protected virtual void OnHoverOut()
    {
        if (onHoverOut != null)
        {
            onHoverOut.Invoke();
        }
    }
}
