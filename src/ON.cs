/*
 * Keeps the screen from dimming and carries this object across scene loads.
 */
using UnityEngine;

public class ON : MonoBehaviour
{
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        DontDestroyOnLoad(gameObject);
    }

}
