using UnityEngine;

/// <summary>
/// Targets for animation events; a null target is ignored.
/// </summary>
public class AnimDeactive : MonoBehaviour {
	
	public GameObject target = null;
	
	/// <summary>
	/// Callback function of animation. Will deactive the target object
	/// </summary>
	void DeActiveTarget()
	{
		if(target)
		{
			target.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Callback function of animation. Will active the target object
	/// </summary>
	void ActiveTarget()
	{
		if(target)
		{
			target.SetActiveRecursively(true);
		}
	}
}
