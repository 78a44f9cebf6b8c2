/*
 * Places a map icon for the current target near the player. A lazily found or created singleton
 * holds the target, which LevelController sets, and Update moves the target's icon so it never
 * sits further than iconDistance from the player.
 */
using UnityEngine;
using System.Collections;

public class MapNavigator : MonoBehaviour
{
    private static MapNavigator instance;

    public static MapNavigator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MapNavigator>();
                if (instance == null)
                {
                    instance = new GameObject("MapNavigator", typeof(MapNavigator)).GetComponent<MapNavigator>();
                }
            }
            return instance;
        }
    }

    public Transform player;
    Transform target;
    public Transform Target
    {
        get
        {
            return target;
        }
        set
        {
            target = value;
            // The first child Renderer of the new target is taken as its icon, so every target
            // needs one.
            targetIcon = target.GetComponentInChildren<Renderer>().transform;
        }
    }
    
    public Transform arrow;
    public float iconDistance;
    Transform targetIcon;
    NavMeshPath path;

    private void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {

        // Update needs target to be set first; LevelController sets it from its Start.
        Vector3 dist = target.position - player.position;
        float length = dist.magnitude;

        // With iconDistance 10 and a target 25 units away, the icon is pulled to 10 units from the
        // player along the line to the target.
        if (length > iconDistance)
        {
            targetIcon.position = player.position + dist.normalized * iconDistance;
        }
        else
        {
            // Once the target is close enough, the icon goes back to its own origin under the
            // target.
            targetIcon.localPosition = Vector3.zero;
        }
    }

    IEnumerator CalculatePath()
    {
        while (true)
        {
            if (target != null)
            {
                // Recalculates the route once per second, using area mask 8, and writes it into
                // path.
                NavMesh.CalculatePath(player.position, target.position, 8, path);
            }

            yield return new WaitForSeconds(1);
        }
    }


}
