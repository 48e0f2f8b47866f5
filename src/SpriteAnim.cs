/*
 * Fades a UISprite's alpha along curve_Alpha for animTime seconds after each ResetStat call.
 */
using UnityEngine;

public class SpriteAnim : MonoBehaviour
{
    public AnimationCurve curve_Alpha;  
    public float animTime = 1f;
    protected UISprite thisSprite;
    /// <summary>
    /// Starting far in the past keeps Update idle until ResetStat is called; once animTime has
    /// passed, the alpha stays at its last value.
    /// </summary>
    protected float lastTime = -1000f;
    
    void Start()
    {
        thisSprite = this.gameObject.GetComponent<UISprite>();
    }

    void Update()
    {
        if (Time.time < animTime + lastTime)
        {
            float passedTime = Time.time - lastTime;
            thisSprite.alpha = curve_Alpha.Evaluate(passedTime);
        }
    }

    public void ResetStat()
    {
        lastTime = Time.time;
    }
}
