/*
 * Drives one button on a level-select screen. SetStars shows it either as locked (no stars, button
 * disabled, blank label) or as open with n of three stars lit, and LoadLevel stores its level
 * number and opens the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{

    public int levelNumber;
    public Text textLevelNumber;
    public Sprite spriteButtonOpened;
    public Sprite spriteButtonLocked;
    public GameObject[] starsOpened;
    public GameObject[] starsLocked;

    public Button button;

    void Awake()
    {
        // Cached here so SetStars can disable clicks on a locked level; SetStars checks for null
        // in case the object has no Button.
        button = GetComponent<Button>();
    }

    public void LoadLevel()
    {

        // Resets the time scale so a game left paused still runs in the next scene.
        Time.timeScale = 1;
        // The Game scene can read this key to learn which level to build.
        PlayerPrefs.SetInt("levelCurrent", levelNumber);
        Debug.Log("<color=yellow><b>Уровень " + levelNumber + " загружен</b></color>");
        Application.LoadLevel("Game");
    }

    public void SetStars(int n)
    {
        // -1 marks a locked level; any other value is a star count from 0 to 3, and both star
        // arrays need at least three entries.
        if (n == -1)
        {
            GetComponent<Image>().sprite = spriteButtonLocked;
            GetComponent<Image>().type = Image.Type.Sliced;
            for (int i = 0; i < 3; i++)
            {
                starsOpened[i].SetActive(false);
                starsLocked[i].SetActive(false);
            }

            if (button != null)
            {
                button.enabled = false;
            }

            textLevelNumber.text = string.Empty;
        }
        else
        {
            // For n = 2: locked stars 0 and 1 are hidden, open stars 0 and 1 are shown, and open
            // star 2 is hidden. Locked star 2 keeps whatever state it already had.
            for (int i = 0; i <= n - 1; i++)
            {
                starsLocked[i].SetActive(false);
            }

            for (int i = 0; i < n; i++)
            {
                starsOpened[i].SetActive(true);
            }

            for (int i = n; i < 3; i++)
            {
                starsOpened[i].SetActive(false);
            }

            textLevelNumber.text = levelNumber.ToString();
        }
    }
}
