/*
 * Hides each configured effect whenever this component is enabled, then starts one coroutine per
 * entry that reactivates that effect after its own delay in seconds, so entries reappear on
 * independent timers.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] 
public class DelayEffect
{ 
    public GameObject effect; 
    public float delayTime; 
}

public class EffectDelayShow : MonoBehaviour
{
    public DelayEffect[] delayEffects;

    void OnEnable()
    {
        for( int count = 0; count < delayEffects.Length; count++ )
        {
            delayEffects[count].effect.SetActiveRecursively(false);
            StartCoroutine(DelayActive(delayEffects[count].effect, delayEffects[count].delayTime) );
        }
    }



    IEnumerator DelayActive(GameObject effect, float time)
    {
        yield return new WaitForSeconds(time);
        effect.SetActiveRecursively(true);
    }
}
