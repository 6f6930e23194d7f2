/*
 * Caches its Rigidbody at start and reads the horizontal and vertical input axes every physics
 * step.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    private Rigidbody _rb;

    void Start()
    {
        _rb = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");
    }
}
