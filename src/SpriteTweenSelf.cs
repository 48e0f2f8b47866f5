/*
 * Starts an NGUI alpha tween on desObj to desAlpha over tweenTime, and does nothing if desObj is
 * unset.
 */
using UnityEngine;

public class SpriteTweenSelf : MonoBehaviour
{
    public GameObject desObj;
    public float tweenTime = 1f;
    public float desAlpha = 0f;
	
    public void tweenAlpha()
    {
		if(desObj!=null)
        TweenAlpha.Begin(desObj, tweenTime, desAlpha);
    }
}
