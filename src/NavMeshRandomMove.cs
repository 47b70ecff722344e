/*
 * Drives a NavMeshAgent that wanders to a random reachable point within 20 units every newTarget
 * seconds. Once the player is within range, it chases and faces them and sets the attack
 * animation. When it gets close enough, it crashes the bike, parents the rider's first ragdoll
 * child to the Jaws object, and ends the game as lost two seconds later. Player references are
 * fetched half a second after Start. Until then, Update only wanders.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class NavMeshRandomMove : MonoBehaviour
{
    public bool hasMan;
    public GameObject water;
    public GameObject playerColliders;
    public BikeAnimation bike;

    public float timer; //How long it has been since a new target is selected
    public float speed;
    public int newTarget; //How long it should wait until a new target is selected
    public NavMeshAgent nav;
    public Vector3 target;
    public Transform player;
    /// <summary>
    /// Both ranges are compared with squared distance, so they are squared lengths. For example,
    /// 100 means 10 units.
    /// </summary>
    public float maxRange;
    public float nearRange;
    /// <summary>
    /// Static, so every instance shares it, and the last instance to update decides its value.
    /// </summary>
    public static bool attack = false;
    public bool isInRange;
    public bool hasPath;

    private Vector3 playerPos;
    private float playerDistance;

    private GameObject jaws;
    private int sharkArea;

    private Animator anim;
    void OnEnable()
    {
        nav = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        sharkArea = NavMesh.GetAreaFromName("sharkArea");
        // Until SpawnPlayer runs 0.5 s later, player is null and Update returns after the wander
        // step.
        Invoke("SpawnPlayer", 0.5f);
    }
    GameObject child;
    Rigidbody[] ragdollBodies;
    void SpawnPlayer()
    {
        player = GameManager.Instance.playerControl.transform;

        bike = player.GetComponentInChildren<BikeAnimation>();
        playerColliders = GameObject.FindGameObjectWithTag("RagDoll");
        jaws = GameObject.Find("Jaws");
        child = playerColliders.transform.GetChild(0).gameObject;
        ragdollBodies = playerColliders.GetComponentsInChildren<Rigidbody>();

    }
    // Update is called once per frame
    void Update()
    {
        hasPath = nav.hasPath;
        timer += Time.deltaTime;
        // Being in range blocks new random targets, so wandering pauses during a chase.
        if (timer >= newTarget && !isInRange)
        {
            NewTarget();
            timer = 0;
            nav.speed = speed;
        }
        if (player == null)
            return;
		playerPos = player.gameObject.transform.position - transform.position;
        playerDistance = playerPos.magnitude;
        if (playerPos.sqrMagnitude < maxRange)
        {
            isInRange = true;
            nav.SetDestination(player.position);
            // hasMan latches, so the crash, the grab and Death happen once.
            if (playerPos.sqrMagnitude < nearRange && !hasMan)
            {
                hasMan = true;
                bike.Crash();
                if (hasMan)
                {
                    water.transform.GetComponent<MeshCollider>().enabled = false;
                    child.transform.SetParent(jaws.transform); child.transform.localPosition = Vector3.zero;
                    StartCoroutine(Death());
                    Debug.Log("Chuss");
                }
            }

			// Only the x axis decides the attack state. The agent attacks when its x is at most
			// the player's x plus stoppingDistance.
			if (this.gameObject.transform.position.x <= player.position.x + nav.stoppingDistance && isInRange)
            {
                anim.SetBool("isAttacking", true);
                attack = true;

            }
            else
            {
                attack = false;
                anim.SetBool("isAttacking", false);
            }
        }
        else
        {
            isInRange = false;
        }
        if (isInRange)
        {
            transform.LookAt(player);
            // Keeps only the yaw, so the body stays level while it faces the player.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }
    }

    void NewTarget()
    {
        // Picks a point inside a 20-unit sphere around the agent. SamplePosition then snaps it to
        // the nearest NavMesh point within 20 units, searching all areas (mask -1).
        Vector3 FinalPosition = Random.insideUnitSphere * 20;
        FinalPosition += transform.position;
        NavMeshHit myNavHit;

        NavMesh.SamplePosition(FinalPosition, out myNavHit, 20, -1);

        nav.SetDestination(myNavHit.position);
    }

    IEnumerator Death()
    {
        yield return new WaitForSeconds(2);
        GameManager.Instance.playerControl.enabled = false;
        GameManager.Instance.GameOver(false, "BEWARE OF THE SHARKS IN THE OCEAN.");

    }

    IEnumerator CrashDelay()
    {
        for(int i = 0; i < ragdollBodies.Length;i++)
        {
            ragdollBodies[i].useGravity = false;
        }
        yield return new WaitForSeconds(2);
        bike.Crash();
    }
}
