/*
 * Drives a car toward a target point each physics step by turning the child `car` to face the
 * target, slerping this transform toward that facing and stepping forward. Triggers named
 * "point_car" hand it a random next waypoint. As a cop within 30 units of the Res_Car, it
 * retargets onto that car, plays the siren and slows when close. Update destroys the car when it
 * is farther than lifeDistance from the Res_Car, or when health drops below zero, in which case it
 * also spawns the "Explosion" prefab from Resources.
 */
using UnityEngine;

public class Ai_Car : MonoBehaviour {
    public Res_Car res_Car;
    public int i;
    public float speedRotation;
    public GameObject car;
    public Vector3 target;
    public Vector3 target2;
    public int health;
    /// <summary>
    /// Start overwrites this with 90, so 40 holds only until Start runs.
    /// </summary>
    private float lifeDistance = 40;


    public bool cop;
    public AudioSource migalka_sound;
    public GameObject migalka_red;
    public GameObject migalka_blue;

    int migalka_t;
    bool oneshot;
    public float speedMove = 0.1f;
    public float tt;

	// Use this for initialization
	void Start () {
        health = 150;
        speedRotation = 0.1f;
        speedMove = UnityEngine.Random.Range(0.2f, 0.2f);
        lifeDistance = 90;
        transform.LookAt(target);

    }

    private void FixedUpdate()
    {
        if (!cop)
        {
            car.transform.LookAt(target);
            // A fixed Slerp factor of speedRotation (0.1) closes a tenth of the remaining angle
            // per physics step, so the turn eases out instead of running at a fixed rate.
            transform.rotation = Quaternion.Slerp(transform.rotation, car.transform.rotation, speedRotation);
            transform.position += transform.forward * speedMove;
        }
        else
        {
            Vector3 distance = res_Car.transform.position - transform.position;
            float dist = distance.magnitude;
            // Within 9 units of the Res_Car a cop neither turns nor moves.
            if (dist > 9)
            {
                car.transform.LookAt(target);
                transform.rotation = Quaternion.Slerp(transform.rotation, car.transform.rotation, speedRotation);
                transform.position += transform.forward * speedMove;
            }
        }

        migalka_t += 1;


    }
    void Update () {
       
        Vector3 distance = res_Car.transform.position - transform.position;
        float dist = distance.magnitude;


        if (cop && dist < 30)
        {
            // The target keeps this car's own y, so LookAt turns it only about the vertical axis.
            target = new Vector3(res_Car.transform.position.x, transform.position.y, res_Car.transform.position.z);
    
            if (!oneshot)
            {
                oneshot = true;
         
            }

          

            if (!migalka_sound.isPlaying)
            {
                migalka_sound.Play();
            }
            if (migalka_t == 5)
            {
            }

            else if (migalka_t >= 10)
            {
                migalka_t = 0;
            }

            // Below 8 units the cop creeps at 0.05 per step; from 8 to 30 it drives at 0.2, the
            // same speed Start gives.
            if (dist < 8)
            {
                
                speedRotation = 0.05f;
                speedMove = 0.05f;
            }
            else
            {
                speedRotation = 0.1f;
                speedMove = 0.2f;
            }
        }

        if (dist > lifeDistance)
        {
            Destroy(gameObject);
        }
        if (health < 0)
        {
            GameObject cloneboom= (GameObject)Instantiate(Resources.Load("Explosion", typeof(GameObject)));
            cloneboom.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            Destroy(gameObject);
        }

        // tt grows 7 per second and wraps at 200. Red follows cos and blue follows sin, so each
        // intensity swings between 0 and 4, a quarter cycle apart.
        tt += 7 * Time.deltaTime;
        if (tt > 200) tt = 0;
        if (migalka_red != null)
        {
            migalka_red.GetComponent<Light>().intensity = 2 + 2 * Mathf.Cos(tt);
        }
        if (migalka_blue != null)
        {
            migalka_blue.GetComponent<Light>().intensity = 2 + 2 * Mathf.Sin(tt);
        }
    }

    private void OnDestroy()
    {
    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.name == "point_car")
        {
            Point_car point = other.GetComponent<Point_car>();
            // The int overload of Random.Range excludes its upper bound, so i is a valid index
            // into point.next.
            int i = Random.Range(0, point.next.Length);
            target = new Vector3(point.next[i].transform.position.x, point.next[i].transform.position.y, point.next[i].transform.position.z);
            target2 = target;


        }

        if (other.name == "collider")
        {
            // From 150 health, three "car" hits (150 - 180 = -30) take it below zero, while
            // "collider" hits cost only 3 each.
            health -= 3;

        }
        if (other.tag == "car")
        {
            health -= 60;

        }

    }

}
