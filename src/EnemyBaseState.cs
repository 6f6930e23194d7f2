/*
 * Enemy state contract: a state is entered on each switch, then updated every frame by the
 * manager.
 */
using UnityEngine;

public abstract class EnemyBaseState
{
    public abstract void EnterState(EnemyStateManager manager);

    public abstract void UpdateState(EnemyStateManager manager);
}
