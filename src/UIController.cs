/*
 * Game HUD controller. UpdatePanels shows only the panels whose state matches GameController's
 * current state. Other methods switch the mount, dismount and attack buttons and set the patrol or
 * arrest label with the criminal count. Other code reaches it through the static Instance, which
 * falls back to creating an empty UIController.
 */
using UnityEngine;
using UnityEngine.UI;

public enum GameState {
    Game, Pause, Win, Lose
}

[System.Serializable]
public class Panel {
    public GameState state;
    public GameObject panel;
    [HideInInspector]
    public string name;
}

public class UIController : MonoBehaviour {
    private static UIController instance;
    public Panel[] panels;

    public Text newRangText;

    [SerializeField]
    private GameObject attackButton, mountButton, dismountButton;

    [SerializeField]
    private Text criminalsCount;

    [SerializeField]
    private Text realCriminalsCount;

    [SerializeField]
    public Text earnedText;

    public Text currencyText;
    public Text rangText;

    public static UIController Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<UIController>();
                if (!instance)
                {
                    instance = new GameObject("UIController").AddComponent<UIController>();
                }
            }
            return instance;
        }
    }

    public void CanMount(bool mount) {
        mountButton.SetActive(mount);
    }

    /// <summary>
    /// Mount(true) shows only dismount; Mount(false) shows mount and attack and hides dismount.
    /// </summary>
    public void Mount(bool mount) {
        mountButton.SetActive(!mount);
        dismountButton.SetActive(mount);
        attackButton.SetActive(!mount);
    }

    /// <summary>
    /// Clears the cached static, so the next Instance access searches for the object in the current
    /// scene.
    /// </summary>
    void Awake()
    {
        instance = null;
    }

    void Start() {
        UpdatePanels();
    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Keeps each panel's name equal to its state's name, for example Pause.
    /// </summary>
    void OnValidate() {
        if (panels != null) {
            foreach (Panel panel in panels) {
                panel.name = panel.state.ToString();
            }
        }
    }

    /// <summary>
    /// Several panels may share a state and will all be shown; if none match, every panel is
    /// hidden.
    /// </summary>
    public void UpdatePanels() {
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].state != GameController.Instance.CurrentState)
            {
                panels[i].panel.SetActive(false);
            }
            else
            {
                panels[i].panel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// With count 2 and total 5, the label reads "2/5 criminals".
    /// </summary>
    public void CriminalsCount(int count, int total, bool patrol = true) {
        if (patrol)
        {
            criminalsCount.text = "Patrol";
        }
        else {
            criminalsCount.text = "Arrest";
        }
        realCriminalsCount.text = count.ToString() + "/" + total.ToString() + " criminals";
    }
}
