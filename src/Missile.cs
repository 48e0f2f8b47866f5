/*
 * Flies a pooled missile from a source point to a fixed or moving target within a set time,
 * spinning and arcing sideways on the way. An init method stores the path and picks a random spin
 * speed. Each Update samples the path twice: once ahead to aim the mesh, and once to place the
 * missile. On arrival the missile notifies the target and returns the object to its pool.
 */
using UnityEngine;
using System.Collections;

public class Missile : MonoBehaviour {
	
	public Transform RotateNode = null;
	public Transform MeshNode = null;
	public float RotateRadius = 5.0f;
	public Vector2 RotateSpeedRange = new Vector2(360.0f, 1080.0f);
	public GameObject		missileEffect;
	
	protected Transform mMovingTarget = null;
	protected float mLivingTime = 0.0f;
	protected float mMissileTime;
	
	float RotateSpeed;
	bool mFollowingTarget;
	bool mFromLeft;
	Vector3 mSourceWorldPosition;
	Vector3 mTargetWorldPosition;
	Vector3 mNextPosition;
	
	public void SetMissileMovingTargetMission(Vector3 sourceWorldPosition, Transform target, float initSpeed, float missileTime, bool fromLeft = true) {
		InitMissileMission(sourceWorldPosition, target, target.transform.position, 
			initSpeed, missileTime, true, fromLeft);
	}
	
	public void SetMissileTargetMission(Vector3 sourceWorldPosition, Transform target, Vector3 targetWorldPosition,
		float initSpeed, float missileTime, bool fromLeft) {
		
		InitMissileMission(sourceWorldPosition, target, targetWorldPosition, 
			initSpeed, missileTime, false, fromLeft);
	}
	
	void InitMissileMission(Vector3 sourceWorldPosition, Transform target, Vector3 targetWorldPosition,
		float initSpeed, float missileTime, bool following, bool fromLeft) 
	{
		mSourceWorldPosition = sourceWorldPosition;
		mTargetWorldPosition = targetWorldPosition;
		mMovingTarget = target;
		mMissileTime = missileTime;
		
		mLivingTime = 0;
		
		RotateSpeed = Random.Range(RotateSpeedRange.x, RotateSpeedRange.y);
		mFollowingTarget = following;
		mFromLeft = fromLeft;

		ssAudioManager.Instance.playEffect(SoundEffectType.ESET_MISSILE, Vector3.zero, false);
	}
	
	void Update () {
		
		float dt = Time.deltaTime;
		if (dt <= 0.0f)
			return;
		
		Vector3 targetPos;
		if(mFollowingTarget) {
			// A following missile keeps flying to the last known position if its target is gone.
			if (mMovingTarget == null) {
				targetPos = mTargetWorldPosition;
			} else {
				targetPos = mTargetWorldPosition = mMovingTarget.transform.position;
			}
		} else  {
			targetPos = mTargetWorldPosition;
		}
		
		// Sampling also moves the transform, so the later one-step sample sets the actual
		// position. The two-step sample only gives the aim point.
		Vector3 pos = SampleMissileWorldPosition(targetPos, mLivingTime + dt * 2.0f);
		Vector3 nextPos = SampleMissileWorldPosition(targetPos, mLivingTime + dt);
		mLivingTime += dt;
		
		if (MeshNode != null) {
			MeshNode.transform.LookAt(pos);
		} else {
			transform.LookAt(pos);
		}
		
		float distance = Vector3.Distance(targetPos, nextPos);
		
		// Arrival means being within a thousandth of a unit of the target or within 5 ms of the
		// flight time.
		if (distance < 1e-3f || mLivingTime >= mMissileTime - 5e-3f) {
			
			if (mMovingTarget != null) {
				mMovingTarget.SendMessage("HitByMissile", SendMessageOptions.DontRequireReceiver);
			}
			
			GetComponent<ssObjectPool>().Recycle();
		}
	}
	
	Vector3 SampleMissileWorldPosition(Vector3 target, float time) {
		
		// Vector3.Lerp clamps the fraction, so after mMissileTime the missile stays on the target.
		transform.position = Vector3.Lerp(mSourceWorldPosition, target, time/mMissileTime);
		
		if (RotateNode != null) {
			RotateNode.localRotation = Quaternion.identity;
			if (mFromLeft) {
				// From the left, the spin starts at 180 degrees and turns the other way.
				RotateNode.Rotate(new Vector3(0, 0, 180 - RotateSpeed * time));
			} else {
				RotateNode.Rotate(new Vector3(0, 0, RotateSpeed * time));
			}
		}
			
		if (MeshNode != null) {
			float coef = time / mMissileTime;
			if (coef > 1)
				coef = 1;
			
			// The sideways arc peaks mid-flight: with RotateRadius 5 the offset is 0 at the start,
			// 5 at half time and 0 again at the end.
			float offset = Mathf.Sin(Mathf.PI * coef) * RotateRadius;
				
			MeshNode.transform.localPosition = new Vector3(offset, 0, 0);
			
			return MeshNode.transform.position;
		}
		
		return transform.position;
	}
    public IEnumerator DelayEffect() { 
        missileEffect.SetActiveRecursively(false);
        yield return new WaitForSeconds(.1f);
        missileEffect.SetActiveRecursively(true);
    }
}
