/*
 * Hides the marker's renderer at start, so it stays visible in the editor outside play.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
	void Start()
	{
		GetComponent<Renderer>().enabled = false;
	}
}
