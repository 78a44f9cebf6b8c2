/*
 * An Inspector-editable pair of a level prefab and a skybox material.
 */
using UnityEngine;

[System.Serializable]
public struct LocationData {
    public GameObject levelPrefab;
    public Material skybox;
}
