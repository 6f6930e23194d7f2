/*
 * Holds one instance of each enemy state plus the tuning values and scene references those states
 * read, and runs whichever state is current. Update forwards to that state, and SwitchState
 * replaces it and calls its entry. The enemy starts in the island-entry state and switches to the
 * happy-walk state when its Health raises the death event.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class EnemyStateManager : MonoBehaviour
{
    #region HappyWalk

    public Texture[] happyFaces = new Texture[0];

    public float playerInFrontDetectionThreshold;
    public float playerBehindDetectionThreshold;

    public float HappyWalkSpeed = 1.5f;

    public float enemyShootDistanceThreshold;

    public float enemyLoosePlayerThreshold;

    public float happyTime;

    public GameObject projectile;

    public Health health;

    public GameObject healthbar;


    public float shootPeriod;

    public Transform shootPos;

    public float newPointThreshold;

    public float dotProductThreshold;


    public path[] pathList;

    public Transform player;
    public Transform playerHead;

    public Transform head;

    public NavMeshAgent agent;

    public Animator anim;

    public Renderer rend;

    #endregion

    public Transform pointToEnterIsland;

    public EnemyRoamingState roamingState = new EnemyRoamingState();

    public EnemyFollowPlayerState followState = new EnemyFollowPlayerState();

    public EnemyHappyWalkState happyWalkState = new EnemyHappyWalkState();

    public EnemyEnterIslandState enterIslandState = new EnemyEnterIslandState();



    private EnemyBaseState currentState;

    void Start()
    {
        currentState = enterIslandState;

        currentState.EnterState(this);

        GetComponent<Health>().death.AddListener(() =>
        {
            SwitchState(happyWalkState);
        });

        // The player is found by tag and the player's head is taken to be the main camera,
        // replacing whatever the inspector held for these fields.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        playerHead = Camera.main.transform;

        // The head point for line-of-sight checks is a direct child named HeadLevel.
        head = transform.Find("HeadLevel");

        agent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();
        rend = GetComponentInChildren<Renderer>();
    }

    void Update()
    {
        currentState.UpdateState(this);
    }

    public void SwitchState(EnemyBaseState state)
    {
        // EnterState runs on every switch, even when the requested state is already current.
        currentState = state;
        state.EnterState(this);
    }
}
