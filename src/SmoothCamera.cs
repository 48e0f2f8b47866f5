/*
 * Temporary camera that flies from one camera's pose and field of view to another's, then hands
 * control to the end camera. SetSmoothCamera must be called first. It disables the start camera,
 * reparents under the end camera's parent so the local-space lerps share one space, and makes this
 * the current camera. LateUpdate advances a progress value each frame. Once that value leaves 0–1,
 * it enables the end camera, deactivates itself and destroys itself if asked.
 */
using UnityEngine;

public class SmoothCamera : MonoBehaviour
{
	private float mSmoothTime = 2.0f;
    private AnimationCurve mControlCurve = null;

	Vector3 localStartPosition;
	Quaternion localStartRosition;
	float startFov = 0;
	
	Camera EndCamera;
	
	float mStartTime = 0;
	
	bool mDestoryWhenFinished = false;
	public void SetSmoothCamera(Camera start, Camera end, bool destory, float smoothTime = 2, AnimationCurve curve = null)
    {
		mSmoothTime = smoothTime;
        mControlCurve = curve;
        camera.enabled = true;
		gameObject.SetActiveRecursively(true);
		if (start != camera)
		{
			start.enabled = false;
		}
		
		transform.parent = end.transform.parent;
		transform.position = start.transform.position;
		transform.rotation = start.transform.rotation;
		
        ssGameWorld.Instance.CurCamera = camera;
        localStartPosition = transform.localPosition;
        localStartRosition = transform.localRotation;
        startFov = start.fov;
        EndCamera = end;
		
        mStartTime = 0;
		mDestoryWhenFinished = destory;
	}
	
	
	void LateUpdate()
	{
        float time = -1;
        // With a curve, progress is the curve's value at the elapsed seconds, and the blend ends
        // once time passes the last key. Without a curve progress is linear: 1 s into a 2 s
        // transition gives 0.5.
        if(mControlCurve != null)
        {
            time = mControlCurve.Evaluate(mStartTime);
            if (mControlCurve.length > 0 && mStartTime > mControlCurve.keys[mControlCurve.length - 1].time)
            {
                time = -1;
            }
        }else{
            time = mStartTime / mSmoothTime;
        }
        
		if(0 <= time && time <= 1)
		{
    		gameObject.camera.fov = Mathf.Lerp(startFov , EndCamera.fov, time);
			gameObject.transform.localPosition = Vector3.Lerp(localStartPosition, EndCamera.transform.localPosition, time);
			gameObject.transform.localRotation = Quaternion.Lerp(localStartRosition, EndCamera.transform.localRotation, time);
		}
		else
		{
            mControlCurve = null;
            ssGameWorld.Instance.CurCamera = EndCamera;
            EndCamera.enabled = true;
			gameObject.SetActiveRecursively(false);
			if (mDestoryWhenFinished)
			{
				GameObject.Destroy(gameObject);
			}
		}
		
		mStartTime += Time.deltaTime;
		
	}
}
