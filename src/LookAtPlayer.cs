/*
 * Each frame turns this object so its forward points against the camera's view and its up matches
 * the camera's up.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
    private void Update()
    {
        transform.LookAt(transform.position + Camera.main.transform.rotation * -Vector3.forward,
            Camera.main.transform.rotation * Vector3.up);
    }
}
