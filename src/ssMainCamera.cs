/*
 * Chase camera that follows the player vehicle in its parent's local space. It keeps a smoothed
 * distance behind the car that grows with acceleration, speed and boost states. LateUpdate has
 * three modes. While drifting, the camera orbits to the car's heading. For MaxDriftFadeOutTime
 * seconds after a drift, it eases back to the pose saved at Start. Otherwise it follows height,
 * sideways offset and field of view. Boom keeps a reference count so overlapping boosts each add
 * and remove one hold.
 */
using UnityEngine;

public class ssMainCamera : MonoBehaviour
{
    protected Transform selfTrans;
    protected ssPlayerVehicle _player = null;
    /// <summary>
    /// Resolved from ssPlayerVehicle.Instance on first read and cached. Assigning replaces the
    /// cached vehicle, and assigning null makes the next read look it up again.
    /// </summary>
    public ssPlayerVehicle player
    {
        get {
                if (_player == null)
                {
                _player = ssPlayerVehicle.Instance;
                }
                return _player;
        }
        set { _player = value; }
    }

    private Camera actualCamera = null;

    public static ssMainCamera Instance{ get{ return ssGameWorld.Instance.MainCamera;} }

    protected ssBufferMgr bufferMgr = null;

    public ssBufferMgr playerBuffer
    {
        get
        {
            if (bufferMgr == null)
            {
                bufferMgr = ssBufferMgr.Instance;
            }
            return bufferMgr;
        }
        set { bufferMgr = value; }
    }
    
    /// <summary>
    /// Cached in Start. LateUpdate tests it for the substrings MainCamera, NeedForSpeedCamera and
    /// PonyCamera to choose per-camera behaviour.
    /// </summary>
    protected string myName;
    

    /// <summary>
    /// Current smoothed gap along z. Outside a drift, the camera's local z is set to the player's z
    /// minus this value.
    /// </summary>
    public float Distance = 0f;
    public float MinDistance = 12f;
    public float MinDriftDistance = 10f;
    public float MaxDriftDistance = 18f;
    public float MaxDistance = 22f;
	
	public float MinFov = 60f;
	public float MaxFov = 85f;
	
	public float AccelerationFovCoef = 0.1f;
	public float AdditionAccelFovCoef = 2f;
	public float VelocityFovCoef = 0.02f;
    private float TargetDistance = 0f;
	private float TargetFov = 0f;
	
	public float FovSpeed = 8f;
    /// <summary>
    /// Distance target = base + AccelerationCoef·acceleration + VelocityCoef·speed +
    /// AdditionAccelCoef·extra acceleration. With defaults, acceleration 10 and speed 50 outside a
    /// drift give 12 + 1 + 1 = 14.
    /// </summary>
    public float AccelerationCoef = 0.1f;
    public float AdditionAccelCoef = 2f;
    public float VelocityCoef = 0.02f;
    public float lazyVelocityCoef = -0.1f;
    /// <summary>
    /// Start-of-race pull-back: BeginAccelDelay first counts down 1 s. BeginAccelTime then counts
    /// down 2 s, during which 15 is added to the target distance.
    /// </summary>
    private float BeginAccelTime = 2.0f;
    private float BeginAccelDelay = 1.0f;

    public float lastPlayerSpeed = 0f;
    
    /// <summary>
    /// Share of the player's x that the camera tracks: 0.5 with the player at x = 4 aims the camera
    /// at x = 2. Outside fade-out it applies only above 0.001.
    /// </summary>
    public float XFollowingRate;
    
    public float XFollowingSpeed = 0.1f;
    

    /// <summary>
    /// Overwritten with the smoothed yaw by the drift branch and the fade-out branch respectively.
    /// </summary>
    public float AngleSmoothIn = 1f;
    public float AngleSmoothOut = 1f;
    public float YMinHeight = 4.5f;
    public float YROffset = 5f;
    /// <summary>
    /// Multiplied by dt and passed to SmoothDamp as its deltaTime, so they scale how fast smoothing
    /// advances: 2 makes it progress as if twice the real time had passed.
    /// </summary>
    public float XSpeedIn = 2f;
    public float YSpeedIn = 5f;
    public float ZSpeedIn = 2f;
    public float RSpeedIn = 9.0f;
    public float XSpeedOut = 2f;
    public float YSpeedOut = 2f;
    public float ZSpeedOut = 10f;
    public float RSpeedOut = 4f;

