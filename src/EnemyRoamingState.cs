/*
 * Walks the enemy along a randomly picked path while checking for the player every frame, using
 * the same test as the island-entry state. A path is walked from its first point to its last. The
 * enemy then heads back to point 0 and afterwards picks a fresh random path. The index and
 * returning flag are fields, so they persist between entries into this state.
 */
using UnityEngine;

public class EnemyRoamingState : EnemyBaseState
{
    private path currentPath;
    private int pointIndex;
    private bool returning;

    public override void EnterState(EnemyStateManager manager)
    {
        // The int overload of Random.Range excludes its upper bound, so any path in the list can
        // be chosen and none past the end.
        currentPath = manager.pathList[Random.Range(0, manager.pathList.Length)];

        // pointIndex is not reset here, so re-entering this state starts from the index left by
        // the previous visit.
        manager.agent.SetDestination(currentPath.points[pointIndex].position);
    }

    public override void UpdateState(EnemyStateManager manager)
    {
        if (manager.agent.remainingDistance < manager.newPointThreshold)
        {
            if (!returning)
            {
                // On a 3-point path, arriving at index 2 sets the returning flag and sends the
                // enemy back to point 0.
                if (pointIndex == currentPath.points.Length - 1)
                {
                    returning = true;
                    manager.agent.SetDestination(currentPath.points[0].position);

                    return;
                }

                pointIndex++;

                manager.agent.SetDestination(currentPath.points[pointIndex].position);

            }
            else
            {
                // Reaching point 0 on the way back ends the loop: the index resets and a newly
                // chosen path starts at its first point.
                returning = false;
                pointIndex = 0;
                currentPath = manager.pathList[Random.Range(0, manager.pathList.Length)];


                manager.agent.SetDestination(currentPath.points[pointIndex].position);

            }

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
