/*
 * Every frame, moves this object to the player's position and copies the player's rotation,
 * keeping the height offset measured at start.
 */
using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour
{
    public Transform player;

    private float startY;

    void Start()
    {
        startY = transform.position.y - player.position.y;
    }

    void Update()
    {
        transform.position = new Vector3(player.position.x, startY + player.position.y, player.position.z);
        transform.rotation = player.rotation;
    }
}
