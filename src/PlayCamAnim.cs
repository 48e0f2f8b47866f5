/*
 * Records the local position and rotation at Start so that Reset can put the object back there.
 */
using UnityEngine;

public class PlayCamAnim : MonoBehaviour
{
	Vector3 pos;
	Quaternion rot;
	
	public AnimationClip tempAnim;

	// Use this for initialization
	void Start ()
	{
		pos = transform.localPosition;
		rot = transform.localRotation;
	}

	void Reset () {
		transform.localPosition = pos;
		transform.localRotation = rot;
	}
}
