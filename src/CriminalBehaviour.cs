/*
 * Runs a NavMeshAgent character that first trails the player, aiming two units ahead of the player
 * once a second. Once it is inside the main camera's frustum and a ray toward the player first
 * hits something tagged "Player", it asks LevelController to follow it. After 2 to 4 seconds it
 * then flees between random "CriminalTarget" objects, picking a new one whenever within 10 units
 * of the current. Each frame the animator receives its speed and turn rate, measured from the
 * previous frame. GetArrested ends all of this and hands the body to a ragdoll.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UnityEngine.NavMeshAgent))]
public class CriminalBehaviour : MonoBehaviour 
{
    public bool searchForPlayer = true;
    public float raycastDistance = 20.0f;
    public GameObject[] targets;
    public LayerMask raycastLayer;

    private UnityEngine.NavMeshAgent navMeshAgent;
    private Animator animator;
    private Transform playerTransform;
    new private Renderer renderer;
    private RagdollHelper ragdoll;
    private Rigidbody rb;

    private Vector3 prevPos;
    private float prevRot;
    private bool fleeing;

    private Vector3 shitDebug;

    //---------------------MONOBEHAVIOUR METHODS

    private void Awake()
    {
        navMeshAgent = GetComponent<UnityEngine.NavMeshAgent>();
        animator = GetComponentInChildren<Animator>(true);
        renderer = GetComponentInChildren<Renderer>(true);
        // PlayerBehaviour.Instance must already exist when this Awake runs. The criminal runs at
        // 70% of the player's run speed and turns as fast as the player.
        playerTransform = PlayerBehaviour.Instance.transform;
        navMeshAgent.speed = PlayerBehaviour.Instance.runSpeed * 0.7f;
        navMeshAgent.angularSpeed = PlayerBehaviour.Instance.rotateSpeed;
        ragdoll = new RagdollHelper(animator.gameObject);
        rb = GetComponent<Rigidbody>();

        // Collected once; GenerateTarget indexes into this array, so it needs at least one entry.
        targets = GameObject.FindGameObjectsWithTag("CriminalTarget");
    }

    //---------------------

    private void OnEnable()
    {
        navMeshAgent.enabled = true;
        // The coroutine starts again on every enable and ends as soon as searchForPlayer is false.
        StartCoroutine(PlayerPosUpdate());
    }

    //---------------------

    private void OnDisable()
    {
        navMeshAgent.enabled = false;
    }

    //---------------------

    void Start () 
	{
    }

    //---------------------
	
	void Update () 
	{
        if (searchForPlayer)
        {
            if (IsVisibleByPlayer())
            {
                searchForPlayer = false;
                LevelController.Instance.FollowCriminal(this);
                Debug.Log("Player found!");

                // Random.value lies in 0 to 1, so the delay is 2 to 4 seconds; for example, 0.5
                // gives 3.
                float time = 2.0f + (Random.value * 2.0f);
                StartCoroutine(DelayedSetTarget(time));
            }
        }
        else if (fleeing && navMeshAgent.remainingDistance < 10.0f)
        {
            GenerateTarget();
        }
        SetAnimatorMovement();
	}

    IEnumerator PlayerPosUpdate()
    {
        yield return new WaitForSeconds(1.0f);
        while (searchForPlayer)
        {
            navMeshAgent.destination = playerTransform.position + (playerTransform.forward * 2.0f);
            yield return new WaitForSeconds(1.0f);
        }
    }

    IEnumerator DelayedSetTarget(float time)
    {
        yield return new WaitForSeconds(time);
        fleeing = true;
        // An arrested criminal's agent is off and accepts no target, so it is not asked for one.
        if (enabled) GenerateTarget();
    }

    private void SetAnimatorMovement()
    {
        // Distance moved over deltaTime is the actual speed, which becomes a fraction of agent
        // speed and is then halved, so running at full agent speed gives 0.5.
        float vertical = ((transform.position - prevPos).magnitude / navMeshAgent.speed) * 0.5f / Time.deltaTime;
        // DeltaAngle wraps to -180 to 180, so turning from 350 to 10 degrees counts as +20 rather
        // than -340. That change is then scaled to a fraction of the agent's angular speed per
        // second.
        float horizontal = (Mathf.DeltaAngle(prevRot, transform.localEulerAngles.y) / navMeshAgent.angularSpeed) / Time.deltaTime;
        animator.SetFloat("Vertical", vertical);
        animator.SetFloat("Horizontal", horizontal);

        prevPos = transform.position;
        prevRot = transform.localEulerAngles.y;
    }

    private bool IsVisibleByPlayer()
    {
        bool ret = false;
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        // The bounds test passes even when the criminal is only partly on screen. The ray starts
        // one unit above the pivot and reaches raycastDistance, so any nearer collider in between
        // blocks it.
        if (GeometryUtility.TestPlanesAABB(planes, renderer.bounds))
        {
            Vector3 dir = playerTransform.position - transform.position;
            Ray ray = new Ray(transform.position + Vector3.up, dir);
            Debug.DrawRay(ray.origin, ray.direction, Color.yellow, 0.0f);
            RaycastHit rh;
            if (Physics.Raycast(ray, out rh, raycastDistance))
            {
                if (rh.collider.gameObject.CompareTag("Player"))
                {
                    ret = true;
                }
            }
        }
        return ret;
    }

    private void GenerateTarget()
    {
        bool foundValidTarget = false;
        // The loop repeats until SetDestination accepts a target, so it returns only once some
        // target can be set.
        while (!foundValidTarget)
        {
            int randomIndex = Random.Range(0, targets.Length);
            Vector3 targetPos = targets[randomIndex].transform.position;

            foundValidTarget = navMeshAgent.SetDestination(targetPos);
        }
    }

    public void GetArrested()
    {
        animator.SetBool("Arrested", true);
        Debug.Log("Arrested!");
        LevelController.Instance.ArrestCriminal();
       
        // Requires a child named "Icon".
        transform.Find("Icon").gameObject.SetActive(false);
        rb.isKinematic = true;
        rb.useGravity = false;
        rb.velocity = Vector3.zero;
        GetComponent<Collider>().enabled = false;
        animator.enabled = false;
        ragdoll.TurnOn();
        // Disabling the component calls OnDisable, which switches the agent off, and stops Update;
        // DelayedSetTarget checks this flag.
        enabled = false;
    }
}
