/*
 * A rival car that races ahead of the player and has to be caught within a time limit. Once it
 * first becomes visible, it starts the chase timer. On each velocity update, SpeedAI keeps it at a
 * base speed, but when the player gets close it starts a spurt that lasts until a random gap from
 * EscapingDistances reopens, with one spurt per entry. TerminateUITimer settles the chase only
 * once: it scores a catch or speeds the car away, then clears the timer. Recycling is deferred
 * through a flag that Update checks. ChangeLaneDector and ProcessCollision steer it away from
 * traffic and from the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProvocativeVehicle : ssNPCVehicle 
{
	public enum ChasingResult
	{
		ChasingSuccess = 0,
		ChasingTimeOut,
		ChasingRunAway,
		ChasingExceedRetryTimes,	
	}
	/// <summary>
	/// Seconds the player has to catch the car; the countdown starts when the car first appears on
	/// screen.
	/// </summary>
	public float MaxEscapeTime = 30.0f;
	public float baseMaxSpeedCoef = 0.8f;
	public float firstEscapingSpeedFactor = 1.3f;
	public float retryEscapingSpeedFactor = 1.2f;
	public float escapingSpeedFactor = 1.3f;	
	/// <summary>
	/// A spurt starts when the car falls more than this far behind, measured as car z minus player
	/// z. With -1, that happens once the player is more than one unit ahead.
	/// </summary>
	public float retryEscapeDistance = -1;
	public EscapingElement[] EscapingDistances;
	public AudioSource speedupSound;
	public Transform dectorPoint;

	/// <summary>
	/// Index into EscapingDistances of the current spurt; it only advances when a spurt reaches its
	/// target gap.
	/// </summary>
	private int curRetryCount = 0;
	private int maxRetryCount;
	private bool bRetryEscaping = false;
	private float curRestChasingTime;
	private float originMaxSpeed;
	/// <summary>
	/// Set by SetRecycleMark and consumed in Update, so recycling happens during a frame update.
	/// </summary>
	private bool bNeedRecycle = false;
	private float lastDeltaZ = 0;
	private bool bRunFinished = false;
	private bool AppearedInScreen = false;
	private float lastCollisionTime = 0;
	/// <summary>
	/// Guards TerminateUITimer so a chase is judged only once for each Reset.
	/// </summary>
	private bool bJudged = false;
	private Vector3 shootPos = Vector3.zero;
	/// <summary>
	/// Friend IDs whose portraits can be shown when the car taunts the player; filled in Start.
	/// </summary>
	List<uint> randomProvocativePortraitList = new List<uint>();	

	private BufferAdded uiBufferAdded {
		get
		{
			if(ssGameWorld.Instance == null)
				return null;
			
			return ssGameWorld.Instance.uiBufferAdded;
		}
	}

	// collision detected distance
	protected float LaneVehicleDectedDistance = 25f;
	
	[System.Serializable]
	public class EscapingElement
	{
		public float distance;
		public float RandomMin;
		public float RandomMax;
		public float LevelDistanceIncreaseCoef;
		public float maxIncrease;
		
		public float GetEscapingDistance(int curLevel)
		{
			// The level bonus grows linearly but is capped. With coef 2, level 3 and maxIncrease
			// 5, delta is 5, so distance 50 with a random range of 0 to 10 gives a target gap of
			// 55 to 65.
			float delta = Mathf.Min( LevelDistanceIncreaseCoef * curLevel, maxIncrease );
			return distance + Random.Range(RandomMin + delta,RandomMax + delta);
		}
	}
	
	protected override void Start()
	{
		base.Start();
		// Speeds are set after base.Start. The car starts at the first spurt speed, and
		// originMaxSpeed is the cruising speed it falls back to between spurts.
		mCutTester.EnableSurpass = false;
		StopMoveWhenPlayerBoost = false;
		MaxSpeed = player.MaxSpeed * firstEscapingSpeedFactor;
		originMaxSpeed = player.MaxSpeed * baseMaxSpeedCoef;
		InitialSpeed = MaxSpeed;
		maxRetryCount = EscapingDistances.Length;

		// Finds the player in the sorted friend list and keeps up to three entries just before
		// them. For example, index 5 keeps 2, 3 and 4; index 1 keeps 0 and 2; index 0 keeps 1 and
		// 2.
		for (int i=0; i<ssFriendData.m_SortedFriendList.Count; ++i)
		{
			uint dwUid = ssFriendData.m_SortedFriendList[i].dwUID;
			if (dwUid == ssPlayerInfo.ID)
			{
				int start = Mathf.Max(0, i-3);
				int end = Mathf.Min(start+3, ssFriendData.m_SortedFriendList.Count);
				for (int j=start; j<end; ++j)
				{
					if (j != i)
					{
						randomProvocativePortraitList.Add(ssFriendData.m_SortedFriendList[j].dwUID);
					}
				}
				break;
			}
		}
	}
	
	public override void Reset(GameObject Prefab)
	{
		base.Reset(Prefab);
		
		curRestChasingTime = MaxEscapeTime;
		curRetryCount = 0;
		bNeedRecycle = false;
		AppearedInScreen = false;
		bRunFinished = false;
		bJudged = false;
	}
	
	void SetRecycleMark()
	{
		bNeedRecycle = true;
	}
	
	void TerminateUITimer(ChasingResult result = ChasingResult.ChasingSuccess)
	{
		// Only the first call after Reset does anything, and only if the car has appeared on
		// screen.
		if(bJudged)
			return;
		
		if(AppearedInScreen == false)
			return;
		
		bJudged = true;
		
		if(ssNPCVehicleManager.Instance != null)
			ssNPCVehicleManager.Instance.SetLastProvocativeVehicleDissapearTime(Time.time);
		
		MenuInGame menuInGame = MenuComponent<MenuInGame>.Instance;
		if(result == ChasingResult.ChasingSuccess)
		{
			// On a catch the player scores and the car drops to its cruising speed.
			int val = scoreMgr.AddScore(Protocol.ScoreType.EST_SUCCESSPASS_PROVOCATIVEVEHICLE,player.Velocity.z, player.selfTransform.position, 0, 1,false,true);

			MaxSpeed = originMaxSpeed;
			Velocity.z = MaxSpeed;
	
		if(menuInGame != null)
		{
				menuInGame.UpdateChaseScore(Mathf.RoundToInt(val*scoreMgr.ScoreFactor));
				menuInGame.Show(EnemyType.dragRacer,EnemyBehavor.win, 1.5f);
			}
		}
		else
		{
			// When the chase is lost, the car pulls away at a multiple of the player's No2 top
			// speed.
			MaxSpeed = player.GetNo2MaxSpeed() * escapingSpeedFactor;
			Velocity.z = MaxSpeed;	
			
			if(menuInGame != null)
				menuInGame.Show(EnemyType.dragRacer,EnemyBehavor.lose, 1.0f);
		}

		bRunFinished = true;
		
		if(result == ChasingResult.ChasingTimeOut)
			Invoke("SetRecycleMark",8.0f);

		// A negative remaining time stops SpeedAI from counting down or steering speed any
		// further.
		curRestChasingTime = -1;
		
		if(ChasingTimer.Instance != null)
			ChasingTimer.Instance.ClearTimer();
		 
	}
	
	public override void DestroyNPCCar(float delay = 2.0f, bool NeedFire = false, bool NeedOther = false, DestroyType type = DestroyType.EDT_NORMAL, bool bForceEffect=false)
	{
		TerminateUITimer(ChasingResult.ChasingSuccess);
		base.DestroyNPCCar(delay,NeedFire,NeedOther,type,bForceEffect);
	}
	
	public override void Recycle(float delayTime = -1.0f)
	{
		if(ChasingTimer.Instance != null)
			ChasingTimer.Instance.ClearTimer();
		
		base.Recycle(delayTime);
	}
	
	protected override void Update()
	{
		// Recycling returns early and skips the base update for this frame.
		if(bNeedRecycle)
		{
			Recycle();
			bNeedRecycle = false;
			return;
		}

		base.Update();
	}

	float	lastTime		= 0f;
	void OnTriggerRidicule()
	{
		// Taunts are limited to one every 0.8 seconds. A friend portrait is used when one is
		// available, otherwise the plain laugh buffer.
		if (Time.time > lastTime+0.8f)
		{
			if (uiBufferAdded)
			{
				int randomNum = randomProvocativePortraitList.Count;
				if (randomNum > 0)
				{
					uint dwUid = randomProvocativePortraitList[Random.Range(0, randomNum)];
					uiBufferAdded.OnAddBuffer(EBufferType.EBT_TaxiFriendLaugh, transform, 0, dwUid);	
				}
				else
					uiBufferAdded.OnAddBuffer(EBufferType.EBT_TaxiLaugh, transform, 0);
			}
			lastTime = Time.time;
		}
	}
	
	void SpeedAI()
	{
		if(AppearedInScreen == false || curRestChasingTime <= 0)
			return;
		
		curRestChasingTime -= Time.deltaTime;

		// Distances are only compared when the car and the player share the same root transform.
		if(player.selfTransform.root == selfTransform.root)
		{
			float fMaxSpeed = 0.0f;
			float deltaZ = Position.z - player.selfTransform.localPosition.z;

			// When time runs out, being ahead means the player failed to catch up; otherwise it
			// counts as a catch.
			if(curRestChasingTime <= 0.0f)
			{
				//lose			
				if(deltaZ > 0)
					TerminateUITimer(ChasingResult.ChasingTimeOut);
				else //succeed
					TerminateUITimer(ChasingResult.ChasingSuccess);
				
				return;
			}
	
			// During a spurt the car runs at the player's No2 top speed times a factor. The first
			// spurt uses firstEscapingSpeedFactor and later ones use retryEscapingSpeedFactor. The
			// spurt ends once the gap exceeds this entry's escaping distance.
			if(bRetryEscaping)
			{
				fMaxSpeed = originMaxSpeed;

				if(deltaZ > EscapingDistances[curRetryCount].GetEscapingDistance(scoreMgr != null ? scoreMgr.Level : 0)) 
				{
					++curRetryCount;
					bRetryEscaping = false;
				}

				if(curRetryCount == 0)
					fMaxSpeed = player.GetNo2MaxSpeed() * firstEscapingSpeedFactor;
				else
					fMaxSpeed = player.GetNo2MaxSpeed() * retryEscapingSpeedFactor;	
			}
			else
			{
				fMaxSpeed = originMaxSpeed;

				// A new spurt is only allowed while entries remain, so curRetryCount never indexes
				// past EscapingDistances.
				if(deltaZ < retryEscapeDistance && curRetryCount < maxRetryCount)
				{
					bRetryEscaping = true;

					if(speedupSound != null && AppearedInScreen)
					{
						speedupSound.loop = false;
						speedupSound.Play();
					}
				}
			}
			
			MaxSpeed = fMaxSpeed;		
			lastDeltaZ = deltaZ;
		}
	}
	
	protected override void OnBecameVisible()  
    {
		// The first appearance starts the chase timer, counts the car and shows the appear notice;
		// later visibility changes skip this.
		if(AppearedInScreen == false)
		{
			if(ChasingTimer.Instance != null)
				ChasingTimer.Instance.ResetTimer(MaxEscapeTime);
			
			GameDataStaticMgr.IncProvCarNum();
			if(MenuComponent<MenuInGame>.HasInstance)
			{
				MenuComponent<MenuInGame>.Instance.Show(EnemyType.dragRacer,EnemyBehavor.appear,1.5f);
			}
			AppearedInScreen = true;
		}
		
        base.OnBecameVisible();
    }
	
	protected override void OnBecameInvisible()
    {
		if(ssGameWorld.IsGameOver || ssGameWorld.Instance == null || AppearedInScreen == false)
			return;
		
		if(player != null)
		{
			float deltaZ = Position.z - player.selfTransform.localPosition.z;
			// Leaving view while ahead means the car escaped; leaving view while behind the player
			// counts as a catch.
			if(deltaZ > 0.0f)
				TerminateUITimer(ChasingResult.ChasingRunAway);
			else
				TerminateUITimer(ChasingResult.ChasingSuccess);
		}

		// Once the chase is settled, a car that leaves view is recycled after 0.1 seconds.
		if (bRunFinished)
		{
			Invoke("SetRecycleMark",0.1f);
		}
		
		base.OnBecameInvisible();
    }

	int IsPlayerOnLeftOrRight(ref float DeltaX)
	{
		// Returns 1 when the car is to the player's right, -1 when to the left, and 0 otherwise.
		// Only cars within 4 units in z and 7.5 in x count. DeltaX is written only in that case.
		if (this.DriftStatus)
			return 0;

		Vector3 p = this.Position;
		Vector3 playerPos = player.Position;
		if (Mathf.Abs(p.z-playerPos.z) < 4f)
		{
			DeltaX = p.x - playerPos.x;
			if (Mathf.Abs(DeltaX) < 1.5f * 5.0f)
			{
				if (DeltaX>0f)
					return 1;
				else
					return -1;
			}
		}
		return 0;
	}

	void ChangeLaneDector()
	{
		int tarIndex = this._TarSubTrack.Value;
		int curSubTrack = this._CurSubTrack.Value;

		// No detection runs while a lane change is still in progress.
		if (tarIndex != curSubTrack)
			return;

		RaycastHit tHit;
		Vector3 deltaVel = GetVelocity() * Time.deltaTime;
		shootPos = dectorPoint.position;
		Vector3 dir = selfTransform.root.TransformDirection(deltaVel).normalized;
		float DeltaX = 0f;
		// If the player is not near, DeltaX stays 0 and PosFlag is 0, so the no-hit branch below
		// does not turn.
		int PosFlag = IsPlayerOnLeftOrRight(ref DeltaX);
		// Casts 25 units ahead along this frame's direction of travel, from the detector point,
		// against the vehicle layer.
		bool hitSomething = Physics.Raycast(shootPos, dir, out tHit,
			LaneVehicleDectedDistance, ssVehicle.Layer);
		if (hitSomething)
		{
			if (tarIndex != curSubTrack)
			{
				if (Time.time-lastCollisionTime > 0.3f)
				{
					SwapCurTarSubTrack();
					lastCollisionTime = Time.time;
				}
			}
			else
			{
				// always go left 
				if (curSubTrack == 2)
				{
					TurnLeft();
					
				}
				// always go right
				else if (curSubTrack == -2)
				{
					TurnRight();
					
				}
				else if(PosFlag == 1)
				{
					TurnRight();

				}
				else
				if(PosFlag == -1)
				{
					TurnLeft();

				}
				else
				{
					if (Random.Range(0,2)==0)
						TurnLeft();
					else
						TurnRight();
					
				}
				lastCollisionTime = Time.time;
			}
		}
		else
		{
			// if too near, go left/right a little
			if (Mathf.Abs(DeltaX) < 4.5f)
			{
				if (PosFlag == 1)
				   TurnRight();
				else if (PosFlag == -1)
				   TurnLeft();
			}
		}
	}

	protected override void CalcVelocity()
	{
		if (DriftStatus == false)
		{
			SpeedAI();
		}

		base.CalcVelocity();
	}

	protected override void ProcessControlImpl()
	{
		if (DriftStatus == false)
		{
			ChangeLaneDector();
		}

		base.ProcessControlImpl ();
	}

	protected override bool ProcessSpecialTrigger(Transform Trigger, ref float MoveDelta)
	{
		if (Trigger.name == "SpeedUpOutTrigger")
		{
			if (ControlMode == EPlayerVehicleControlMode.PVCM_Normal)
			{
				_InCorner				= true;
				_DriftBehavor		= 1;
				ControlMode = EPlayerVehicleControlMode.PVCM_Drift;
				CreateCornerRoot();
				DriftTrack = ClosestSubTrack;
				// Maps sub-tracks -2 to 2 to drift indices 4 to 0; for example, sub-track -2 gives
				// 4 and 0 gives 2.
				DriftTrack = Mathf.Abs(DriftTrack - 2);
				MoveDelta = 0;
				selfTransform.position = DriftCfg.animStarters[DriftTrack].transform.position;
				rootMotion.EnableAnim(DriftCfg.NPCVehicleDriftAnimName[DriftTrack],1.0f,true);
				// The drift animation speed follows the car's speed: at exactly NPCDriftSpeed it
				// plays at 1.0.
				rootMotion.Play(Velocity.z / DriftCfg.NPCDriftSpeed * 0.5f + 0.5f, 0);				
			}
			// Returns true for this trigger, and for any EnvCfg trigger, even when no drift was
			// started.
			return true;
		}
		else if(Trigger.GetComponent<EnvCfg>())
		{
			return true;
		}
		
		return false;
	}
	
	protected override bool ProcessCollision(RaycastHit HitInfo)
	{
		// The normal is converted into the compass's local space before GetCollisionDir classifies
		// the hit.
		HitInfo.normal = ssGameWorld.Instance.Compass.InverseTransformDirection(HitInfo.normal);			
		Transform otherTransform = HitInfo.transform;
		bool bReactToCollision = false;
		
		if( otherTransform.CompareTag("NPCVehicle") || otherTransform.CompareTag("PlayerVehicle"))
		{
			ssVehicle other = otherTransform.GetComponent<ssVehicle>();
			
			// Vehicles without collision or in ghost mode are ignored entirely.
			if(other == null || !(other.EnableCollision) || other.GhostMode == true )
			{
				return false;
			}
			
			bool bReceiveDamage = !(other.BeProtectedState);
			bool bNPC = other.IsNPC();
			
			if(bReceiveDamage)
			{
				Direction dir = GetCollisionDir(HitInfo);
				switch (dir)
				{
				case Direction.Front:
					if (!bNPC)
					{
						other.PlayAnimation("PlayerCar_CollsionShake",1.0f,1.0f);
					}
					
					// A front hit during a lane change swaps back to the previous lane, at most
					// once every 0.3 seconds. Otherwise it picks a random new lane. It also loses
					// 2 units of forward speed.
					if (_TarSubTrack.Value != _CurSubTrack.Value)
					{
						if (Time.time-lastCollisionTime > 0.3f)
						{
							SwapCurTarSubTrack();
							lastCollisionTime = Time.time;
						}
					}
					else
					{
						if (Random.Range(0,2)==0)
							TurnLeft();
						else
							TurnRight();
						lastCollisionTime = Time.time;
					}
					
					Velocity.z-= 2.0f;
										
					bReactToCollision=true;
					break;
				case Direction.Left:
				case Direction.Right:
					if(!DriftStatus)
					{
						// Side hits steer away from the side that was struck, but not while
						// drifting.
						if(dir == Direction.Left)
						{
							TurnRight();
						}
						else
						{
							TurnLeft();
						}
						
					
						bReactToCollision=true;
					}
					break;
				default:
					break;
				}
				
			}
			// The other vehicle's own reaction also counts, even when this car took no damage.
			bReactToCollision |= other.CollidedBy(this,HitInfo);
		}
		
		return bReactToCollision;
	}
	
}
