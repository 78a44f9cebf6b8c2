/*
 * Spawns pedestrian prefabs from bot at radius around this object every botAddDelay seconds when
 * MakeBotArroundPlayer is set, up to botMax alive. Each Ai_Man gets this spawner so it can lower
 * botNum on despawn.
 */
using UnityEngine;

public class Res_Man : MonoBehaviour
{

	public int[] man;

	private int timer;
	public int botcount;

	public int botNum;

	public int botMax;
	public int radius;
	public GameObject[] bot;

	private float _t;

	public bool MakeBotArroundPlayer;

	public float botAddDelay;

   
    private float lifeDistance = 10f;

	void Start()
	{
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

			if (_t <= 0)
			{
				_t = botAddDelay;
				// MakeBot raises the count for each pedestrian it makes; pedestrians decrement it
				// when they despawn or fail to land on the NavMesh.
				MakeBot();
			}
		}
	}
	public void MakeBot()
	{
		if (CanMakeBot())
		{
			int alpha = Random.Range(0, 360);

			Vector3 random_radius = new Vector3(radius * Mathf.Sin(alpha), 0, radius * Mathf.Cos(alpha));

			GameObject Man = Instantiate(bot[Random.Range(0, bot.Length)], transform.position + random_radius,
					Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0))) as GameObject;
            // This is set right after Instantiate, before Ai_Man.Start runs and reads res_Man if
            // the pedestrian fails to reach the NavMesh.
            Man.GetComponent<Ai_Man>().res_Man = this;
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
