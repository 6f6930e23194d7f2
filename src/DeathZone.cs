/*
 * A trigger that deals 10000 damage to any Player-tagged collider entering it, emptying any health
 * up to that maximum.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        print(collider);

        if (collider.transform.CompareTag("Player"))
        {
            collider.transform.GetComponent<Health>().Damage(10000);
        }
    }
}
