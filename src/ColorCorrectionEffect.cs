/*
 * Camera image effect: each rendered frame passes through the inherited material, with textureRamp
 * bound as _RampTex.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Adjustments/Color Correction (Ramp)")]
public class ColorCorrectionEffect : ImageEffectBase
{
    public Texture textureRamp;

    // Called by camera to apply image effect
    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        material.SetTexture("_RampTex", textureRamp);
        Graphics.Blit(source, destination, material);
    }
}
