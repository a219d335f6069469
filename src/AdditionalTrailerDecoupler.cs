/*
 * Detaches each listed object from its parent in Awake, leaving it at the scene root.
 */
using UnityEngine;

public class AdditionalTrailerDecoupler : MonoBehaviour
{
    public GameObject[] nullifyParentObjects;

	private void Awake()
	{
        foreach (GameObject item in nullifyParentObjects)
        {
            item.transform.SetParent(null);
        }
	}
}
