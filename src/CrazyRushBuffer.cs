/*
 * Makes a rush that ends by distance instead of time. PlayEffects hands the base a life of 9999999
 * so the timer does not end the buff, and Update stops it once fCurDistance passes TargetDistance.
 * PreSlowDown units before that point, the max speed is reset once. Example: a target of 6000 with
 * PreSlowDown 500 slows down at 5500 and stops past 6000.
 */
using UnityEngine;

public class CrazyRushBuffer : BigBoostBuffer 
{
	
	public bool	bSlowDown;
	public float	PreSlowDown = 500;
	
	private FloatCrypto	_TargetDistance = new FloatCrypto(6000.0f);
	
	public override EBufferType	Type 
	{
		get { return EBufferType.EBT_CRAZY_RUSH; }
	}
	
	public float	TargetDistance
	{
		get{	return _TargetDistance.Value;	}
		set{	_TargetDistance.Value = value;	}
	}
	
	protected override void Start()
	{
		// This is set before base.Start so that the base setup already sees the large value.
		AdditionLen = 999999.0f;
		base.Start();
	}
	
	public override void PlayEffects (ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		bSlowDown = false;
		
		if(ssPlayerInfo.Instance != null && ssPlayerInfo.Instance.StartGameDataParam != null
		 && ssPlayerInfo.Instance.StartGameDataParam.bHasDFModeInfo > 0)
		{
			// The default of 6000 is replaced by the distance from the start-game data whenever DF
			// mode info is present.
			TargetDistance	= ssPlayerInfo.Instance.StartGameDataParam.stDFModeInfo.dwCrazyRushDistance;
		}
			
		// The boss-mode jet is switched on only on the first activation, and StopEffects switches
		// it off only while active.
		if(BActive == false)
		{
			ssPlayerVehicle.Instance.SetInBossModeSuperStartJet(true);
		}
		FloatCrypto temp = new FloatCrypto(9999999f);
		base.PlayEffects (TheVehicle, eventPos, temp,byVehicleSkill);
	}
	
	public override void StopEffects ()
	{
		if(BActive)
		{
			ssPlayerVehicle.Instance.SetInBossModeSuperStartJet(false);
		}
		
		base.StopEffects ();
	}
	
	protected override void Update ()
	{
		if(bSlowDown == false && ssGameWorld.Instance.fCurDistance > TargetDistance - PreSlowDown)
		{
			ssPlayerVehicle.Instance.ResetToNormalMaxSpeed();
			
			bSlowDown = true;
		}
		
		// Stopping before base.Update means the base then sees the buff as inactive.
		if(ssGameWorld.Instance.fCurDistance > TargetDistance)
		{
			StopEffects();
		}
		
		base.Update ();
	}
	
	protected override void	RecordBufferData()
	{
		if(GameDataStaticMgr.Instance != null && EnableEffect)
		{
			// Records the time in this activation and the current distance, but only when effects
			// are enabled.
			GameDataStaticMgr.AddItemEffectInfo(Type,AccumTime,(int)ssGameWorld.Instance.fCurDistance,0);
		}
	}
}
