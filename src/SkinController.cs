/*
 * Applies a skin by setting SkinTexture as Material's main texture.
 */
using UnityEngine;

public class SkinController : SkinBase
{
    public Material Material;
    public Texture2D SkinTexture;

    public override void Apply()
    {
        Material.mainTexture = SkinTexture;
    }
}
