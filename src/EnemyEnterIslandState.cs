/*
 * Sends the enemy's navmesh agent to the island entry point, then checks for the player every
 * frame until it arrives. Detection uses two radii. Inside the behind radius, line of sight alone
 * is enough. Inside the front radius, the player must also lie ahead by more than the dot-product
 * threshold. Line of sight means a linecast from the enemy's head to the player's head hits
 * something tagged Player first.
 */
using UnityEngine;

public class EnemyEnterIslandState : EnemyBaseState
{
    public override void EnterState(EnemyStateManager manager)
    {
        manager.agent.SetDestination(manager.pointToEnterIsland.position);
    }

    public override void UpdateState(EnemyStateManager manager)
    {
        // Arriving at the island centre hands the enemy over to roaming.
        if (manager.agent.remainingDistance < manager.newPointThreshold)
        {
            manager.SwitchState(manager.roamingState);
            return;
        }

        SearchForPlayer(manager);
    }
    private void SearchForPlayer(EnemyStateManager manager)
    {
        float distance = Vector3.Distance(manager.transform.position, manager.player.position);

        if (distance < manager.playerBehindDetectionThreshold)
        {
            bool playerVisibility = CheckPlayerVisibility(manager);

            if (!playerVisibility)
            {
                return;
            }

            manager.SwitchState(manager.followState);
            return;
        }

        if (distance < manager.playerInFrontDetectionThreshold)
        {
            bool playerVisibility = CheckPlayerVisibility(manager);

            if (!playerVisibility)
            {
                return;
            }

            Vector3 directionToPlayer = manager.player.position - manager.transform.position;

            // The direction is not normalised, so the dot product grows with distance; a player 6
            // units straight ahead gives 6, which must exceed the threshold.
            if (Vector3.Dot(manager.transform.forward, directionToPlayer) > manager.dotProductThreshold)
            {
                manager.SwitchState(manager.followState);
                return;
            }
        }
    }

    private bool CheckPlayerVisibility(EnemyStateManager manager)
    {
        RaycastHit hit;

        if (Physics.Linecast(manager.head.position, manager.playerHead.position, out hit))
        {
            if (hit.transform.CompareTag("Player"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
