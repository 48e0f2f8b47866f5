/*
 * Forwards camera shake start and stop requests by animation name to the game world, with a fixed
 * third argument of 1, doing nothing when no world instance exists.
 */
using UnityEngine;

public class ssCameraShaker : MonoBehaviour
{
    public void PlayCamShake(string animName)
    {
        if (null != ssGameWorld.Instance)
        {
            ssGameWorld.Instance.PlayCamShake(true, animName, 1f);
        }           
    }

    public void StopCamShake(string animName)
    {
        if (null != ssGameWorld.Instance)
        {
            ssGameWorld.Instance.PlayCamShake(false, animName, 1f);
        } 
    }
     
}
