/*
 * Chases the player on the navmesh and falls back to the island-entry state once the player is
 * farther than the lose distance. Within shooting distance it fires projectiles at the player, one
 * per shoot period.
 */
using UnityEngine;

public class EnemyFollowPlayerState : EnemyBaseState
{
    private float _timer;

    public override void EnterState(EnemyStateManager manager)
    {

    }

    public override void UpdateState(EnemyStateManager manager)
    {
        if (Vector3.Distance(manager.player.position, manager.transform.position) > manager.enemyLoosePlayerThreshold)
        {
            manager.agent.ResetPath();
            manager.SwitchState(manager.enterIslandState);

            return;
        }

        manager.agent.SetDestination(manager.player.position);

        if (manager.agent.remainingDistance < manager.enemyShootDistanceThreshold)
        {

            if (Time.time > _timer)
            {
                Shoot(manager);


            }

        }
    }

    private void Shoot(EnemyStateManager manager)
    {
        _timer = Time.time + manager.shootPeriod;

        // The projectile spawns at the shoot position and is rotated along the line from the
        // enemy's centre toward the player.
        Object.Instantiate(manager.projectile, manager.shootPos.position, Quaternion.LookRotation(manager.player.position - manager.transform.position));

    }
}