    /// <summary>
    /// SmoothDamp smooth times, roughly the seconds needed to reach the target. The In set is used
    /// while drifting and the Out set afterwards.
    /// </summary>
    public float XSmoothIn = 1.0f;
    public float YSmoothIn = 2.0f;
    public float ZSmoothIn = 1.0f;
    public float XSmoothOut = 1.0f;
    public float YSmoothOut = 2.0f;
    public float ZSmoothOut = 1.0f;
    public float XSmooth = 1.8f;
    public float YSmooth = 2f;
    public float ZSmooth = 0.2f;
    public float RSmoothIn = 2.5f;
    public float RSmoothOut = 2.5f;
	public float FovSmooth = 0.8f;

    /// <summary>
    /// Previous frame's drift flag; comparing it with the current flag detects drift entry and
    /// exit.
    /// </summary>
    private bool lastPlayerDriftStatus = false;
    public float anglePresent = 0f;
    /// <summary>
    /// SmoothDamp velocity state carried between frames, one per axis and mode. Several are zeroed
    /// when their target is within 0.001, or in the normal branch, so later smoothing starts from
    /// rest.
    /// </summary>
    private float XVelocityIn = 0;
    private float YVelocityIn = 0;
    private float ZVelocityIn = 0;
    private float XVelocityOut = 0;
    private float YVelocityOut = 0;
    private float ZVelocityOut = 0;
    private float YRVelocityIn = 0;
    private float YRVelocityOut = 0;
    private float FovVel = 0;
	public float CurrentFov = 0;

    /// <summary>
    /// Counts down from MaxDriftFadeOutTime after a drift ends. While it is positive, the camera
    /// eases back to the pose saved at Start.
    /// </summary>
    private float DriftFadeOutTime = 0;
    public float MaxDriftFadeOutTime = 4.0f;

    public Vector3 BeforeDriftPosition;
    public Quaternion BeforeDriftRotation;
    public Vector3 LastPlayerDriftPosition;

    public Vector3 playerDir; 
    public Vector3 playerTransPos;
    public Quaternion DriftCameraRotation;


    /// <summary>
    /// Number of Boom starts not yet matched by a stop. The boost additions to the target distance
    /// apply while it is above zero.
    /// </summary>
    private int boomRefCount = 0;

    private bool bBoom
    {
        get { return boomRefCount > 0; } 
        set { 
                if (value)
                {
                    ++boomRefCount;
                }
                else
                {
                    --boomRefCount;
                }
            }
    }
    void Start()
    {
        BeforeDriftPosition = transform.localPosition;
        BeforeDriftRotation = transform.localRotation;
        DriftCameraRotation = transform.localRotation;
        LastPlayerDriftPosition = transform.localPosition;
        selfTrans = transform;

        Distance = MinDistance;
        actualCamera = selfTrans.Find("Camera").camera;
        myName = name;
    }

    /// <summary>
    /// Each call with bStart true must be paired with a false call. Otherwise the count stays
    /// positive and the camera stays pulled back.
    /// </summary>
    public void Boom(float accel, bool bStart)
    {
        if (bStart)
        {
            bBoom = true;
        }
        else
        {
            bBoom = false;
        }
    }
    
