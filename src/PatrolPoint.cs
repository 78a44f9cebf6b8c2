/*
 * Marks a checkpoint that the player drives through. Entering its trigger spawns particles and
 * reports the point to LevelController, which moves the target to the next point and calls
 * SpawnCriminals on it.
 */
using UnityEngine;

public class PatrolPoint : MonoBehaviour
{
    /// <summary>
    /// Compared with Random.value, which lies in 0..1, so 0.1 spawns a criminal about one time in
    /// ten.
    /// </summary>
    public float spawnPossibility = 0.1f;

    public bool isChecked;

    Renderer icon;
    LevelController levelController;

    private void Awake()
    {
        icon = GetComponentInChildren<Renderer>();
    }

    private void Start()
    {
        // Fetched in Start, after every Awake has run, so LevelController's Awake has already
        // built its point list.
        levelController = LevelController.Instance;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            // mark point as checked
            isChecked = true;
            GameObject go = Instantiate(GameController.Instance.patrolPointParticles) as GameObject;
            go.transform.position = transform.position;
            // let level controller to react on our point checked
            levelController.CheckPatrolPoint(this);
        }
    }



    // spawn criminal with some probability on this point
    public bool SpawnCriminals()
    {
        // Returns whether a criminal was spawned.
        if (Random.value < spawnPossibility)
        {
            GameObject go = Instantiate(GameController.Instance.GetRandomCriminal(), transform.position, transform.rotation) as GameObject;
            return true;
        }
        return false;
    }

}
