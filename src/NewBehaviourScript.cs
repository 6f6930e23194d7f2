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
        float vertical = Input.GetAxisRaw("Horizontal");
        float horizontal = Input.GetAxisRaw("Vertical");
    }
}
