/*
 * Vertical mouse movement pitches this transform and horizontal movement yaws the player body. The
 * cursor is locked and sensitivity is read from saved preferences.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public float sensitivity = 100f;

    public Transform playerBody;

    private float mouseX;
    private float mouseY;

    private float xRotation = 0f;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        sensitivity = PlayerPrefs.GetFloat("sens");
    }

    // Update is called once per frame
    void Update()
    {
        // define mouse
        mouseX = Input.GetAxisRaw("Mouse X") * sensitivity * Time.deltaTime;
        mouseY = Input.GetAxisRaw("Mouse Y") * sensitivity * Time.deltaTime;

        xRotation -= mouseY;
        // Pitch is clamped to ±90 degrees, so the view cannot tip past straight up or straight
        // down.
        xRotation = Mathf.Clamp(xRotation, -90f, 90);

        transform.localRotation = Quaternion.Euler(xRotation, 0, 0);
        playerBody.Rotate(Vector3.up * mouseX);
    }
}
