/*
 * Runs the main menu. On Awake it seeds saved progress in PlayerPrefs, builds one button per level
 * and shows the stored score. Choosing a level writes levelCurrent and then loads the Game scene.
 * The shop spends the shared scores value through Buy, which ShopController also reaches through
 * the static Instance. Purchases and upgrade levels live only in PlayerPrefs keys, and LoadShop
 * reads them back to redraw the shop after each purchase attempt.
 */
using UnityEngine;

using UnityEngine.SceneManagement;


public class MenuManager : MonoBehaviour

{

	private static MenuManager instance;

	/// <summary>
	/// Cached on first access by searching the loaded scene; it stays null if no MenuManager
	/// exists.
	/// </summary>
	public static MenuManager Instance

	{

		get {

			if (instance == null) {

				instance = FindObjectOfType<MenuManager> ();

			}

			return instance;

		}

	}

	

	[Header ("GUI")]

	public GameObject popupMainMenu;

	public GameObject popupLevels;

	public GameObject panelShop;

	public GameObject popupOptions;

	public GameObject textLoading;

	public GameObject textLoadingLevel;

	

	[Header ("Button Audio On/Off")]

	public UnityEngine.UI.Image imageSoundButton;

	public Sprite soundEnabled;

	public Sprite soundDisabled;

	

	[Header ("Buttons Select Level")]

	public GameObject panelLevels;

	public GameObject levelButton;

	public LevelButton[] levelButtons;

	[Header ("Main Camera")]

	public Camera cameraMain;

	public AudioListener cameraAudioListener;

	[Header ("Sounds")]

	public AudioSource soundEffects;

	public AudioSource music;

	

	[Header ("Game Parameters")]

	public int LevelMax = 6;

	public int unlimitedModePrice = 3000;

	public int paidVersionMoney = 5000;



	[Header("Shop")]

	public UnityEngine.UI.Text scoresText;

	public Upgrade[] upgrades;

	public GameObject buyUnlimitedModeButton;

	public GameObject playUnlimitedModeButton;

	/// <summary>
	/// Spends count from the saved scores only when enough are stored, then saves and shows the new
	/// total; when it returns false, scores are unchanged. With 500 stored, Buy(300) leaves 200 and
	/// returns true, while Buy(600) returns false.
	/// </summary>
	public bool Buy(int count)

	{

		int scores = PlayerPrefs.GetInt("scores", 0);

		if(count <= scores)

		{

			scores -= count;

			PlayerPrefs.SetInt("scores", scores);

			scoresText.text = scores.ToString();

			return true;

		}

		return false;

	}



	public void OpenGameURL(string sURL)

	{

		Application.OpenURL(sURL);

	}



	float ftimer;

	

	

	void Awake()

	{

		// Has to run before any button handler, because it creates the levelButtons array and the
		// level keys that btnStart and LoadLevelButtons read.
		PlayerPrefsLoad ();

		

		Time.timeScale = 1;

	}



	void Update ()

	{

		ftimer += Time.unscaledDeltaTime;

	}

	

	/// <summary>
	/// Adds money by spending a negative amount: with 50 stored, Buy(-100) passes the check and
	/// saves 50 - (-100) = 150.
	/// </summary>
	public void Reward(int money)

	{

		Buy (-money);

	}



	public void btnQuit()

	{

		Application.Quit();

	}



	public void btnStart()

	{

		Time.timeScale = 1;

		// levelMax mirrors LevelMax and is rewritten on every Awake, so a one-level game skips the
		// level popup and loads level 1 directly.
		if(PlayerPrefs.GetInt ("levelMax") == 1)

		{

			PlayerPrefs.SetInt("levelCurrent", 1);

			textLoading.SetActive (true);

			Application.LoadLevel ("Game");

			// The event object is looked up by name on every tap, so it must exist in the scene at
			// that moment or the GetComponent call throws.
			GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Tap Play Game");



		} else 

		{

			popupMainMenu.SetActive (false);

			popupLevels.SetActive (true);

		}

	}

	

	public void btnLevel (int n)

	{

		Debug.Log ("<color=yellow><b>Уровень "+n.ToString()+" загружен</b></color>");

		Time.timeScale = 1;

		PlayerPrefs.SetInt("levelCurrent", n);

		textLoadingLevel.SetActive (true);

		Application.LoadLevel ("Game");

	}

	

	public void PlayerPrefsLoad()

