/*
 * Loads the AdditionalNavMesh scene additively on Awake, keeping the current scene loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAdder : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        SceneManager.LoadScene("AdditionalNavMesh", LoadSceneMode.Additive);
    }
}
