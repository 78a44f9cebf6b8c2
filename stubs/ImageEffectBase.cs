// Stand-in for the Standard Assets' ImageEffectBase, the base of image effects such as
// GrayscaleEffect: a script with a shader and a material made from it on first use.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material effectMaterial;

    protected Material material
    {
        get
        {
            if (effectMaterial == null) effectMaterial = new Material(shader);
            return effectMaterial;
        }
    }
}
