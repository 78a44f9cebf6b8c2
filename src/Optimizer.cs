/*
 * Turns objects tagged "Optimizer" on or off according to their horizontal distance from this
 * transform. Each frame checks `steps` objects in turn, so the whole list is covered over several
 * frames.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour
{

    /// <summary>
    /// Compared against the squared XZ distance, so 2500 keeps objects within 50 units active.
    /// </summary>
    public float dist;
    public int steps;

    private GameObject[] gos;
    /// <summary>
    /// Round-robin cursor that carries over between frames.
    /// </summary>
    int x;
    float d, dx, dy;

    void Awake()
    {
        // Collected once, and FindGameObjectsWithTag returns only active objects, so objects
        // tagged later or inactive at this point are never managed.
        gos = GameObject.FindGameObjectsWithTag("Optimizer");
    }
    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < steps; i++)
        {


            // The cursor advances before it is used, so the first object checked is index 1.
            x++;
            if (x >= gos.Length)
            {
                x = 0;
            }
            dx = transform.position.x - gos[x].transform.position.x;
            dy = transform.position.z - gos[x].transform.position.z;

            // The height difference is ignored.
            d = (dx * dx) + (dy * dy);

            if (d < dist)
            {
                if (!gos[x].activeSelf)
                {
                    gos[x].SetActive(true);
                }
            }
            else
            {
                if (gos[x].activeSelf)
                {
                    gos[x].SetActive(false);
                }
            }
        }
    }
}
