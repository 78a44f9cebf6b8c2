/*
 * Steers a NavMeshAgent through a graph of objects tagged "WP". Start heads for the nearest one,
 * and every frame next_wp sets the speed to 6 or 12 by inBrakeZone; within 10 units of the current
 * waypoint it moves on to a random entry of that waypoint's WP.next_wps. A trigger tagged "Player"
 * turns the agent off, makes the Rigidbody kinematic and turns on a NavMeshObstacle; leaving it
 * reverses all three. As a cop within 90 units of the Res_Car, it chases that car on all areas,
 * plays the siren and switches the red and blue lights off the migalka_t counter that FixedUpdate
 * advances.
 */
using UnityEngine;

public class Car : MonoBehaviour
{


    public Transform current_wp;
    public bool inBrakeZone;

    
    
    private Transform tr;

    public NavMeshAgent agent;                      //This is the reference to the NavMeshAgent 

    public Res_Car res_Car;
    public int i;
    public float speedRotation;
    public GameObject car;
    public Vector3 target;
    public Vector3 target2;
    public int health;
    public float meleeRange = 3f;
    public float rotationSpeed = 10f;
   public float speedMove = 0.1f;
    float distance;
 
    private float lifeDistance = 40f;
    private Vector3 direction;





    public spawnbotonwp spawnbot;


    public bool cop;
    public AudioSource migalka_sound;
    public GameObject migalka_red;
    public GameObject migalka_blue;

    int migalka_t;
    bool oneshot;

    public GameObject prefab;
    public bool spawncop;


    public float tt;


    private Rigidbody rb;

    private UnityEngine.NavMeshObstacle obstacle;


    private void Awake()
    {
        // The Rigidbody and obstacle come from children and the agent from this object; the
        // trigger handlers and Update use these without null checks.
        rb = GetComponentInChildren<Rigidbody>();
        agent = GetComponent<NavMeshAgent>();
        obstacle = GetComponentInChildren<NavMeshObstacle>();
    }

    // Use this for initialization
    void Start()
    {
        agent.enabled = false;
        agent.enabled = true;
        agent.updateRotation = true;

        tr = transform;
        // An areaMask of 0 allows no area at all, so such a car is removed. Destroy is deferred to
        // the end of the frame, so NearestDestination below still runs.
        if (agent.areaMask == 0) Destroy(gameObject);
        NearestDestination();

        
    }


    /// <summary>
    /// Heads for the nearest object tagged WP. With no WP found, current_wp keeps its previous value.
    /// </summary>
    private void NearestDestination()
   {
       GameObject[] filteredWPs = GameObject.FindGameObjectsWithTag("WP");

        // Starting at infinity lets the first WP always win. Only a strictly nearer one replaces
        // it, so on a tie the earlier entry in the array is kept.
        float recordDist = Mathf.Infinity;

        for (int w = 0; w < filteredWPs.Length; w++)
        {
            if (Vector3.Distance(filteredWPs[w].transform.position, gameObject.transform.position) < recordDist)
            {
                recordDist = Vector3.Distance(filteredWPs[w].transform.position, gameObject.transform.position);
                current_wp = filteredWPs[w].transform;
            }
        }

        GetComponent<NavMeshAgent>().SetDestination(current_wp.position);
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            agent.enabled = false;
            rb.isKinematic = true;
            obstacle.enabled = true;

        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            agent.enabled = true;
            rb.isKinematic = false;
            obstacle.enabled = false;
        }
    }

    void CloserWP()
    {
        GameObject[] filteredWPs = GameObject.FindGameObjectsWithTag("WP");

        // Unlike NearestDestination, WPs 9990 units or more away are never chosen here.
        float recordDist = 9990;

        for (int w = 0; w < filteredWPs.Length; w++)
        {
            if (Vector3.Distance(filteredWPs[w].transform.position, gameObject.transform.position) < recordDist)
            {
                recordDist = Vector3.Distance(filteredWPs[w].transform.position, gameObject.transform.position);
                current_wp = filteredWPs[w].transform;
            }
        }

        agent.SetDestination(current_wp.position);
    }









    bool IsInMeleeRangeOf(Transform target)
    {
        var distance = Vector3.Distance(transform.position, target.position);

        return distance < meleeRange;
    }

    void MoveTowards(Transform target)
    {
        agent.SetDestination(target.position);
    }

    void RotateTowards(Transform target)
    {
        Vector3 dirToTarget = (target.position - transform.position).normalized;

        Quaternion rotation = Quaternion.LookRotation(dirToTarget);

        // The factor is deltaTime times rotationSpeed: at 60 fps and 10, that is about 0.17 of the
        // remaining angle per frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationSpeed);
    }


    private void FixedUpdate()
    {
        migalka_t += 1;
    }


    void next_wp()
    {
        if (inBrakeZone)
        {
            agent.speed = 6;
        }
        else
        {
            agent.speed = 12;
        }

        WP current_wp_point = current_wp.GetComponent<WP>(); 

        // It advances only when the agent is on the NavMesh, under 10 units from its destination,
        // and the waypoint has a WP with at least one successor; otherwise the current destination
        // stands.
        if (agent.isOnNavMesh && agent.remainingDistance < 10 && current_wp_point != null && current_wp_point.next_wps.Count > 0)
        {
            
            // The int Range excludes Count, so nextIndex is always a valid index into next_wps.
            int nextIndex = UnityEngine.Random.Range(0, current_wp.GetComponent<WP>().next_wps.Count);

            Transform next_wp_1 = current_wp.GetComponent<WP>().next_wps[nextIndex].transform;

            current_wp = next_wp_1;

            agent.SetDestination(current_wp.position);
        }


    }

    void Update()
    {

        direction = res_Car.transform.position - transform.position;
        distance = direction.magnitude;

       
            // next_wp runs before the cop branch, so a chasing cop's speed of 20 overrides the 6
            // or 12 set here within the same frame.
            next_wp();

        if (cop)
        {
     
          if (distance < 90)
           {
             
                if (!oneshot)
                {
                oneshot = true;
                }

            // AllAreas lets the chasing cop use any NavMesh area, not just the mask it spawned
            // with.
            agent.areaMask = NavMesh.AllAreas;
            agent.speed = 20f;
           
             target = new Vector3(res_Car.transform.position.x, transform.position.y, res_Car.transform.position.z);

                if (!migalka_sound.isPlaying)
                {
                    migalka_sound.Play();
                }
                if (agent.isOnNavMesh) agent.SetDestination(target);
                agent.stoppingDistance = 4;
                agent.autoTraverseOffMeshLink = true;

                // Red from count 5, blue at 10, then reset: each colour shows for five physics
                // steps.
                if (migalka_t >= 5 && migalka_t < 10)
                    {
                        migalka_red.SetActive(true);
                        migalka_blue.SetActive(false);
                    }

                    else if (migalka_t >= 10)
                    {
                        migalka_red.SetActive(false);
                        migalka_blue.SetActive(true);
                        migalka_t = 0;
                    }

                // Between 10 and 15 units the cop slows to 1; nearer than 10 it is back at 20, and
                // stoppingDistance 4 halts it short of the car.
                if (distance < 15 && distance > 10)
                {
                    agent.speed = 1f;
                }

            }
            else
            {
                // On leaving the 90-unit range, Resume is called once, guarded by oneshot. Speed
                // falls back to next_wp's value the next frame, but areaMask stays AllAreas.
                if (oneshot)
                {
                    agent.Resume();
                    oneshot = false;
                }
            }

        }
    }


}
