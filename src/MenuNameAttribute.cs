/*
 * Marker property attribute with no members of its own, used to tag fields.
 */
using UnityEngine;

public class MenuNameAttribute : PropertyAttribute
{
}
