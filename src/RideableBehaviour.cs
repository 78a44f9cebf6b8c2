/*
 * Makes a riderless horse follow the player with a NavMeshAgent and drive its animator from how
 * far and how fast it actually moved. The component is enabled while the player walks and disabled
 * while they ride, and OnEnable and OnDisable switch the agent and colliders on and off to match.
 * Its triggers tell the UI whether the player is close enough to mount.
 */
using UnityEngine;

public class RideableBehaviour : MonoBehaviour
{

    public float slowSpeed;
    /// <summary>
    /// PlayerBehaviour uses this as its forward speed while riding.
    /// </summary>
    public float highSpeed;

    [SerializeField] private bool followPlayer = true;

    Collider[] _colliders;
    NavMeshAgent navMeshAgent;
    Animator animator;
    Transform playerTransform;
    Rigidbody rigidbody;
    PlayerBehaviour player;
    Vector3 prevPos;
    float prevRot;

    /// <summary>
    /// Fetched once, including inactive children, so the colliders can be re-enabled after being
    /// turned off.
    /// </summary>
    Collider[] Colliders
    {
        get
        {
            if (_colliders == null)
            {
                _colliders = gameObject.GetComponentsInChildren<Collider>(true);
            }
            return _colliders;
        }
    }

    void Awake()
    {
        navMeshAgent = GetComponentInChildren<NavMeshAgent>(true);
        animator = GetComponentInChildren<Animator>(true);
        rigidbody = GetComponentInChildren<Rigidbody>(true);

        player = PlayerBehaviour.Instance;
        playerTransform = PlayerBehaviour.Instance.transform;

        // Copies the player's run speed and turn rate so the horse keeps pace on foot. This calls
        // PlayerBehaviour.Instance, which creates an empty player object if none is found.
        navMeshAgent.speed = PlayerBehaviour.Instance.runSpeed;
        navMeshAgent.angularSpeed = PlayerBehaviour.Instance.rotateSpeed;
    }

    void OnEnable()
    {
        // set nav destination
        navMeshAgent.enabled = true;
        navMeshAgent.destination = playerTransform.position;

        // enable rigidbody and colliders, when we need it
        foreach (Collider col in Colliders)
        {
            col.enabled = true;
        }
        // The rigidbody stays kinematic in both states, so only the agent or the parent transform
        // moves the horse.
        rigidbody.isKinematic = true;

    }

    void OnDisable()
    {
        // disable navigation
        navMeshAgent.enabled = false;

        // disable rigidbody and colliders, when we don't need them
        foreach (Collider col in Colliders)
        {
            col.enabled = false;
        }
        rigidbody.isKinematic = true;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // The horse's trigger tells the UI that mounting is possible.
            UIController.Instance.CanMount(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            UIController.Instance.CanMount(false);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // update destination point
        if (followPlayer)
        {
            navMeshAgent.destination = playerTransform.position;
        }

        // calc relative speeds
        float speedVertical = (transform.position - prevPos).magnitude / navMeshAgent.speed * 0.5f / Time.deltaTime;
        // DeltaAngle takes the shorter way round, so crossing 0/360 gives no jump.
        float speedHorizontal = Mathf.DeltaAngle(prevRot, transform.localEulerAngles.y) / navMeshAgent.angularSpeed / Time.deltaTime;

        // set animations
        animator.SetFloat("Vertical", speedVertical);
        float h = animator.GetFloat("Horizontal");
        // Smoothed the same way as the ridden horse in PlayerBehaviour.
        h = Mathf.Lerp(h, speedHorizontal, 8 * Time.deltaTime);
        animator.SetFloat("Horizontal", h);

        // update positions
        prevPos = transform.position;
        // Stored for the next frame's differences.
        prevRot = transform.localEulerAngles.y;
    }
}
