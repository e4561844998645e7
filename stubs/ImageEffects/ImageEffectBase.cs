// Stand-in for ImageEffectBase, the base class of Unity's standard image effects. Written from
// src/ColorCorrectionEffect.cs: it gives its subclass a material made from its shader. Nothing is
// drawn here, so every shader counts as supported; an effect without a shader turns itself off.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;

    Material m_Material;

    protected virtual void Start()
    {
        if (!shader)
            enabled = false;
    }

    protected Material material
    {
        get
        {
            if (m_Material == null)
                m_Material = new Material(shader);
            return m_Material;
        }
    }
}
