/*
 * Runs delayed animator and message calls from a lazily created singleton, so that static callers
 * can start coroutines. SetFinitAnimation sets an animator bool and then flips it back after a
 * delay, which gives a one-shot pulse. SetAnimationEvent waits an AnimationEvent's delay and then
 * broadcasts its function name to the target object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Serializable so the fields of an AnimationEvent can be filled in the inspector, as
/// PlayerBehaviour's attackEvent is.
/// </summary>
[System.Serializable]
public class AnimationEvent
{
    // to which go we should apply event
    public GameObject go;
    // function name to call on this go
    public string functionName;
    // delay after which we call function
    public float delay;

}

public class MecanimHelper : MonoBehaviour
{
    static private MecanimHelper instance;

    /// <summary>
    /// Unlike the other singletons, this one never searches the scene and only creates a new
    /// GameObject when none has registered itself.
    /// </summary>
    static public MecanimHelper Instance()
    {

        if (instance == null)
        {
            MecanimHelper newInstance = new GameObject("MecanimHelper", typeof(MecanimHelper)).GetComponent<MecanimHelper>();
            // Awake assigns the static instance, so later calls return this object.
            newInstance.Awake();
            return newInstance;
        }
        else
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Same as the next overload, with the value set to true.
    /// </summary>
    static public void SetFinitAnimation(Animator animator, string _name)
    {

        SetFinitAnimation(animator, _name, true);

    }

    static public void SetFinitAnimation(Animator animator, string _name, bool _value)
    {

        if (instance == null)
        {
            Instance();
        }

        animator.SetBool(_name, _value);

        AnimToSet anim = new AnimToSet();
        anim.animator = animator;
        anim.name = _name;
        // The coroutine stores the opposite value, so the bool is reset to where it started.
        anim.boolValue = !_value;

        // The fixed 0.1 s delay gives the animator time to see the value before it is reset.
        instance.StartCoroutine(instance.ChangeAnimState(anim, 0.1F));
    }

    /// <summary>
    /// Same as above, except the caller chooses the reset delay in seconds.
    /// </summary>
    static public void SetFinitAnimation(Animator animator, string _name, bool _value, float delay)
    {
        if (instance == null)
        {
            Instance();
        }

        animator.SetBool(_name, _value);

        AnimToSet anim = new AnimToSet();
        anim.animator = animator;
        anim.name = _name;
        anim.boolValue = !_value;

        instance.StartCoroutine(instance.ChangeAnimState(anim, delay));
    }

    #region Animation Events

    // apply function call event in required time
    static public void SetAnimationEvent(AnimationEvent animationEvent)
    {
        // we need to wait before using animation
        Instance().StartCoroutine(Instance().ApplyEvent(animationEvent));
    }

    // wait for some time before calling event
    IEnumerator ApplyEvent(AnimationEvent animationEvent)
    {
        yield return new WaitForSeconds(animationEvent.delay);
        // BroadcastMessage calls the method on every component of go and of its children.
        animationEvent.go.BroadcastMessage(animationEvent.functionName);
    }


    #endregion

    IEnumerator ChangeAnimState(AnimToSet animToSet, float time)
    {

        yield return new WaitForSeconds(time);
        AnimToSet anim = animToSet;

        // Skips the reset if the animator was destroyed during the wait.
        if (anim.animator != null)
        {
            anim.animator.SetBool(anim.name, anim.boolValue);
        }
    }

}