	{

		PlayerPrefs.SetInt("levelMax", LevelMax);



		if(PlayerPrefs.HasKey("sound")==false)

		{

			PlayerPrefs.SetInt("sound", 1);

		}

		if (PlayerPrefs.HasKey ("scores") == false) {

			int scores = PlayerPrefs.GetInt ("scores", 0);

		}

		if(PlayerPrefs.HasKey("levelCurrent")==false)

		{

			PlayerPrefs.SetInt("levelCurrent", 1);

		}

		if(PlayerPrefs.HasKey("levelStars1")==false)

		{

			PlayerPrefs.SetInt("levelStars1", 0);

		}



		// Levels without a saved key start at -1. Any level with at least one star sets the next
		// level from -1 (or no key yet) to 0, one step per level in loop order.
		for(int i=1; i <= LevelMax; i++)

		{

			if (PlayerPrefs.HasKey ("levelStars" + i.ToString()) == false) {

				PlayerPrefs.SetInt("levelStars"+i.ToString(), -1);

				

			}

			

			else if(PlayerPrefs.GetInt("levelStars"+i.ToString()) > 0)

			{

				// Example with LevelMax 3 and levelStars1 = 2: at i = 1, levelStars2 goes from
				// missing to 0; at i = 2 that key now exists with 0, so nothing more opens. The
				// last level has no next key to write.
				if(i != PlayerPrefs.GetInt("levelMax"))

				{

					if (PlayerPrefs.GetInt ("levelStars" + (i + 1).ToString (), -1) == -1) {

						PlayerPrefs.SetInt ("levelStars" + (i + 1).ToString (), 0);

					}

				}

			}

			



		}



		if(LevelMax != 1) {

			// Index 0 reuses the template button already in the scene as level 1; the clones for
			// levels 2..LevelMax fill indexes 1..LevelMax-1.
			levelButtons = new LevelButton[LevelMax];

			levelButtons [0] = levelButton.GetComponent<LevelButton> ();



			for (int i=2; i <= LevelMax; i++) {

				GameObject tempLevelButton = Instantiate (levelButton) as GameObject;

				tempLevelButton.transform.parent = panelLevels.transform;

				tempLevelButton.name = "btnLevel" + i.ToString ();

				tempLevelButton.GetComponent<LevelButton> ().levelNumber = i;

				tempLevelButton.GetComponent<LevelButton> ().textLevelNumber.text = i.ToString ();

				// Setting transform.parent keeps the world scale, so the local scale is reset to 1
				// to match the template inside the panel.
				tempLevelButton.transform.localScale = new Vector3 (1, 1, 1);



				levelButtons [i - 1] = tempLevelButton.GetComponent <LevelButton> ();

			}



			LoadLevelButtons ();

		}



		scoresText.text = PlayerPrefs.GetInt ("scores", 0).ToString ();

	}



	/// <summary>
	/// Gives each button its level's saved star value: -1 for a level PlayerPrefsLoad has not
	/// opened, 0 for an open level with no stars.
	/// </summary>
	public void LoadLevelButtons()

	{

		for (int i=0; i < levelButtons.Length; i++) {

			levelButtons [i].SetStars (PlayerPrefs.GetInt ("levelStars" + (i + 1).ToString ()));

		}

	}

	

	public void btnSoundOnOff()

	{

		bool b = false;

		// The toggle is stored under "sound" (1 = on), and the camera's AudioListener is switched to match.
		if(PlayerPrefs.GetInt("sound") == 0)

		{

			PlayerPrefs.SetInt("sound", 1);

			

			b = true;

			imageSoundButton.sprite = soundEnabled;

		}

		else

		{

			PlayerPrefs.SetInt("sound", 0);

			b = false;

			imageSoundButton.sprite = soundDisabled;

		}

		

		// Found by name rather than through cameraAudioListener, so the camera object must be
		// named Main Camera.
		GameObject.Find ("Main Camera").GetComponent<AudioListener> ().enabled = b;

	}



	public void PlayUnlimited()
	{
        PlayerPrefs.SetInt("unlimitedMode", 1);
    }



	/// <summary>
	/// Redraws the shop from PlayerPrefs. Each upgrade's saved level is the number of its prices
	/// already paid: with 2 of 4 paid, the bar fills to 0.5 and shows prices[2]; at 4 of 4, the
	/// price display is hidden.
	/// </summary>
	private void LoadShop()

	{

		PlayerPrefs.SetInt ("unlimitedMode", 0);

		bool bought = PlayerPrefs.GetInt ("unlimitedModeBought", 0) == 1;

		if (bought) {

			playUnlimitedModeButton.SetActive (true);

			buyUnlimitedModeButton.SetActive (false);

		}



		foreach (var upgrade in upgrades) {

			int level = PlayerPrefs.GetInt (upgrade.name, 0);

			upgrade.progressImage.fillAmount = (float)level / (float)upgrade.prices.Length;

			upgrade.levelText.text = upgrade.GetLevel (level);



			if (level == upgrade.prices.Length) 

			{

                upgrade.priceText.transform.parent.gameObject.SetActive(false);

			} 

			else 

			{

				upgrade.priceText.text = upgrade.prices [level].ToString ();

			}

		}



		scoresText.text = PlayerPrefs.GetInt("scores", 0).ToString ();

	}



	public void BuyUnlimitedMode()

	{

		int upgradesCount = PlayerPrefs.GetInt ("upgradesCount", 0);

		// upgradesCount is shared with BuyUpgrade. Counts 2, 5, 8 trigger ShowNow, so every third
		// purchase attempt, paid or not, calls it first.
		if (upgradesCount % 3 == 2) {

			GBNHZshow.Instance.ShowNow ();

		}

		PlayerPrefs.SetInt ("upgradesCount", upgradesCount + 1);



		if (Buy (unlimitedModePrice)) {

			PlayerPrefs.SetInt ("unlimitedModeBought", 1);

		}

		LoadShop ();

	}



	public void BuyUpgrade(string upgradeName)

	{

		int upgradesCount = PlayerPrefs.GetInt ("upgradesCount", 0);

		if (upgradesCount % 3 == 2) {

			GBNHZshow.Instance.ShowNow ();

		}

		PlayerPrefs.SetInt ("upgradesCount", upgradesCount + 1);



		foreach (var upgrade in upgrades) {

			if (string.Compare (upgrade.name, upgradeName, true) == 0) {

				// level is the number of prices already paid, so prices[level] is the next one.
				// Only the first matching upgrade is handled, then the loop stops.
				int level = PlayerPrefs.GetInt (upgradeName, 0);

				if (Buy (upgrade.prices [level])) {

					PlayerPrefs.SetInt (upgradeName, level + 1);

				}

				break;

			}

		}

		LoadShop ();

	}

}
