/*
 * Empty component with no behaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