    void LateUpdate()
    {
        if (ssGame.Paused)
            return;
        float dt = Time.deltaTime;
		float acceleration = player.Acceleration;
		float velocityZ = player.Velocity.z;
		float AdditionAccel = player.AdditionAccel;
        // Without AdditionCameraDistance, the extra acceleration counts at 5%, so 20 becomes 1.
        if (player.AdditionCameraDistance == false)
            AdditionAccel = AdditionAccel * 0.05f;
        Vector3 localPosition = selfTrans.localPosition;
        Quaternion localRotation = selfTrans.localRotation;
		Transform playerTransform = player.selfTransform ;
        

        if(player.DriftStatus)
        {
            if(!lastPlayerDriftStatus)
            {
                // On drift entry, Distance is re-derived from the actual z gap so smoothing starts
                // where the camera really is instead of jumping.
                Distance = player.Position.z - localPosition.z;
            }
            TargetDistance = MinDriftDistance + (AccelerationCoef * acceleration) + (VelocityCoef * velocityZ) + AdditionAccelCoef * AdditionAccel;
            // Nitro or boost adds 5 before clamping, so a target of 16 becomes 21 and is clamped
            // to 18.
            if(player.No2Mode || bBoom)
                TargetDistance = Mathf.Clamp(TargetDistance + 5f, MinDriftDistance, MaxDriftDistance);
            else
                TargetDistance = Mathf.Clamp(TargetDistance, MinDriftDistance, MaxDriftDistance);
            playerDir = playerTransform.localPosition - LastPlayerDriftPosition;
            playerTransPos = playerTransform.localPosition;
            // anglePresent is the heading from forward in 0–360: moving right at 30° gives 30, and
            // moving left at 30° gives 330.
            if (playerDir.x > 0f)
                anglePresent = Vector3.Angle(Vector3.forward, playerDir);
            else
                anglePresent = 360 - Vector3.Angle(Vector3.forward, playerDir);
            if(Mathf.Abs(Distance - TargetDistance) > 0.001f)
                Distance = Mathf.SmoothDamp(Distance , TargetDistance , ref ZVelocityIn , ZSmoothIn , float.PositiveInfinity , ZSpeedIn * dt);
            else
                ZVelocityIn = 0f;

            AngleSmoothIn = Mathf.SmoothDampAngle(localRotation.eulerAngles.y , playerTransform.localRotation.eulerAngles.y , ref YRVelocityIn , RSmoothIn , float.PositiveInfinity , RSpeedIn * dt);
            Vector3 temp = playerTransform.localPosition;
            // Places the camera Distance behind the car and YMinHeight above it. The offset is
            // rotated by the smoothed yaw, so the camera orbits to the car's heading.
            temp = temp + Quaternion.Euler(0 , AngleSmoothIn , 0) * new Vector3(0f , YMinHeight , -Distance);
            localPosition.x = Mathf.SmoothDamp(localPosition.x , temp.x , ref XVelocityIn , XSmoothIn , float.PositiveInfinity , XSpeedIn * dt);
            localPosition.y = Mathf.SmoothDamp(localPosition.y , temp.y , ref YVelocityIn , YSmoothIn , float.PositiveInfinity , YSpeedIn * dt);
            localPosition.z = temp.z;

            localRotation.eulerAngles = new Vector3(localRotation.eulerAngles.x , AngleSmoothIn , 0);
            selfTrans.localRotation = localRotation;
            selfTrans.localPosition = localPosition;
        }
        else
        {
            if (lastPlayerDriftStatus)
            {
                // Drift exit starts the fade-out timer and, as on entry, re-derives Distance from
                // the actual gap.
                DriftFadeOutTime = MaxDriftFadeOutTime;
                Distance = player.Position.z - localPosition.z;
            }
            // Only the first matching case below applies: nitro adds 5, possessing an NPC adds 12,
            // Boom or an active energy bomb adds 15, then the start-of-race pull-back.
            TargetDistance = MinDistance + (AccelerationCoef * acceleration) + (VelocityCoef * velocityZ) + AdditionAccelCoef * AdditionAccel;
            if (player.No2Mode)
            {
                TargetDistance = Mathf.Clamp(TargetDistance + 5f, MinDistance, MaxDistance);
            }
            else if(player.PossessData.bPossessNPC)
                TargetDistance = Mathf.Clamp(TargetDistance + 12f, MinDistance, MaxDistance);
            else if (bBoom || playerBuffer.IsBufferActive(EBufferType.EBT_ENERGY_BOMB))
                TargetDistance = Mathf.Clamp(TargetDistance + 15f, MinDistance, MaxDistance);
            else if (BeginAccelTime > 0 && player.bBeginAccel)
            {
                // The 15 is added only once BeginAccelDelay passes zero. BeginAccelTime then
                // counts down, and this case stops matching when it reaches zero.
                BeginAccelDelay -= dt;
                if (BeginAccelDelay < 0)
                {
                    TargetDistance = Mathf.Clamp(TargetDistance + 15f, MinDistance, MaxDistance);
                    BeginAccelTime -= dt;
                }
            }
            else
            {
                TargetDistance = Mathf.Clamp(TargetDistance, MinDistance, MaxDistance);
            }
			
			if (DriftFadeOutTime > 0)
            {
                if(Mathf.Abs(Distance - TargetDistance) > 0.001f)
                    Distance = Mathf.SmoothDamp(Distance , TargetDistance , ref ZVelocityOut , ZSmoothOut , float.PositiveInfinity , ZSpeedOut * dt);
                else
                    ZVelocityOut = 0;
                
                if(myName.Contains("MainCamera"))
                {
                    localPosition.x = Mathf.SmoothDamp(localPosition.x , BeforeDriftPosition.x , ref XVelocityOut , XSmoothOut , float.PositiveInfinity , XSpeedOut * dt);
                }
                else
                {
                    if(myName.Contains("NeedForSpeedCamera"))
                    {
                        localPosition.x = Mathf.SmoothDamp(localPosition.x , player.Position.x * XFollowingRate , ref XVelocityOut , XSmoothOut , float.PositiveInfinity , XSpeedOut * dt);
                    }
                    else
                    {
                        localPosition.x = Mathf.SmoothDamp(localPosition.x , player.Position.x * XFollowingRate , ref XVelocityOut , XSmoothOut + 2.0f , float.PositiveInfinity , XFollowingSpeed * dt);
                    }
                }
                
                localPosition.y = Mathf.SmoothDamp(localPosition.y , BeforeDriftPosition.y , ref YVelocityOut , YSmoothOut , float.PositiveInfinity , YSpeedOut * dt);
                AngleSmoothOut = Mathf.SmoothDampAngle(localRotation.eulerAngles.y , BeforeDriftRotation.eulerAngles.y , ref YRVelocityOut , RSmoothOut , float.PositiveInfinity , RSpeedOut * dt);
                DriftFadeOutTime -= dt;
                localRotation.eulerAngles = new Vector3(localRotation.eulerAngles.x , AngleSmoothOut , 0);
                // When the timer runs out, MainCamera snaps exactly to the saved position and
                // every camera except PonyCamera snaps to the saved rotation, removing leftover
                // smoothing error.
                if (DriftFadeOutTime <= 0.0f)
                {
                    if (myName.Contains("MainCamera"))
                    {
                        localPosition = BeforeDriftPosition;
                    }
                    if (!myName.Contains("PonyCamera"))
                    {
                        localRotation = BeforeDriftRotation;
                    }
                }
                selfTrans.localRotation = localRotation;

            }
            else
            {
                if (Mathf.Abs(Distance - TargetDistance) > 0.001f)
                    Distance = Mathf.SmoothDamp(Distance, TargetDistance, ref ZVelocityOut, ZSmoothOut, float.PositiveInfinity, ZSpeedOut * dt);
                else
                    ZVelocityOut = 0;

               if (player.IsJumping)
                {
                    // While jumping, height follows only when the car is fast (over 45) or far
                    // from y = 0 (over 5). Otherwise the camera height is left as it is.
                    if (velocityZ > 45f || Mathf.Abs(playerTransform.localPosition.y) > 5f)
                    {
                        if (Mathf.Abs(localPosition.y - playerTransform.localPosition.y - YMinHeight) > 0.001f)
                        {
                            localPosition.y = Mathf.SmoothDamp(localPosition.y, playerTransform.localPosition.y + YMinHeight, ref YVelocityOut, YSmoothOut, float.PositiveInfinity, YSpeedOut * dt);
                        }
                    }
                        
                }
                else
                {
                    if (Mathf.Abs(localPosition.y - playerTransform.localPosition.y - YMinHeight) > 0.001f)
                    {
                        localPosition.y = Mathf.SmoothDamp(localPosition.y, playerTransform.localPosition.y + YMinHeight, ref YVelocityOut, YSmoothOut, float.PositiveInfinity, YSpeedOut * dt);
                    }
                    else YVelocityOut = 0;
                }

                // Clears the drift and fade-out velocities so the next drift or fade-out starts
                // smoothing from rest.
                XVelocityIn = 0;
                YVelocityIn = 0;
                YRVelocityIn = 0;
                XVelocityOut = 0;
                YRVelocityOut = 0;
				
				// Field_of_View
				TargetFov = MinFov + (AccelerationFovCoef * acceleration) + (VelocityFovCoef * velocityZ) + AdditionAccelFovCoef * AdditionAccel;
                // With defaults, acceleration 10 and speed 50 give 60 + 1 + 1 = 62 before this
                // clamp.
                TargetFov = Mathf.Clamp(TargetFov, MinFov, MaxFov);
                if (Mathf.Abs(actualCamera.fieldOfView - TargetFov) > 0.001)
                {
					actualCamera.fieldOfView = Mathf.SmoothDamp(actualCamera.fieldOfView, TargetFov, ref FovVel, FovSmooth , float.PositiveInfinity, FovSpeed * dt);
				}
				else
				{
					FovVel = 0; 
				}
                actualCamera.fieldOfView = Mathf.Max(actualCamera.fieldOfView, 60.0f);
				CurrentFov = actualCamera.fieldOfView;
				
                //人物不要在画面中间, 向X方向移动.
                if (XFollowingRate > 0.001)
                {
                    localPosition.x = Mathf.SmoothDamp(localPosition.x, player.Position.x * XFollowingRate, ref XVelocityOut, XSmoothOut, float.PositiveInfinity, XFollowingSpeed * dt);
                }

            }

            // z is set exactly from Distance on every non-drift frame, so along z only Distance
            // itself is smoothed.
            localPosition.z = player.Position.z - Distance;

            selfTrans.localPosition = localPosition;
        }
        LastPlayerDriftPosition = playerTransform.localPosition;
        lastPlayerDriftStatus = player.DriftStatus;
    }
}
