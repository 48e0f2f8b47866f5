using UnityEngine;

/// <summary>
/// On a trigger of the track: the fog (and sky) the race fades to when the player drives through
/// it.
/// </summary>
public class EnvCfg : MonoBehaviour
{
    public float FadeInSpeed = 1f;
    public Color FogColor = Color.gray;
    public float FogDensity = 0.01f;
    public float FogStartDistance = 0f;
    public float FogEndDistance = 300f;
    public Texture skyTex = null;
}
