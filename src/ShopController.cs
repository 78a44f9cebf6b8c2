/*
 * Character and horse shop. LoadData reads bought flags and the active choices from PlayerPrefs.
 * Changing the selected index moves the camera to that item's camPos and refreshes the stats,
 * price and play button. Only bought items become active and saved. Buy spends through
 * MenuManager's shared scores, records the purchase, then reloads the data so the view shows it as
 * owned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public enum PurchaseType {
    Human, Horse
}

public class ShopController : MonoBehaviour {
    private static ShopController instance;
    public Purchase[] humans;
    public Purchase[] horses;
    public Image[] statsImages;
    public GameObject[] humansTexts;
    public GameObject[] horseTexts;
    public Text priceText;
    public GameObject playButton;
    public int activeHuman;
    public int activeHorse;

    public Text nameText;

    /// <summary>
    /// Searches the scene on first access and creates a new ShopController object if none is found.
    /// </summary>
    public static ShopController Instance
    {
        get {
            if (!instance) {
                instance = FindObjectOfType<ShopController>();
                if (!instance) {
                    instance = new GameObject("ShopController").AddComponent<ShopController>();
                }
            }
            return instance;
        }
    }

    private int _selectedHuman;

    private int SelectedHuman {
        get {
            return _selectedHuman;
        }

        // Every assignment, even of the same value, stops the previous camera move, starts a new
        // one and refreshes the stats; an unbought index is shown but leaves activeHuman and its
        // saved key alone.
        set {
            _selectedHuman = value;
            if (humans[_selectedHuman].bought)
            {
                activeHuman = value;
                PlayerPrefs.SetInt("activeHuman", value);
            }

            if (camCoroutine != null) {
                StopCoroutine(camCoroutine);
            }
            camCoroutine = StartCoroutine(SetCamPos(1f, humans[value].camPos));

            UpdateStats();
        }
    }

    private int _selectedHorse;

    private int SelectedHorse
    {
        get
        {
            return _selectedHorse;
        }

        // Works like SelectedHuman, but for the horses array and the activeHorse key.
        set
        {
            _selectedHorse = value;
            if (horses[_selectedHorse].bought)
            {
                activeHorse = value;

                PlayerPrefs.SetInt("activeHorse", value);
            }

            if (camCoroutine != null)
            {
                StopCoroutine(camCoroutine);
            }
            camCoroutine = StartCoroutine(SetCamPos(1f, horses[value].camPos));

            UpdateStats();
        }
    }

    public PurchaseType currentType;

    public Transform camPos;
    private Coroutine camCoroutine;

    private Transform cam;
    void OnEnable() {
    }

    void Awake() {
    }

    void Start()
    {
        LoadData();
        // cam is set first, since the coroutine's first step runs at once.
        cam = Camera.main.transform;
        // _selectedHuman is still 0 here, so this first move aims at humans[0]; the next two lines
        // load the saved active indexes, and SetTab then restarts the move toward the active
        // human.
        camCoroutine = StartCoroutine(SetCamPos(1f, humans[SelectedHuman].camPos));
        _selectedHuman = activeHuman;
        _selectedHorse = activeHorse;
        SetTab(false);
    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Saves the current active choices again, for any code that reads these keys later.
    /// </summary>
    public void Play() {
        PlayerPrefs.SetInt("activeHuman", activeHuman);
        PlayerPrefs.SetInt("activeHorse", activeHorse);
    }

    public void SetTab(bool horse) {
        if (horse)
        {
            currentType = PurchaseType.Horse;
            // The self-assignment runs the setter only for its side effects: the camera move
            // toward the current horse and the stats refresh.
            SelectedHorse = SelectedHorse;

            for (int i = 0; i < humansTexts.Length; i++)
            {
                humansTexts[i].SetActive(false);
            }

            for (int i = 0; i < horseTexts.Length; i++)
            {
                horseTexts[i].SetActive(true);
            }
        } else
        {
            currentType = PurchaseType.Human;
            SelectedHuman = SelectedHuman;

            for (int i = 0; i < humansTexts.Length; i++)
            {
                humansTexts[i].SetActive(true);
            }

            for (int i = 0; i < horseTexts.Length; i++)
            {
                horseTexts[i].SetActive(false);
            }
        }

        UpdateStats();
    }

    /// <summary>
    /// The loop tests only the duration, so it keeps running every frame until StopCoroutine ends
    /// it. t reaches 1 after about time seconds, and from then on SmoothStep gives 1 and the camera
    /// sits on the target.
    /// </summary>
    IEnumerator SetCamPos(float time, Transform target) {
        float t = 0f;
        while (time > 0) {
            t += Time.deltaTime / time;
            float step = Mathf.SmoothStep(0f, 1f, t);
            cam.position = Vector3.Lerp(cam.position, target.position, step);
            cam.rotation = Quaternion.Lerp(cam.rotation, target.rotation, step);
            yield return 0;
        }
    }

    /// <summary>
    /// Index 0 of each list always counts as bought; the others need their saved key to equal 1. A
    /// missing active key reads as 0.
    /// </summary>
    void LoadData()
    {
        humans[0].bought = true;
        for (int i = 1; i < humans.Length; i++)
        {
            humans[i].bought = PlayerPrefs.GetInt("humanBought" + i) == 1;
        }

        horses[0].bought = true;
        for (int i = 1; i < horses.Length; i++)
        {
            horses[i].bought = PlayerPrefs.GetInt("horseBought" + i) == 1;
        }
        activeHuman = PlayerPrefs.GetInt("activeHuman");
        activeHorse = PlayerPrefs.GetInt("activeHorse");
    }

    /// <summary>
    /// The index stays within 0..Length-1 and does not wrap; PrevHuman and the horse methods use
    /// the same bounds.
    /// </summary>
    public void NextHuman()
    {
        if (SelectedHuman < humans.Length - 1)
        {
            SelectedHuman++;
        }
    }

    public void PrevHuman()
    {
        if (SelectedHuman > 0)
        {
            SelectedHuman--;
        }
    }

    public void NextHorse()
    {
        if (SelectedHorse < horses.Length - 1)
        {
            SelectedHorse++;
        }
    }

    public void PrevHorse()
    {
        if (SelectedHorse > 0)
        {
            SelectedHorse--;
        }
    }

    public void Buy()
    {
        switch (currentType)
        {
            case PurchaseType.Human:
                if (MenuManager.Instance.Buy(humans[SelectedHuman].price))
                {
                    PlayerPrefs.SetInt("humanBought" + SelectedHuman, 1);
                    // The assignment inside the call makes the new purchase active in memory and
                    // in PlayerPrefs at the same time.
                    PlayerPrefs.SetInt("activeHuman", activeHuman = SelectedHuman);
                    StartCoroutine(DelayedAds(10f));
                }
                break;
            case PurchaseType.Horse:
                if (MenuManager.Instance.Buy(horses[SelectedHorse].price))
                {
                    PlayerPrefs.SetInt("horseBought" + SelectedHorse, 1);
                    PlayerPrefs.SetInt("activeHorse", activeHorse = SelectedHorse);
                    StartCoroutine(DelayedAds(10f));
                }
                break;
        }

        // Reloads the bought flags so the item just paid for shows as owned; a failed purchase
        // changes nothing.
        LoadData();
        UpdateStats();
    }

    /// <summary>
    /// neededAds and adsTime stay saved for the wait. WaitForSeconds uses scaled time, and if this
    /// object is disabled or destroyed first, the coroutine stops and neededAds stays 1.
    /// </summary>
    IEnumerator DelayedAds(float delay) {
        PlayerPrefs.SetInt("neededAds", 1);
        PlayerPrefs.SetFloat("adsTime", Time.realtimeSinceStartup + delay);

        yield return new WaitForSeconds(delay);
        PlayerPrefs.SetInt("neededAds", 0);
        GBNHZshow.Instance.ShowNow();
    }

    /// <summary>
    /// Each stat image needs a matching entry in the item's stats array. The price, play button and
    /// name are set inside the loop, so an empty statsImages leaves them unchanged.
    /// </summary>
    void UpdateStats()
    {
        switch (currentType)
        {
            case PurchaseType.Human:
                for (int i = 0; i < statsImages.Length; i++)
                {
                    statsImages[i].fillAmount = humans[SelectedHuman].stats[i];
                    if (humans[SelectedHuman].bought)
                    {
                        priceText.transform.parent.gameObject.SetActive(false);
                        playButton.SetActive(true);
                    }
                    else
                    {
                        priceText.transform.parent.gameObject.SetActive(true);
                        playButton.SetActive(false);
                        priceText.text = humans[SelectedHuman].price.ToString();
                    }
                    nameText.text = humans[SelectedHuman].name;
                }
                break;
            case PurchaseType.Horse:
                for (int i = 0; i < statsImages.Length; i++)
                {
                    statsImages[i].fillAmount = horses[SelectedHorse].stats[i];
                    if (horses[SelectedHorse].bought)
                    {
                        priceText.transform.parent.gameObject.SetActive(false);
                        playButton.SetActive(true);
                    }
                    else
                    {
                        priceText.transform.parent.gameObject.SetActive(true);
                        playButton.SetActive(false);
                        priceText.text = horses[SelectedHorse].price.ToString();
                    }
                    nameText.text = horses[SelectedHorse].name;
                }
                break;
        }
    }
}
