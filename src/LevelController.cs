using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Runs one level: a queue of patrol points, criminal counting, money earned and the win check.
/// </summary>
public class LevelController : MonoBehaviour
{

    #region Vars

    private static LevelController instance;
    public static LevelController Instance
    {
        get
        {
            // if instance is null = find instance / if it doesn't exists = create new one
            if (instance == null)
            {
                // Falls back to a scene search, then to a fresh object, so callers never get null.
                instance = FindObjectOfType<LevelController>();
                if (instance == null)
                {
                    instance = new GameObject("LevelController", typeof(LevelController)).GetComponent<LevelController>();
                }
            }
            //else already assigned instance = return it

            return instance;
        }
    }

    [SerializeField] int neededCriminals = 1;
    public int NeededCriminals
    {
        get
        {
            return neededCriminals;
        }
        // Every write counts as one arrest: it also lowers spawnedCriminals, pays 40 + 10 per
        // current level (level 3 pays 70) and checks for a win.
        private set
        {
            neededCriminals = value;
            spawnedCriminals--;
            levelMoney += 40 + 10 * GameController.Instance.currentLevel;
            // Shows level earnings plus the saved "scores" total; levelMoney is not saved here.
            UIController.Instance.currencyText.text = (levelMoney + PlayerPrefs.GetInt("scores")).ToString();
            CheckWin();
        }
    }

    public Transform startPosition;
    public List<PatrolPoint> patrolPoints;
    public PatrolPoint targetPoint;

    AudioSource audioSource;
    ArrowBehaviour arrow;

    int levelCriminals, spawnedCriminals, levelMoney;

    #endregion



    /// <summary>
    /// Assumes at least one PatrolPoint child, since index 0 is used without a check.
    /// </summary>
    void Awake()
    {
        // get references to the patrol points in level
        patrolPoints = new List<PatrolPoint>(GetComponentsInChildren<PatrolPoint>());

        // disable all patrol points
        foreach (PatrolPoint p in patrolPoints)
        {
            p.gameObject.SetActive(false);
        }

        // activate first point
        patrolPoints[0].gameObject.SetActive(true);
        targetPoint = patrolPoints[0];

        // save count of needed criminals
        levelCriminals = neededCriminals;
    }

    void Start()
    {
        // set target for minimap
        MapNavigator.Instance.Target = targetPoint.transform;

        // place player at start position
        PlayerBehaviour.Instance.transform.position = startPosition.position;
        PlayerBehaviour.Instance.transform.rotation = startPosition.rotation;

        // update UI
        UIController.Instance.CriminalsCount(0, levelCriminals);

        audioSource = Camera.main.GetComponent<AudioSource>();
        arrow = FindObjectOfType<ArrowBehaviour>();
        Time.timeScale = 1;

        UIController.Instance.currencyText.text = (levelMoney + PlayerPrefs.GetInt("scores")).ToString();

        arrow.target = targetPoint.transform;
    }


    void Update()
    {

    }

    /// <summary>
    /// Only points still in the list count, so touching an already removed point does nothing.
    /// </summary>
    public void CheckPatrolPoint(PatrolPoint point)
    {
        // check if our point is in list
        if (patrolPoints.Contains(point))
        {
            // Position is kept before removal because the payout depends on the distance to the
            // next point.
            Vector3 prevPos = point.transform.position;
            // disable point and remove it from list
            point.gameObject.SetActive(false);
            patrolPoints.Remove(point);

            // if we have more points available
            if (patrolPoints.Count > 0)
            {
                // update target
                targetPoint = patrolPoints[0];
                // earn money
                levelMoney += (int)((prevPos - targetPoint.transform.position).magnitude * 0.3f);
                // activate new Patrol Point
                targetPoint.gameObject.SetActive(true);

                // update target for minimap
                MapNavigator.Instance.Target = targetPoint.transform;

                // spawn criminals
                targetPoint.SpawnCriminals();

                // set target for arrow
                arrow.target = targetPoint.transform;
                arrow.color = arrow.patrolArrowColor;
            }
        }
    }

    /// <summary>
    /// Hides the current patrol point so the player follows the criminal until ArrestCriminal shows
    /// it again.
    /// </summary>
    public void FollowCriminal(CriminalBehaviour criminal)
    {
        // update UI
        UIController.Instance.CriminalsCount(levelCriminals - neededCriminals, levelCriminals, false);

        // disable patrol point
        targetPoint.gameObject.SetActive(false);
        audioSource.Play();

        // set target for arrow
        arrow.target = criminal.transform;
        arrow.color = arrow.arrestArrowColor;
    }

    void CheckWin()
    {
        // Can start DelayedWin more than once if arrests keep coming after the goal is reached.
        if (neededCriminals <= 0)
        {

            StartCoroutine(DelayedWin());
        }

    }

    IEnumerator DelayedWin()
    {
        yield return new WaitForSeconds(2);
        GameController.Instance.Win(levelMoney, levelCriminals);
    }

    public void ArrestCriminal()
    {
        // Goes through the setter, so the payout and win check happen before the UI update below.
        NeededCriminals--;
        UIController.Instance.CriminalsCount(levelCriminals - neededCriminals, levelCriminals);

        targetPoint.gameObject.SetActive(true);
        audioSource.Stop();

        // set target for arrow
        arrow.target = targetPoint.transform;
        arrow.color = arrow.patrolArrowColor;

        StartCoroutine(DelayedAds(2));
    }

    IEnumerator DelayedAds(float time)
    {
        yield return new WaitForSeconds(time);
        GBNHZshow.Instance.ShowNow();
    }
}
