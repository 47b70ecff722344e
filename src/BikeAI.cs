/*
 * Runs a computer-controlled racer through the shared waypoints with a NavMeshAgent that Start
 * creates and tunes from the selected level. Each frame it checks for water, then, unless it has
 * crashed or the race is off, eases the points slider, counts time, leans the body toward the
 * target and advances on reaching a waypoint. Crash and Recover pause the agent through tookHit.
 */
using UnityEngine;
using UnityEngine.AI;
using SimpleLocalNotifications;

public class BikeAI : Bike, ICrashable
{
   
    public Transform bikeBody;
    [HideInInspector]
    public NavMeshAgent nav;
    private Rigidbody rBody;
    public float tiltAngle;
    private int currentWaypoint;
    private bool tookHit;
    // Use this for initialization
    void Start()
    {
        Init();
    }

    void Update()
    {

        // Water is checked before the crash and race guards, so splashes and the OnWater animation
        // keep updating while the bike is stopped.
        isWater = CheckForWater();
        anim.SetBool("OnWater", isWater);

        if (tookHit)
            return;
        if (!GameManager.Instance.onRace)
        {
            rBody.velocity = Vector3.zero;
         return;
        }

        if (GameManager.Instance.onRace && !GameManager.Instance.gameover)
        {
            mySlider.value = Mathf.Lerp(mySlider.value, totalPoints, 1f * Time.deltaTime);
        }

        myTime += Time.deltaTime;

        CalculateAngle();
        float distance = Vector3.Distance(transform.position, nav.destination);

        // With stoppingDistance set to 1 in Init, this triggers within 8 units of the current
        // target.
        if (distance <= nav.stoppingDistance * 8)
        {
            totalPoints ++;
            GameManager.Instance.OrderByPoints();
            
            currentWaypoint = (currentWaypoint + 1) % GameManager.Instance.wayPointContainers[Menu.Instance.selectedLevel.currentLev].childCount;

            
            // The velocity is saved and restored around SetDestination, so the change of target
            // keeps the agent's current speed.
            Vector3 vel = nav.velocity;
            nav.SetDestination(GameManager.Instance.wayPoints[currentWaypoint].position);
            nav.velocity = vel;

            // Index 0 after the modulo wrap means the last waypoint was passed, so the race ends
            // through GameOver with the "Too Slow !!" message and the agent's acceleration drops
            // to 0.
            if (currentWaypoint == 0)
            {
                GameManager.Instance.GameOver(false, "Too Slow !!");
                GameManager.Instance.onRace = false;
                nav.acceleration = 0f;
            }
            GameManager.Instance.AddLeaderBoardContent(GameManager.Instance.gameLeaderBoardContainer, GameManager.Instance.gameLeaderBoardPrefab);
        }
    }

    void CalculateAngle()
    {
        Vector3 heading = nav.destination - transform.position;
        float angle = Vector3.Angle(transform.forward, heading);
        Vector3 cross = Vector3.Cross(transform.forward, heading);
        angle *= Mathf.Sign(Vector3.Dot(cross, transform.up));
        // Signed degrees, positive when the target is to the right, are scaled by Deg2Rad times
        // tiltAngle; for example, 30 degrees with tiltAngle 20 gives about 10.5, applied as a
        // -10.5 degree roll eased in at 6 per second.
        angle *= Mathf.Deg2Rad * tiltAngle;
        angle = Mathf.Clamp(angle, -90f, 90f);
        Quaternion q = Quaternion.Euler(0, 0, -angle);
        bikeBody.transform.localRotation = Quaternion.Lerp(bikeBody.transform.localRotation, q, 6f * Time.deltaTime);
    }

    void Init()
    {
        isPLayer = false;
        anim = GetComponent<Animator>();
        rBody = GetComponent<Rigidbody>();
        gameObject.AddComponent<NavMeshAgent>();
        nav = GetComponent<NavMeshAgent>();
        nav.acceleration = 10f;
        nav.baseOffset = -0.22f;
        // Random.Range with ints excludes the upper bound, so the speed is enemyLevel plus an
        // offset from -3 to 2.
        nav.speed = Menu.Instance.selectedLevel.enemyLevel + Random.Range(-3, 3);
        Debug.Log("Speed of Enemy ----------->>>>>>>>>>>>>>>>  "+nav.speed+ "---------->>>>>>level of Enemy-- -->> "+ Menu.Instance.selectedLevel.enemyLevel);
        nav.stoppingDistance = 1;
        nav.angularSpeed = 200;

    }

    /// <summary>
    /// The agent stops and Update skips movement for 2 seconds; a second crash queues another
    /// Recover, and the earlier one clears the flag and restarts the agent.
    /// </summary>
    public void Crash()
    {
        nav.velocity = Vector3.zero;
        nav.isStopped = true;
        tookHit = true;
        Invoke("Recover", 2f);
    }

    void Recover()
    {
        tookHit = false;
        nav.isStopped = false;
    }
}
