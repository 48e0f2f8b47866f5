/*
 * Sets this MeshRenderer's main texture at start to textures[i], where languages[i] is the current
 * language. With no match, i becomes languages.Length, so an extra trailing texture, if present,
 * acts as the fallback.
 */
using UnityEngine;

[AddComponentMenu("Rendering/MaterialLocalize")]
[RequireComponent(typeof(MeshRenderer))]
public class MaterialLocalize : MonoBehaviour
{
    public string[] languages;
    public Texture[] textures;
    // Use this for initialization
    void Start()
    {
        if (textures.Length == 0) return;
        int index = 0;
        for (index = 0; index < languages.Length; ++index)
        {
            if (languages[index].Equals(Localization.instance.currentLanguage))
                break;
        }
        if (index < textures.Length)
        {
            MeshRenderer mr = GetComponent<MeshRenderer>() as MeshRenderer;
            if (mr != null && mr.material != null)
            {
                mr.material.mainTexture = textures[index];
            }
        }
    }
}
