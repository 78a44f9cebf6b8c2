/*
 * Makes a minimap camera follow a target. The camera keeps its own pitch and roll, copies the
 * target's yaw, and stays at a fixed world-space offset from the target.
 */
using UnityEngine;

public class MapCam : MonoBehaviour
{

    public Transform target;
    Vector3 offset;
    Vector3 originalRotation;

    private void Awake()
    {
        originalRotation = transform.eulerAngles;
        // target must be assigned in the inspector before Awake runs.
        offset = target.position - transform.position;
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the target has already moved this frame.
    /// </summary>
    private void LateUpdate()
    {
        Vector3 f = new Vector3(originalRotation.x, target.eulerAngles.y, originalRotation.z);
        transform.eulerAngles = f;
        transform.position = target.position - offset;

    }
}
