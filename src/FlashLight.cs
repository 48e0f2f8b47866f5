/*
 * Fades the required Light by LightFadeOut per second while its intensity is positive. For
 * example, 2 fades intensity 1 in half a second.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class FlashLight : MonoBehaviour
{
    public float LightFadeOut = 2.0f;

    void Update()
    {
        if (!this.light)
        {
            return;
        }
        if (this.light.intensity > 0) this.light.intensity -= LightFadeOut * Time.deltaTime;
    }
}
