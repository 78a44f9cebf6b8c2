/*
 * Fills the road with AI cars made from the prefabs loaded from Resources/Car. Cars are placed at
 * child waypoints, facing a random next waypoint, and the count is kept below maxbot. Every 300
 * frames it removes cars farther than HightDist from res_car. It then refills any waypoint whose
 * distance lies between lowDist and HightDist.
 */
using UnityEngine;

using System;

using System.Collections.Generic;



public class spawnbotonwp : MonoBehaviour {
	public int maxbot;

	public int countbot;

	public WP[] WP;

	public static UnityEngine.Object[] _carAIs;

    /// <summary>
    /// Loaded once and shared by every spawner through the static field.
    /// </summary>
    public static UnityEngine.Object[] carAIs
    {
        get
        {
            if (_carAIs == null)
            {
                _carAIs = Resources.LoadAll("Car/");
            }

            return _carAIs;
        }
    }

	public Transform CurrWp;

	public int RandomCount;
	
	public Res_Car res_car;

	public float lowDist;

	public float HightDist;

	public List<Car> carmass;

	void Start () {

		WP = gameObject.GetComponentsInChildren<WP>();
		// Repeats passes over the waypoints until maxbot is reached; it gives up only if a whole
		// pass leaves countbot at 0.
		while(countbot < maxbot)
		{
			for(int i = 1; i < WP.Length; i++)
			{
				// The integer Range excludes its upper bound, so with RandomCount 4 each waypoint
				// has a 1-in-4 chance per pass; with RandomCount 1 or less it never matches.
				if(maxbot > countbot && UnityEngine.Random.Range(0,RandomCount) == 1)
				{
					Vector3 vecdist = WP[i].transform.position - res_car.transform.position;
					float dist = vecdist.magnitude;

					if(lowDist < dist)
					{
						int r = (int)Mathf.Round(UnityEngine.Random.Range(0, carAIs.Length));

                        if (r > carAIs.Length) {
                            r = carAIs.Length - 1;
                        }

                        GameObject obj = (Instantiate(carAIs[r]) as GameObject);
						obj.name = "Car_player1";
						
						obj.transform.position = new Vector3(UnityEngine.Random.Range(WP[i].transform.position.x-0.5f,WP[i].transform.position.x+0.5f), WP[i].transform.position.y,
                            UnityEngine.Random.Range(WP[i].transform.position.z - 0.5f, WP[i].transform.position.z + 0.5f));
						
						WP wp = WP[i].GetComponent<WP>();

						Car car = obj.GetComponent<Car> ();

						// The waypoint must have at least one next waypoint; the car aims at one
						// chosen at random, while its agent first heads to the spawn waypoint.
						int id = UnityEngine.Random.Range(0, wp.next_wps.Count);
						car.target = wp.next_wps[id].transform.position;

						car.res_Car = res_car;

						car.gameObject.transform.LookAt(wp.next_wps[id].transform);

						car.current_wp = wp.transform;

						car.agent = car.GetComponent<NavMeshAgent>();

						car.agent.SetDestination(wp.transform.position);

						car.spawnbot = this;
						
						countbot++;
						
					}
				}
				
			}
		
			if(countbot == 0)
				break;
		
		}

	}
	
	/// <summary>
	/// Checks every Car in the scene, not only this spawner's cars, and lowers countbot once for
	/// each car it destroys.
	/// </summary>
	void randomDestroy()
	{
		Car[] car = FindObjectsOfType<Car>();

		for(int i = 0; i < car.Length; i++)
		{
			Vector3 vecdist = car[i].transform.position - res_car.transform.position;
			float dist = vecdist.magnitude;

			if(dist > HightDist)
			{
				Destroy(car[i].gameObject);
				countbot--;
			}
		}


	}
	
	
	void Update () {
		
		// Runs on frames 1, 301, 601 and so on.
		if(Time.frameCount%300 == 1)
		{

			randomDestroy();

			
			for(int i = 1; i < WP.Length; i++)
			{

				if(maxbot > countbot )
				{
					Vector3 vecdist = WP[i].transform.position - res_car.transform.position;
					float dist = vecdist.magnitude;

					// Unlike Start, there is no random chance here: every waypoint in the distance
					// band gets a car until maxbot is reached.
					if(lowDist < dist && dist < HightDist)
					{
						int r = (int)Mathf.Round(UnityEngine.Random.Range(0, carAIs.Length));

                        if (r > carAIs.Length)
                        {
                            r = carAIs.Length - 1;
                        }

                        GameObject obj = Instantiate(carAIs[r]) as GameObject;
						obj.name = "Car_player1";
						
						obj.transform.position = new Vector3(UnityEngine.Random.Range(WP[i].transform.position.x-0.5f,WP[i].transform.position.x+0.5f), WP[i].transform.position.y,
                            UnityEngine.Random.Range(WP[i].transform.position.z - 0.5f, WP[i].transform.position.z + 0.5f));
						
						WP wp = WP[i].GetComponent<WP>();
						
						Car car = obj.GetComponent<Car> ();

						int id = UnityEngine.Random.Range(0, wp.next_wps.Count);
						car.target = wp.next_wps[id].transform.position;

						car.res_Car = res_car;

						car.gameObject.transform.LookAt(wp.next_wps[id].transform);

						car.current_wp = wp.transform;

						car.agent = car.GetComponentInChildren<NavMeshAgent>(true);

						car.agent.SetDestination(wp.transform.position);

						car.spawnbot = this;
						
						countbot++;
						
					}
				}
				
			}
		
		}
	}
}
