/*
 * Reads the saved location index, clamps it down to the last entry of locationData, spawns that
 * entry's level prefab and applies its skybox if one is set. An empty array skips all of this.
 */
using UnityEngine;

public class InitScene : MonoBehaviour
{

    public LocationData[] locationData;
    public int location;


    private void Awake()
    {

        if (PlayerPrefs.HasKey("Location"))
        {
            location = PlayerPrefs.GetInt("Location");
        }

        if (locationData.Length > 0)
        {
            // Only the upper bound is clamped: a saved 5 with three entries gives index 2.
            if (location >= locationData.Length)
            {
                location = locationData.Length - 1;
            }

            Instantiate(locationData[location].levelPrefab);

            if (locationData[location].skybox != null)
            {
                RenderSettings.skybox = locationData[location].skybox;
            }
        }

        
    }
}
