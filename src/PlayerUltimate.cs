/*
 * Collects points from enemy deaths; once enough are stored, it shows the spell book and Q
 * triggers an area attack. The attack damages each enemy-layer collider within ultRadius and heals
 * the player by one per enemy hit. It then closes the book after a delay.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerUltimate : MonoBehaviour
{
    public int ultPointsRequired;
    public float ultRadius;

    public int ultDamage;

    public LayerMask enemyLayerMask;

    public UnityEvent Ulted;

    public Animator leftHand;
    public Animator book;

    int ultPoints;

    bool canUlt;

    public float bookHideDelay = 1.7f;

    void Update()
    {


        if (ultPoints >= ultPointsRequired && !canUlt)
        {
            canUlt = true;

            ShowBook();
        }


        if (Input.GetKeyDown(KeyCode.Q) && canUlt)
        {
            canUlt = false;
            // Surplus points carry over; with 5 required and 7 stored, 2 remain toward the next
            // ultimate.
            ultPoints = ultPoints - ultPointsRequired;

            Ult();
        }
    }

    private void Ult()
    {
        Ulted.Invoke();

        book.SetTrigger("Open");

        Collider[] enemies = Physics.OverlapSphere(transform.position, ultRadius, enemyLayerMask);

        if (enemies != null)
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                enemies[i].GetComponent<Health>().Damage(ultDamage);
                // Negative damage heals the player, capped at its maximum.
                GetComponent<Health>().Damage(-1);
            }
        }

        Invoke("HideBook", bookHideDelay);
    }


    private void ShowBook()
    {
        leftHand.SetTrigger("Show");
    }

    private void HideBook()
    {
        leftHand.SetTrigger("Hide");
        book.SetTrigger("Close");
    }


    public void AddPoint()
    {
        ultPoints++;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, ultRadius);
    }
}
