/*
 * Waypoint node that lists its next and previous waypoints; in the editor it draws each non-null
 * next link as a green line raised 5 units.
 */
using System.Collections.Generic;
using UnityEngine;

public class WP : MonoBehaviour {

	public List<Transform> next_wps;

	public Transform[] prev_wps;

	void OnDrawGizmos() {

		foreach(Transform g in next_wps)
		{
			if(g != null)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawLine(new Vector3(this.transform.position.x, this.transform.position.y+5f, this.transform.position.z), new Vector3(g.position.x, g.position.y+5f, g.position.z));
			}
		}
	}
}
