/*
 * Holds a car's view objects and body parts and gives the car a random numeric name at start, for
 * example 42.37 × 100 gives "4237".
 */
using UnityEngine;

public class Cameras : MonoBehaviour
{
	void Start()
	{
		name_car = "" + (int)Mathf.Round(Random.Range(0f, 100f) * 100f);
	}
	public GameObject[] View;
	public string name_car;
	public GameObject car_body;
	public GameObject car_salon;
}
