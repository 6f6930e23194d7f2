using UnityEngine;

/// <summary>
/// The waypoints that an enemy roams, in order.
/// </summary>
public class path : MonoBehaviour
{
    public Transform[] points;
}
