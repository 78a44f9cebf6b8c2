/*
 * Spawns cars from `cars` on objects tagged "WP", at Start and then every 40 seconds. Each
 * waypoint gets a car with a 1-in-k chance, placed one unit above the waypoint with its rotation,
 * and the new Car is given that waypoint and the scene's Res_Car.
 */
using UnityEngine;

public class CreateBotsOnWP : MonoBehaviour {
    public GameObject[] cars;

    public int k;


	void Start () {
	
        // The waypoint list is taken once here; Update reuses it, so waypoints created later never
        // receive cars.
        wps = GameObject.FindGameObjectsWithTag("WP");

        foreach (GameObject wp in wps)
        {
            // Range(0, k) yields 0 to k-1, so matching 1 is a 1-in-k chance; with k of 1 this
            // never spawns.
            if (UnityEngine.Random.Range(0, k) == 1)
            {
                tg = Instantiate(cars[UnityEngine.Random.Range(0, cars.Length)], wp.transform.position + new Vector3(0,1,0), wp.transform.rotation) as GameObject;
                tg.GetComponent<Car>().current_wp = wp.transform;
                tg.GetComponent<Car>().res_Car = FindObjectOfType<Res_Car>();

               
            }


        }

    }


    GameObject[] wps;
    GameObject tg;
    float i;

	
	void Update () {
        // k is forced to 40 every frame, so respawns use 1 in 40 whatever value Start used.
        k = 40;
        i += Time.deltaTime;

        if(i > 40)
        {
            i = 0;
            foreach (GameObject wp in wps)
            {
                if (UnityEngine.Random.Range(0, k) == 1)
                {
                    tg = Instantiate(cars[UnityEngine.Random.Range(0, cars.Length)], wp.transform.position + new Vector3(0, 1, 0), wp.transform.rotation) as GameObject;
                    tg.GetComponent<Car>().current_wp = wp.transform;
                    tg.GetComponent<Car>().res_Car = FindObjectOfType<Res_Car>();


                }


            }
        }

	}
}
