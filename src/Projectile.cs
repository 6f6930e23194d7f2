/*
 * Launched forward by an impulse at start and destroyed after three seconds if it touches nothing.
 * On any collision it damages a Player-tagged target, spawns an impact effect facing back along
 * its path, plays a sound and removes itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class Projectile : MonoBehaviour
{
    public GameObject impact;

    public int damage = 1;
    public float force;

    public AudioClip blop;

    private void Start()
    {
        GetComponent<Rigidbody>().AddForce(transform.forward * force, ForceMode.Impulse);

        Destroy(gameObject, 3f);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            collision.transform.GetComponent<Health>().Damage(damage);
        }

        Instantiate(impact, transform.position, Quaternion.LookRotation(-transform.forward));

        AudioSource.PlayClipAtPoint(blop, transform.position);

        Destroy(gameObject);
    }
}
