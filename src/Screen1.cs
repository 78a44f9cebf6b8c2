/*
 * Polls UI.ButtonPick every frame. When UI.button is "play" and UI.butt is 1, it shows the loading
 * object, plays the click clip, clears both fields and loads Level1.
 */
using UnityEngine;

public class Screen1 : MonoBehaviour
{
    public AudioClip Butt;
    public ScreenFader screenFader;
    public Camera GUICam;
    public GameObject loading;
    bool play;

    void Start()
    {
    }

    void LateUpdate()
    {
        // Called with 1 here and with 0 from Update.
        UI.ButtonPick(GUICam, 1);

    }

    void Update()
    {
        UI.ButtonPick(GUICam, 0);

        if (UI.button == "play" && UI.butt == 1)

        {
            loading.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(Butt);
            // Both fields are cleared before the scene load.
            UI.button = null;
            UI.butt = 0;
            play = true;
            Application.LoadLevel("Level1");
        }

       
    }


}
