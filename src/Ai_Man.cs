/*
 * Moves a pedestrian across a NavMesh between randomly chosen "ManPoint" objects, walking or
 * running depending on isPlayerTarget. It despawns once it is more than 80 units from its Res_Man
 * spawner, and it updates that spawner's count whenever it leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ai_Man : MonoBehaviour
{

	/// <summary>
	/// The points are found by tag once and cached for every pedestrian. They are searched for
	/// again when the cache is null or its first entry has been destroyed.
	/// </summary>
	public static GameObject[] Point_Man
	{
		get
		{
			if (_point_Man == null || _point_Man[0] == null)
			{
				_point_Man = GameObject.FindGameObjectsWithTag("ManPoint");
			}
			return _point_Man;
		}
	}
	public bool isPlayerTarget;

	public Res_Man res_Man;

	public int i;

	private static GameObject[] _point_Man;

	public float speedMove = 0.1f;

	private float targetDistance = 2f;

	private float lifeDistance = 80f;

	public UnityEngine.NavMeshAgent controller;

	public Animator animator;

	private Animation anim;

	private bool move;

	private Vector3 target;

	public Transform curr_point;
	void Start()
	{
		target = Vector3.zero;
		move = false;
		animator = GetComponent<Animator>();
		controller = GetComponent<UnityEngine.NavMeshAgent>();
		speedMove = Random.Range(0.02f, 0.05f);
		targetDistance = 2f;
		lifeDistance = 80f;
		curr_point = Point_Man[Random.Range(0, Point_Man.Length)].transform;
		if (controller.isOnNavMesh)
		{
			controller.SetDestination(curr_point.position);
		}
		animator.SetFloat("speed", 0.1f);
		// A pedestrian placed off the NavMesh cannot path, so it lowers the spawner's count, asks
		// for a replacement and removes itself.
		if(!controller.isOnNavMesh) {
			res_Man.botNum--;
			res_Man.MakeBot();
			Destroy(gameObject);
		}
	}

	void Update()
	{
		if (isPlayerTarget)
		{
			animator.SetFloat("speed", 0.6f);
			controller.speed = 5f;
		}
		else
		{
			animator.SetFloat("speed", 0.1f);
			controller.speed = 1.2f;
		}
		// Within 2 units of the current point a new random point is chosen, so the walk never
		// ends.
		if (controller.remainingDistance < targetDistance)
		{
			curr_point = Point_Man[Random.Range(0, Point_Man.Length)].transform;
			controller.SetDestination(curr_point.position);
		}
		Vector3 p_vector = res_Man.transform.position - transform.position;
		float s = p_vector.magnitude;
		if (s > lifeDistance)
		{
			res_Man.man[i] = 0;
			res_Man.botNum--;
			Destroy(gameObject);
		}
	}
}
