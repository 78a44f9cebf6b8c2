/*
 * Spawns AI cars on a circle around this object, up to botMax alive at once, and aims each at its
 * nearest "WP" waypoint. The prefabs come from Resources/Car and are loaded once. When
 * MakeBotArroundPlayer is set, a burst of count2resp attempts runs every botAddDelay seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Res_Car : MonoBehaviour
{
	public static Object[] carAIs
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
	public static Object[] _carAIs;

	public int[] man;

	private int timer;

	public int botcount;

	public int botNum;

	public int botMax;

	public GameObject[] bot;

	public GameObject[] WP;

	public Transform currWP;

	public int count2resp;

	private float _t;

	public bool MakeBotArroundPlayer;

	public float botAddDelay;

   
    private float lifeDistance = 10f;

	public int radius=60;

	void Start()
	{
		WP = GameObject.FindGameObjectsWithTag("WP");
		lifeDistance = 10f;
		timer = 0;
		for (int i = 0; i < man.Length; i++)
		{
			man[i] = 0;
		}

	}

	void Update()
	{
		if (MakeBotArroundPlayer)
		{
			_t -= Time.deltaTime;

			if (_t <= 0f)
			{
				_t = botAddDelay;

				// MakeBot raises the count for each car it makes, so refused calls leave it at botMax.
				for (int i = 0; i < count2resp; i++)
				{
					MakeBot();
				}
			}
		}
	}
    /// <summary>
    /// Picks the object with the smallest squared distance below 10000, that is within 100 units.
    /// If none qualifies it returns a random element, and it returns null for an empty array.
    /// </summary>
    private GameObject ClosestObject(GameObject[] obj, GameObject target)
    {
        float min_distance = 10000;
        if (obj.Length > 0)
        {
            GameObject g = obj[Random.Range(0, obj.Length)];
            for (int idx = 0; idx < obj.Length; idx++)
            {
                if ((target.transform.position - obj[idx].transform.position).sqrMagnitude < min_distance)
                {
                    min_distance = (target.transform.position - obj[idx].transform.position).sqrMagnitude;
                    g = obj[idx];
                }
            }
            return g;
        }
        return null;
    }
    public void MakeBot()
	{
		if (CanMakeBot())
		{
			int t_num = (int)Mathf.Round(Random.Range(0, carAIs.Length));
			if (t_num > carAIs.Length)
			{
				t_num = carAIs.Length;
			}
			int alpha = Random.Range(0, 360);

			// The offset always has length radius, since sin² + cos² = 1; for example, radius 60
			// puts the car 60 units away horizontally.
			Vector3 random_radius = new Vector3(radius * Mathf.Sin(alpha), 0, radius * Mathf.Cos(alpha));

			GameObject Car_Ai = Instantiate(carAIs[t_num], transform.position + random_radius,
					Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0))) as GameObject;
            // The waypoint is chosen after instantiation because distance is measured from the new
            // car's position.
            currWP = ClosestObject(WP, Car_Ai).transform;
			Car_Ai.name = "Car_player2";
			WP carSelectWP = currWP.GetComponent<WP>();

			Car car = Car_Ai.GetComponent<Car>();
			car.res_Car = this;
			car.current_wp = currWP.transform;
			car.agent.SetDestination(currWP.transform.position);
			// The car is counted only after a successful spawn, so the cap in CanMakeBot applies
			// to cars actually created.
			botNum++;
		}
	}

	public bool CanMakeBot()
	{
		if (botNum >= botMax)
		{
			return false;
		}

		return true;
	}
}
