/*
 * Runs a car-selection screen. i_car is the selected index: FixedUpdate shows only that car, and
 * Update hides the back or next arrow at either end of the list. Only car 0 gets the play object;
 * every other car shows the lock object. Presses read from UI.button and UI.butt move the index or
 * start the fader, and Level1 loads once the fader reports InEnd. Start swaps the gameplay music
 * object for the intro music.
 */
using UnityEngine;

public class Screen2 : MonoBehaviour
{

    public AudioClip Butt;
    public ScreenFader screenFader;
    public Camera GUICam;
    public GameObject[] car;
    /// <summary>
    /// Index into car, and it drives which arrows and buttons are shown.
    /// </summary>
    public int i_car;

    public GameObject next;
    public GameObject back;

    float rot;

    public GameObject play;
    public GameObject car_lock;

    void Start()
    {
        rot = 90;

        GameObject temp = null;


        // Removes the gameplay music object, if one is present.
        temp = GameObject.Find("Music_play");
        if (temp != null)
        {
            Destroy(temp.gameObject);
            temp = null;
        }

        temp = GameObject.Find("Music_intro");
        if (temp == null)
        {
            // Loaded from a Resources prefab and renamed, because Instantiate adds "(Clone)" to
            // the name and the Find above would no longer match it.
            temp = (GameObject)Instantiate(Resources.Load("Music_intro", typeof(GameObject)));
            temp.transform.position = Vector3.zero;
            temp.name = ("Music_intro");
        }

    }

    void LateUpdate()
    {
        UI.ButtonPick(GUICam, 1);

    }

    void FixedUpdate()
    {
        for (int i = 0; i < car.Length; i++)
        {
            if (i == i_car)
            {
                // The activeSelf check skips a needless SetActive call on the selected car.
                if (!car[i].activeSelf)
                {
                    car[i].SetActive(true);
                }
            }
            else
            {
                car[i].SetActive(false);
            }
        }
    }

    void Update()
    {
        UI.ButtonPick(GUICam, 0);

        // The back arrow is hidden at index 0, so pressing it cannot take the index below zero.
        if (i_car == 0)
        {
            if (back.activeSelf)
            {
                back.SetActive(false);
            }
        }
        else
        {
            if (!back.activeSelf)
            {
                back.SetActive(true);
            }
        }

        // The next arrow is hidden at the last index.
        if (i_car == car.Length - 1)
        {
            if (next.activeSelf)
            {
                next.SetActive(false);
            }
        }
        else
        {
            if (!next.activeSelf)
            {
                next.SetActive(true);
            }
        }

        // Only the first car can be played; any other index shows the lock in its place.
        if (i_car > 0)
        {
            if (play.activeSelf)
            {
                play.SetActive(false);
            }

            if (!car_lock.activeSelf)
            {
                car_lock.SetActive(true);
            }

        }
        else
        {
            if (!play.activeSelf)
            {
                play.SetActive(true);
            }
            if (car_lock.activeSelf)
            {
                car_lock.SetActive(false);
            }
        }


        // This screen matches "Play", capitalised; Screen1 matches "play".
        if (UI.button == "Play" && UI.butt == 1)

        {
            GetComponent<AudioSource>().PlayOneShot(Butt);
            UI.button = null;
            UI.butt = 0;
            // The scene is not loaded here. Loading waits until the fader's state reads InEnd.
            screenFader.fadeState = ScreenFader.FadeState.In;
        }

        if (UI.button == "next" && UI.butt == 1)

        {
            GetComponent<AudioSource>().PlayOneShot(Butt);
            UI.button = null;
            UI.butt = 0;
            i_car += 1;
        }

        if (UI.button == "back" && UI.butt == 1)

        {
            GetComponent<AudioSource>().PlayOneShot(Butt);
            UI.button = null;
            UI.butt = 0;
            i_car -= 1;
        }


        if (screenFader.fadeState == ScreenFader.FadeState.InEnd)
        {
            // Runs on every frame while the fader stays in InEnd.
            Application.LoadLevel("Level1");
        }
    }


}
