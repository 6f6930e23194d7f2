/*
 * Tracks hit points from maxHealth down to zero. It raises hit on each damage taken while alive,
 * and raises death once when the points run out. For any object other than the player, death also
 * adds a point to the player's ultimate.
 */
using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour
{
    public UnityEvent death;
    public UnityEvent hit;

    public float maxHealth;

    float _health;

    bool _dead;

    void Start()
    {
        _health = maxHealth;

        death.AddListener(OnDeath);

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != gameObject)
        {
            death.AddListener(player.GetComponent<PlayerUltimate>().AddPoint);
        }
    }

    void OnDeath()
    {
        print("died");
    }

    public void Damage(int dmg)
    {
        if (_dead)
        {
            return;
        }
        _health -= dmg;
        // Negative damage heals but is capped at maxHealth; at 4 of 5, Damage(-3) gives 5.
        _health = Mathf.Clamp(_health, 0, maxHealth);

        hit.Invoke();

        if (_health <= 0)
        {
            _health = 0f;

            death.Invoke();

            // Once set, later Damage calls return at the top, so death cannot fire twice.
            _dead = true;
        }
    }

    public float GetCurrentHealth()
    {
        return _health;
    }
}
