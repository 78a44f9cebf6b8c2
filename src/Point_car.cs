using UnityEngine;

public class Point_car : MonoBehaviour
{
	/// <summary>
	/// Draws each link to a following point in green, lifted 5 units so it shows above the road
	/// surface.
	/// </summary>
	public void OnDrawGizmos()
	{
		foreach (GameObject next_point in next)
		{
			if (next_point != null)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawLine(transform.position + new Vector3(0, 5, 0), next_point.transform.position + new Vector3(0, 5, 0));
			}
		}
	}
	public GameObject[] next;
}
