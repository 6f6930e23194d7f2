/*
 * A state that does nothing per frame; entering it just fires the Happy animation trigger.
 */
using UnityEngine;

public class EnemyHappyIdle : EnemyBaseState
{
    public override void EnterState(EnemyStateManager manager)
    {
        manager.anim.SetTrigger("Happy");
    }

    public override void UpdateState(EnemyStateManager manager)
    {

    }
}
