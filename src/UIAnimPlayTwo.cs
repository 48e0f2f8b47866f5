/*
 * Adds a second clip, secondAnimName, which PlaySecondAnim plays under the same checks.
 */
using UnityEngine;

public class UIAnimPlayTwo : UIAnimPlayNext {
	public string secondAnimName = string.Empty;
    public void PlaySecondAnim()
    {
        if (secondAnimName != string.Empty && thisAnim != null)
        {
            thisAnim.Play(secondAnimName);
        }
    }
}
