/*
 * Runs one play session: it loads the saved level prefab, shows the saved rank, shows a delayed ad
 * when one was requested, and handles win, lose, pause and scene changes. Every state change goes
 * through CurrentState, whose setter refreshes the UI panels. Level, score, stars, criminal total
 * and rank are kept in PlayerPrefs across scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Rang
{
	public int criminalsToAchieve;
	public string name;
}

public class GameController : MonoBehaviour
{
	#region Глобальные параметры игры
	private static GameController instance;
	/// <summary>
	/// Returns the scene's GameController and caches it, creating an empty one if none exists.
	/// </summary>
	public static GameController Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType<GameController>();

				if (!instance)
				{
					instance = new GameObject("GameController").AddComponent<GameController>();
				}
			}

			return instance;
		}
	}
	private GameState currentState;
	public GameState CurrentState
	{
		get { return currentState; }
		set
		{
			currentState = value;
			UIController.Instance.UpdatePanels();
		}
	}
	public int currentLevel;
	public GameObject[] levels;
	public GameObject[] criminalsPrefabs;
	public Rang[] rangs;
	public GameObject patrolPointParticles;
	public int totalCriminals;
	private int pauseCount;

	#endregion
	#region Сопровождение событий
	void Awake()
	{
		currentLevel = PlayerPrefs.GetInt("levelCurrent", 1);
		// Clamps the saved level so a value past the end reloads the last level; for example, a
		// saved 7 with 5 levels plays levels[4].
		if (currentLevel >= levels.Length)
		{
			currentLevel = levels.Length;
		}
		totalCriminals = PlayerPrefs.GetInt("totalCriminals");
		Instantiate(levels[currentLevel - 1]);
	}

	void Start()
	{
		int currentRang = PlayerPrefs.GetInt("currentRang");
		UIController.Instance.rangText.text = "Rank: " + rangs[currentRang].name;

		// запрос на показ рекламы
		if (PlayerPrefs.GetInt("neededAds") == 1)
		{
			PlayerPrefs.SetInt("neededAds", 0);
			// adsTime is compared against time since startup, so a time already passed shows the
			// ad at once.
			float timeDelay = PlayerPrefs.GetFloat("adsTime") - Time.realtimeSinceStartup;
			if (timeDelay < 0)
			{
				timeDelay = 0;
			}
			StartCoroutine(DelayedAds(timeDelay));
		}
	}

	IEnumerator DelayedAds(float time)
	{
		yield return new WaitForSeconds(time);
		GBNHZshow.Instance.ShowNow();
	}

	void Update()
	{
	}

	public void ChangeState(string _state)
	{
		// Enum.Parse throws on an unknown name. The same string then names the method that
		// BroadcastMessage calls on this object and its children.
		GameState _currentState = (GameState)System.Enum.Parse(typeof(GameState), _state);
		if (CurrentState != _currentState)
		{
			BroadcastMessage(_state);
		}
	}

	public GameObject GetRandomCriminal()
	{
		int randomCriminalNumber = Random.Range(0, criminalsPrefabs.Length);
		return criminalsPrefabs[randomCriminalNumber];
	}

	public void Win(int earnedMoney, int arrestedCriminals)
	{
		Debug.Log("Win!");
		Time.timeScale = 0;
		PlayerPrefs.SetInt("scores", PlayerPrefs.GetInt("scores") + earnedMoney);
		PlayerPrefs.SetInt("levelStars" + currentLevel, 3);
		UIController.Instance.earnedText.text = earnedMoney.ToString();

		// В этой части проверяем, не перешел ли игрок в звание выше, и если это так, то сообщаем, кем он стал
		totalCriminals += arrestedCriminals;
		PlayerPrefs.SetInt("totalCriminals", totalCriminals);
		int currentRang = PlayerPrefs.GetInt("currentRang");
		// The player rises at most one rank per win, even if the total passes several thresholds.
		if (currentRang + 1 < rangs.Length && rangs[currentRang + 1].criminalsToAchieve <= totalCriminals)
		{
			currentRang++;
			PlayerPrefs.SetInt("currentRang", currentRang);
			UIController.Instance.newRangText.text = "New rank achieved! Now you are a " + rangs[currentRang].name + "!";
		}
		else
		{
			UIController.Instance.newRangText.text = string.Empty;
		}
		CurrentState = GameState.Win;
	}

	public void Lose()
	{
		CurrentState = GameState.Lose;
	}

	public void Pause()
	{
		CurrentState = GameState.Pause;
		Time.timeScale = 0;
		pauseCount++;
		// Every third pause in this session shows an ad.
		if (pauseCount % 3 == 0)
		{
			GBNHZshow.Instance.ShowNow();
		}
	}

	public void Game()
	{
		CurrentState = GameState.Game;
		Time.timeScale = 1;
	}

	public void Replay()
	{
		SceneManager.LoadScene("Game");
	}

	public void NextLevel()
	{
		// There is no upper limit here; Awake clamps the level on reload.
		PlayerPrefs.SetInt("levelCurrent", PlayerPrefs.GetInt("levelCurrent", 1) + 1);
		SceneManager.LoadScene("Game");
	}

	public void Menu()
	{
		SceneManager.LoadScene("Menu");
	}
	#endregion
}
