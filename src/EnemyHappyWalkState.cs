/*
 * Entered when the enemy dies: plays the Happy animation, disables its health and navmesh agent,
 * hides its health bar and swaps its face texture.
 */
using UnityEngine;

public class EnemyHappyWalkState : EnemyBaseState
{
    private path currentPath;
    private int pointIndex;
    private bool returning;

    private float _timer;

    Material faceMat;

    public override void EnterState(EnemyStateManager manager)
    {
        manager.anim.SetTrigger("Happy");

        manager.health.enabled = false;
        manager.agent.enabled = false;

        // Renderer.materials returns per-renderer instanced copies, whose names carry the Instance
        // suffix.
        faceMat = System.Array.Find(manager.rend.materials, x => x.name == "Face (Instance)"); 
        faceMat.SetTexture("_Texture", manager.happyFaces[1]);
        manager.healthbar.SetActive(false);
    }

    public override void UpdateState(EnemyStateManager manager)
    {
    }
}
