/*
 * Reads fire and dash input each frame, and each has its own cooldown timestamp. Firing raises the
 * shot event and casts a 20-unit ray from the main camera; a hit on an Enemy-tagged object is
 * damaged through its Health component. Dashing raises the dashed event and has the player
 * controller push the player away from the camera's facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ClownHorn : MonoBehaviour
{
    public UnityEvent shot;
    public AudioSource audio;
    public UnityEvent dashed;
    public int damage;

    public float reloadTime = 1f;
    public float dashReload = 1f;
    public float dashTime = 0.25f;
    public float dashSpeed = 1f;
    public Transform shootPoint;
    public PlayerMovement_CharController playerController;

    private float _shotTimer;
    private float _dashTimer;

    void Update()
    {
        if (Input.GetButtonDown("Fire1") && Time.time > _shotTimer)
        {
            // Stores the earliest time the next shot is allowed; with reloadTime 1 and a shot at
            // 5.0, firing works again once Time.time passes 6.0.
            _shotTimer = Time.time + reloadTime;

            shot.Invoke();

            RaycastHit hit;

            if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 20))
            {
                if (hit.transform.CompareTag("Enemy"))
                {
                    hit.transform.GetComponent<Health>().Damage(damage);

                }

            }
        }
        else if (Input.GetButtonDown("Fire2") && Time.time > _dashTimer)
        {
            _dashTimer = Time.time + dashReload;
            dashed.Invoke();
            playerController.Dash(-Camera.main.transform.forward, dashSpeed, dashTime);

        }
    }

    IEnumerator Dash()
    {
        Vector3 dashDirection = -Camera.main.transform.forward;
        float endTime = Time.time + dashTime;

        while (Time.time < endTime)
        {
            playerController.controller.Move(dashDirection * dashSpeed * Time.deltaTime);
            yield return null;
        }
    }
}
