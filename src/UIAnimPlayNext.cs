/*
 * Plays nextAnimName on the attached Animation when PlayNextAnim is called, provided the name is
 * set and the component exists.
 */
using UnityEngine;

public class UIAnimPlayNext : MonoBehaviour {

    protected Animation thisAnim;
    public string nextAnimName = string.Empty;
    
    void Awake()
    {
        thisAnim = GetComponent<Animation>();   
    }
    
    public void PlayNextAnim()
    {
        if (nextAnimName != string.Empty && thisAnim != null)
        {
            thisAnim.Play(nextAnimName);
        }
    }
}
