/*
 * Declares a component whose Start and Update methods are empty.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
