using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Arrow over the player that turns toward its target and shows the patrol or arrest colour.
/// </summary>
public class ArrowBehaviour : MonoBehaviour
{
    public Transform target;
    public Color color;
    public Color patrolArrowColor;
    public Color arrestArrowColor;
    public Image image;

    void Update()
    {
        if (target != null)
        {
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
        }
        image.color = color;
    }
}
