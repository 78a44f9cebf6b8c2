/*
 * Drives the player character, who either walks or rides a horse. Awake turns on one human and one
 * horse model chosen by saved indices. Update turns the input axes into a forward speed and a turn
 * rate, and also updates the animators and hoof sound; FixedUpdate applies them to the transform.
 * SwitchState swaps between riding and walking by detaching or reattaching the RideableBehaviour
 * and changing the human's animator controller. StartAttack plays the attack animation and
 * schedules attackEvent through MecanimHelper; Attack arrests the criminal currently in the
 * trigger and keeps the rigidbody kinematic for two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerBehaviour : MonoBehaviour
{
    #region Vars

    private static PlayerBehaviour instance;
    /// <summary>
    /// Returns the first PlayerBehaviour found, or creates an empty one if the scene has none.
    /// </summary>
    public static PlayerBehaviour Instance
    {
        get
        {
            // if instance is null = find instance / if it doesn't exists = create new one
            if (instance == null)
            {
                instance = FindObjectOfType<PlayerBehaviour>();
                if (instance == null)
                {
                    instance = new GameObject("PlayerBehaviour", typeof(PlayerBehaviour)).GetComponent<PlayerBehaviour>();
                }
            }
            //else already assigned instance = return it

            return instance;
        }
    }

    public PlayerState currentState;    //current player state: riding or walking

    /// <summary>
    /// Degrees per second at full horizontal input: 90 turns a quarter circle in one second.
    /// </summary>
    public float rotateSpeed = 90f;		//turn speed
    /// <summary>
    /// Walking speed in units per second; RideableBehaviour also copies it into the horse's
    /// NavMeshAgent.
    /// </summary>
    public float runSpeed;

    public GameObject[] humans;
    public GameObject[] horses;

    public RuntimeAnimatorController walkController;
    public RuntimeAnimatorController rideController;
    /// <summary>
    /// Its function is broadcast on its object after its delay, by way of MecanimHelper.
    /// </summary>
    public AnimationEvent attackEvent;

    private RideableBehaviour rideable;

    /// <summary>
    /// Local-space velocity, because Translate defaults to Space.Self; only z is set, from the
    /// vertical axis.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;       //vector to move
    private Vector3 moveRotation = Vector3.zero;        //rotation to...rotate

    private Transform activeHuman, activeHorse;
    private Animator humanAnimator, horseAnimator;
    private Transform horsesParent;

    private Rigidbody rb;
    /// <summary>
    /// The criminal currently inside the player's trigger, or null if there is none.
    /// </summary>
    private CriminalBehaviour triggeredCriminal;

    public AudioSource attackSound;
    private AudioSource audio;

    UIController ui;
    #endregion

    #region MonoMethods

    // Use this for initialization
    void Awake()
    {
        // set instance
        if (instance == null)
        {
            // An instance that is already set, for example by an earlier Instance call, is kept.
            instance = this;
        }

        // set references
        rideable = GetComponentInChildren<RideableBehaviour>();
        rb = GetComponent<Rigidbody>();

        // load character configuration
        LoadHuman();
        // LoadHorse reads rideable's parent, so rideable must be assigned before it runs.
        LoadHorse();
        audio = GetComponent<AudioSource>();
    }

    void Start()
    {
        // Taken in Start so that UIController has finished its own Awake.
        ui = UIController.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // control movement
        MovePlayer();
    }

    void FixedUpdate()
    {
        // apply movement and rotation
        transform.Translate(moveDirection * Time.fixedDeltaTime);
        // Applies values set in Update at the physics step; scaling by fixedDeltaTime makes them
        // per-second rates.
        transform.localEulerAngles += moveRotation * Time.fixedDeltaTime;
    }

    void OnTriggerEnter(Collider col)
    {
        CriminalBehaviour crim = col.GetComponent<CriminalBehaviour>();
        if (crim != null)
        {
            // Only the most recently entered criminal is kept.
            triggeredCriminal = crim;
        }
    }

    void OnTriggerExit(Collider col)
    {
        CriminalBehaviour crim = col.GetComponent<CriminalBehaviour>();
        // Clears only when the criminal leaving is the one stored, so leaving an older criminal
        // does not drop the current one.
        if (crim != null && crim == triggeredCriminal)
        {
            triggeredCriminal = null;
        }
    }

    void MovePlayer()
    {
        // ------------------------------------------------- ANIMATION CONTROL -------------------------------------------------

        float hAxis = CrossPlatformInputManager.GetAxis("Horizontal");
        float vAxis = CrossPlatformInputManager.GetAxis("Vertical");

        humanAnimator.SetFloat("Vertical", vAxis);

        // change animation speed depending on how the player presses the button
        if (currentState == PlayerState.Ride)
        {
            // use stiff lerp for quick horse reactions
            float h = horseAnimator.GetFloat("Horizontal");
            // With a factor of 8 * deltaTime, at 60 fps each frame closes about 13% of the gap,
            // which smooths the turn animation.
            h = Mathf.Lerp(h, hAxis, 8 * Time.deltaTime);

            horseAnimator.SetFloat("Horizontal", h);
            horseAnimator.SetFloat("Vertical", vAxis);

            // The hoof sound plays only while riding with forward or backward input.
            if (vAxis != 0)
            {
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
            else
            {
                if (audio.isPlaying)
                {
                    audio.Stop();
                }
            }
        }
        else
        {
            if (audio.isPlaying)
            {
                audio.Stop();
            }
        }

        // ----------------------------------------------- MOVEMENT CONTROL -----------------------------------------------

        
        if (currentState == PlayerState.Ride)
        {
            // Riding uses the horse's highSpeed; walking uses runSpeed.
            moveDirection.z = vAxis * rideable.highSpeed;
        }
        else
        {
            moveDirection.z = vAxis * runSpeed;
        }

        moveRotation.y = hAxis * rotateSpeed;
    }

    #endregion

    #region Load Character

    /// <summary>
    /// A missing key gives index 0. The saved index must be valid for humans, or the lookup fails.
    /// </summary>
    public void LoadHuman()
    {
        // load from prefs
        int i = PlayerPrefs.GetInt("activeHuman");

        // toggle off all humans
        foreach (GameObject h in humans)
        {
            h.SetActive(false);
        }

        // toggle on active human
        humans[i].SetActive(true);

        activeHuman = humans[i].transform;
        humanAnimator = activeHuman.GetComponentInChildren<Animator>();
    }

    public void LoadHorse()
    {
        // load from prefs
        int i = PlayerPrefs.GetInt("activeHorse");

        // toggle off all horses
        foreach (GameObject h in horses)
        {
            h.SetActive(false);
        }

        // toggle on active horse
        horses[i].SetActive(true);

        activeHorse = horses[i].transform;
        horseAnimator = activeHorse.GetComponentInChildren<Animator>();
        // The horse's original parent, where SetRide later reattaches it.
        horsesParent = rideable.transform.parent;
    }

    #endregion

    #region State Methods

    /// <summary>
    /// Called from outside to mount or dismount.
    /// </summary>
    public void SwitchState()
    {
        switch (currentState)
        {
            case PlayerState.Ride:
                SetWalk();
                break;
            case PlayerState.Walk:
                SetRide();
                break;
        }
    }

    void SetWalk()
    {
        currentState = PlayerState.Walk;

        // disable ride mecanics
        Vector3 pos = transform.position;
        // The player steps 2 units to their right and the horse stays at the old spot.
        transform.position = pos + transform.right * 2;
        // Unparented so the horse can move on its own once it is enabled.
        rideable.transform.parent = null;
        rideable.transform.position = pos;

        // change animation controller
        humanAnimator.runtimeAnimatorController = walkController;
        horseAnimator.SetFloat("Vertical", 0);

        // Enabling the horse runs its OnEnable, which turns on its NavMeshAgent to follow the
        // player.
        rideable.enabled = true;

        ui.Mount(false);
    }

    /// <summary>
    /// Snaps the player onto the horse's pose, then parents the horse back under horsesParent at
    /// zero local offset.
    /// </summary>
    void SetRide()
    {
        currentState = PlayerState.Ride;

        // enable ride mechanics
        transform.position = rideable.transform.position;
        transform.rotation = rideable.transform.rotation;

        rideable.transform.parent = horsesParent;
        rideable.transform.localPosition = Vector3.zero;
        rideable.transform.localRotation = Quaternion.identity;

        // change animation controller
        humanAnimator.runtimeAnimatorController = rideController;

        // Disabling the horse runs its OnDisable, which stops its agent and turns off its
        // colliders.
        rideable.enabled = false;

        ui.Mount(true);
    }

    #endregion

    #region Actions 

    // attack function and animator event call
    public void StartAttack()
    {
        // set animation
        humanAnimator.SetTrigger("Attack");

        // trigger event call 
        MecanimHelper.SetAnimationEvent(attackEvent);
    }

    /// <summary>
    /// The rigidbody stays kinematic for 2 seconds, so physics does not move the player during the
    /// strike.
    /// </summary>
    public void Attack()
    {
        // disable rigidbody
        rb.isKinematic = true;

        if (triggeredCriminal != null)
        {
            // The reference is cleared so the same criminal cannot be arrested twice.
            triggeredCriminal.GetArrested();
            triggeredCriminal = null;
        }

        attackSound.Play();
        StartCoroutine(SetKinematic(2, false));

    }

    IEnumerator SetKinematic(float delay, bool isKinematic)
    {
        yield return new WaitForSeconds(delay);
        rb.isKinematic = isKinematic;
    }

    // add force up and animator triggers
    public void HorseJump()
    {
        // Adds 6 units per second of upward velocity on top of the current velocity.
        rb.velocity += Vector3.up * 6;
        horseAnimator.SetTrigger("Jump");
        humanAnimator.SetTrigger("Jump");
    }

    #endregion
}
