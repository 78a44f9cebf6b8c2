/*
 * Follows a target Transform. In Switch mode it orbits behind and above the target with smoothed
 * angles and pulls in when geometry blocks the view. Otherwise it sits at the target and eases
 * toward the target's rotation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cam : MonoBehaviour
{

	public Transform target;

	public LayerMask lineOfSightMask = 0;

	public float smooth = 0.3f;

	private float yVelocity;

	private float xVelocity;

	public bool Switch;

	public float distance = 5f;

	public float haight = 5f;

	void Start()
	{
		smooth = 0.25f;
		distance = 3.83f;
		haight = 0.7f;
	}

	void FixedUpdate()
	{
		if (!Switch)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, 0.1f);
		}
	}

	void Update()
	{
		// This is skipped while timeScale is 0, so the camera holds still during a pause.
		if (Time.timeScale != 0)
		{
			if (Switch)
			{
				float yAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y, ref yVelocity, smooth);
				float xAngle = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x, ref xVelocity, smooth);
				Vector3 position = target.position;
				position += Quaternion.Euler(xAngle, yAngle, 0) * new Vector3(0, 0, -distance);
				transform.eulerAngles = new Vector3(xAngle, yAngle, 0);
				Vector3 desiredCameraDirection = transform.rotation * -Vector3.forward;
				// Example: with distance 3.83 and an obstacle hit 1.5 units out, the camera sits
				// 1.5 units back from a point 0.7 above the target.
				float adjustedDistance = AdjustLineOfSight(target.position + new Vector3(0, haight, 0), desiredCameraDirection);
				transform.position = target.position + new Vector3(0, haight, 0) + (desiredCameraDirection * adjustedDistance);
			}
			else
			{
				transform.position = target.position;
			}
		}
	}

	private float AdjustLineOfSight(Vector3 target, Vector3 direction)
	{
		RaycastHit hit;
		if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value))
		{
			return hit.distance;
		}
		else
		{
			return distance;
		}
	}
}
