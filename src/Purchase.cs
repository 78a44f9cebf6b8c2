/*
 * Holds shop data for one purchasable item: its price, stat bars in the 0..1 range and a camera
 * anchor. Because of ExecuteInEditMode, Awake and OnEnable also run in the editor.
 */
using UnityEngine;
using System;

[Serializable]
[ExecuteInEditMode]
public class Purchase : MonoBehaviour
{
    public int price;
    /// <summary>
    /// The range applies to each element of the array.
    /// </summary>
    [Range(0f, 1f)]
    public float[] stats;
    public Transform camPos;
    public bool bought;
    Animator animator;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>(true);
    }

    private void OnEnable()
    {
        // The anchor is looked up by the child name "CamPos" on every enable and is null if no
        // such child exists. Playing Idle from a random normalized time keeps several items from
        // moving in step.
        camPos = transform.Find("CamPos");
        //Animation randomization
        animator.Play("Idle", -1, UnityEngine.Random.value * 10);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
