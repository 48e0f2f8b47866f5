/*
 * Implements the shared movement, lane, collision, sound, jump and weapon behaviour for vehicles
 * on a lane-based track. Each frame Update runs in a fixed order: ProcessControl turns intents
 * into lane or jump changes, and CalcVelocity integrates forward and sideways speed. CalcMoveDelta
 * then turns velocity into a per-frame move for the current control mode, Move sweeps the
 * rigidbody along it and hands blocking hits to ProcessCollision, and PostMove with
 * UpdateMeshRotation snaps lane positions and eases the mesh's yaw, pitch and roll. A lane change
 * is in progress whenever CurrentSubTrack differs from TargetSubTrack, and it ends when PostMove
 * sets them equal. Ground height comes from a delegateCheckLand chosen among registered bridges,
 * falling back to _checkLand against the world track height. Subclasses supply input and reactions
 * through virtual hooks such as ProcessControlImpl, CollidedBy, OnMove, NoCollisionProcess and
 * PickupdfItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;

public class ssVehicle : DamageableBehavior, IMotionable {

    #region (public) VehicleSoundType
    /// <summary>
    /// The values double as indices into CarAudioEffects and mVehicleSounds, so the order of
    /// entries matters. count sizes the mVehicleSounds array, and none is -1, so it is not a valid
    /// index into either array.
    /// </summary>
    public enum VehicleSoundType : int {
        none = -1,

        frontCollision, //车前碰撞
        sidecollision, //侧翻声
        landingSound, //落地声音
        explosion, //爆炸
        noOilWarning, //没油提示
        engineSound1,
        engineSound2,
        engineSound3,
        passingSound, //经过车辆的声音---没用
        jumpSound, //跳跃
        skidSound, //急刹车
        driftSound, //漂移声
        stopSound, //停车声
        count,
    }
    #endregion

    #region (p) const
    protected const string VehicleSoundPath = "Sounds/Vehicle/default/";
    /// <summary>
    /// Awake uses this as a modulus, so updateSeq always lands in 0..2 and spreads vehicles over
    /// three update slots.
    /// </summary>
    public const int MaxUpdateDivide = 3;

    #endregion

    #region (p) uiAdd
    BufferAdded uibufferAdded;
    /// <summary>
    /// Fetched lazily from ssGameWorld.Instance on first use. Move reads and sets its ghost-pass
    /// reminder flags when a ghost vehicle passes an NPC.
    /// </summary>
    protected BufferAdded UIBufferAdded
    {
        get
        {
            if (uibufferAdded == null)
            {
                uibufferAdded = ssGameWorld.Instance.uiBufferAdded;
            }
            return uibufferAdded;
        }
    }
    #endregion

    #region (p) HP
    /// <summary>
    /// Starts at 100 and is stored in an IntCrypto wrapper; all reads and writes go through Value.
    /// </summary>
    IntCrypto m_HP = new IntCrypto(100);
    public int HP
    {
        get { return m_HP.Value; }
        set { m_HP.Value = value; }
    }
    #endregion
    #region (p) Speed
    FloatCrypto _maxSpeed = new FloatCrypto(20f);
    FloatCrypto _AdditionMaxSpeed = new FloatCrypto(0f);
    /// <summary>
    /// The getter adds AdditionMaxSpeed to the base value, but the setter writes only the base. For
    /// example, base 20 plus addition 5 reads as 25, and assigning MaxSpeed = 30 then reads as 35.
    /// </summary>
    public float MaxSpeed
    {
        get
        {
            return _maxSpeed.Value + AdditionMaxSpeed;
        }
        set { _maxSpeed.Value = value; }
    }
    public float AdditionMaxSpeed
    {
        get { return _AdditionMaxSpeed.Value; }
        set { _AdditionMaxSpeed.Value = value; }
    }
    [UnityEngine.SerializeField]
    float editorMaxSpeed = 10f;
    public float EditorMaxSpeed
    {
        get { return editorMaxSpeed; }
        set { editorMaxSpeed = value; }
    }

    FloatCrypto _acceleration = new FloatCrypto(0f);
    /// <summary>
    /// Starts at 0. CalcVelocity adds AdditionAccel to it on every frame where AdditionAccel is
    /// positive, and forces it to 0.1 while RestCollisionStayTime is running.
    /// </summary>
    public float Acceleration
    {
        get { return _acceleration.Value; }
        set { _acceleration.Value = value; }
    }
    [UnityEngine.SerializeField]
    float editorAcceleration = 2f;
    public float EditorAcceleration
    {
        get { return editorAcceleration; }
        set { editorAcceleration = value; }
    }
    #endregion

    #region others
    /// <summary>
    /// Exposed through the AdditionCameraDistance property; this class does not read it otherwise.
    /// </summary>
    protected bool bNeedCameraAdditionDistance = true;
    /// <summary>
    /// Base yaw in degrees for a lane change. GetLaneChangeTurningAngle returns it, and PostMove
    /// scales it by a 0..1 ratio before writing DestYaw.
    /// </summary>
    public float LaneChangeTurningAngle = 12.0f;
    /// <summary>
    /// Endpoints of the sideways lane-change speed. CalcVelocity lerps between min and max by
    /// |Velocity.z| / MaxSpeed. With min 5, max 18, forward speed 10 and MaxSpeed 20, the lateral
    /// speed is 11.5. Init overwrites both from the vehicle parameters.
    /// </summary>
    public float ChangeSubTrackMaxSpeed = 18.0f;
    public float ChangeSubTrackMinSpeed = 5.0f;
    public float DeathLaneChangeSpeedMax = 18.0f;
    public float DeathLaneChangeSpeedMin = 5.0f;
    public int DeathModeHP = 100;
    public float DeathModeMaxSpeed = 100.0f;
    public float DriftVelocityPitchCoef = 0.005f;

    public float EngineVelocityPichCoef1 = 0.005f;
    public float EngineVelocityPichCoef2 = 0.003f;

    public float EngineSoundSwitchCoef = 1.2f;

    public float EngineSound3SwitchSpeed = 160f;

    public float EngineSoundVolume = 1f;

    /// <summary>
    /// Roll target in degrees while flying. Steering right writes its negative into DestZaw,
    /// steering left writes it as is, and no input writes 0.
    /// </summary>
    public float FlyModeTurningAngleZ = 10.0f;

    /// <summary>
    /// Filled on the first Jump with every animation clip name containing "JumpShake". Later jumps
    /// pick one of these names at random.
    /// </summary>
    protected ArrayList animJumpName = new ArrayList();
    #endregion
    #region Physics variables

    public float InclineVehiclePitch { get; set; }

    /// <summary>
    /// Gravity returns _delegateGravity while it is positive and _Gravity otherwise. OnLanded
    /// writes -1 into the delegate value, which drops back to the base gravity.
    /// </summary>
    FloatCrypto _Gravity = new FloatCrypto(17.0f);
    FloatCrypto _delegateGravity = new FloatCrypto(0f);


    /// <summary>
    /// Defaults to 0.08. The public GroundHeight reads it, and DelegateTrackLeft/Right overwrite it
    /// with the height of whichever boundary provider they accept.
    /// </summary>
    FloatCrypto groundHeight = new FloatCrypto(0.08f);

    #region (p) GameObject
    private UnityEngine.GameObject _cachedGO = null;
    public UnityEngine.GameObject CachedGameObject
    {
        get
        {
            if (_cachedGO == null)
            {
                _cachedGO = gameObject;
            }
            return _cachedGO;
        }
    }
    #endregion

    #region (p)  gameWorld
    private ssGameWorld _gameWorld = null;
    protected ssGameWorld gameWorld
    {
        get
        {
            if (_gameWorld == null)
            {
                _gameWorld = ssGameWorld.Instance;
            }
            return _gameWorld;
        }
    }
    #endregion

    #region (p)  InInclineState
    /// <summary>
    /// Write-only from outside. While true, CalcMoveDelta does not push a grounded vehicle back up
    /// to Ground, and a front collision does not add vertical bounce.
    /// </summary>
    protected bool _InInclineState = false;
    public bool InInclineState
    {
        set { _InInclineState = value; }
    }
    #endregion

    #region (p) NameLabel
    protected UnityEngine.GameObject NameLabel;
    #endregion

    public float Gravity
    {
        get
        {
            if (_delegateGravity.Value > 0) return _delegateGravity.Value;
            return _Gravity.Value;
        }
        set
        {
            _Gravity.Value = value;
        }
    }
    /// <summary>
    /// Does nothing unless the in-game menu exists. The NameAnchor prefab is cloned under the
    /// menu's NPC name transform and parked at y = 10000 before PlayerNPCLabel is given the uid,
    /// name and this vehicle's transform.
    /// </summary>
    public void SetNameLabel(uint uid, string name)
    {
        if (MenuComponent<MenuInGame>.HasInstance)
        {
            NameLabel = ssGameWorld.Clone(UnityEngine.Resources.Load("UI/Normal/NameAnchor") as UnityEngine.GameObject, MenuComponent<MenuInGame>.Instance.NPCPlayerNameTrans);
            NameLabel.transform.position = new UnityEngine.Vector3(0, 10000, 0);
            NameLabel.GetComponent<PlayerNPCLabel>().SetTarget(uid, name, selfTransform);
        }
    }
    public float delegateGravity
    {
        get { return _delegateGravity.Value; }
        set
        {
            _delegateGravity.Value = value;
        }
    }
    /// <summary>
    /// Read-only view of the protected _GroundHeight, which DelegateTrackLeft/Right use to compare
    /// competing boundary providers.
    /// </summary>
    public float GroundHeight
    {
        get { return _GroundHeight; }
    }
    protected float _GroundHeight
    {
        get { return groundHeight.Value; }
        set { groundHeight.Value = value; }
    }
    #region Dlegate track
    /// <summary>
    /// Reused for every Move call from Update and passed by ref, so inside Move the OutHitInfo at
    /// depth 0 is this same field. The nested calls' hits are therefore what
    /// ProcessCollision(this.HitInfo) sees.
    /// </summary>
    protected UnityEngine.RaycastHit HitInfo = new UnityEngine.RaycastHit();

    /// <summary>
    /// Callback stored from the last accepted boundary provider. It is invoked with this vehicle
    /// when a newer provider replaces it.
    /// </summary>
    public delegate void delegateForceExitTrackMisc(ssVehicle vehicle);

    /// <summary>
    /// Lets an outside provider narrow the left track boundary. A new value is accepted when no
    /// left override is active, or when the provider's groundHeight is lower than the current
    /// _GroundHeight, and only if Left lies strictly inside -10..10. On acceptance, the previous
    /// provider's forceExit callback runs before the new one is stored. Any rejection clears the
    /// left override. Example: with an override at height 0.5, a call with height 0.3 and Left -7
    /// makes TrackLeft -7, while a call with height 0.6 clears it.
    /// </summary>
    public float DelegateTrackLeft(float Left, float groundHeight, delegateForceExitTrackMisc forceExit)
    {
        if ((UseDelegateTrackLeft && groundHeight < _GroundHeight) || !UseDelegateTrackLeft)
        {
            if (Left > -10f && Left < 10f)
            {
                UseDelegateTrackLeft = true;
                _GroundHeight = groundHeight;
                _DelegateTrackLeft.Value = Left;
                if (_delegateForceExitTrackMisc != null)
                {
                    _delegateForceExitTrackMisc(this);
                }
                _delegateForceExitTrackMisc = forceExit;
            }
            else
            {
                UseDelegateTrackLeft = false;
            }
        }
        else
        {
            UseDelegateTrackLeft = false;
        }
        return TrackLeft;
    }
    /// <summary>
    /// Mirror of DelegateTrackLeft for the right side. It shares _GroundHeight and the single
    /// forceExit callback with the left side, so accepting a right boundary fires the callback
    /// stored by a left provider, and the reverse.
    /// </summary>
    public float DelegateTrackRight(float Right, float groundHeight, delegateForceExitTrackMisc forceExit)
    {
        if ((UseDelegateTrackRight && groundHeight < _GroundHeight) || !UseDelegateTrackRight)
        {
            if (Right < 10f && Right > -10f)
            {
                UseDelegateTrackRight = true;
                _GroundHeight = groundHeight;
                _DelegateTrackRight.Value = Right;
                if (_delegateForceExitTrackMisc != null)
                {
                    _delegateForceExitTrackMisc(this);
                }
                _delegateForceExitTrackMisc = forceExit;
            }
            else
            {
                UseDelegateTrackRight = false;
            }
        }
        else
        {
            UseDelegateTrackRight = false;
        }
        return TrackRight;
    }
    /// <summary>
    /// Without an override, the boundary is ssTrackManager.TrackWidth times 5, the same factor
    /// ClosestSubTrack uses per lane.
    /// </summary>
    public float TrackLeft
    {
        get
        {
            if (UseDelegateTrackLeft)
            {
                return _DelegateTrackLeft.Value;
            }
            return -ssTrackManager.TrackWidth * 5f;
        }
    }
    public float TrackRight
    {
        get
        {
            if (UseDelegateTrackRight)
            {
                return _DelegateTrackRight.Value;
            }
            return ssTrackManager.TrackWidth * 5f;
        }
    }
    /// <summary>
    /// True if any one of No2Mode, protected state, shield count, disabled collision or ghost mode
    /// holds.
    /// </summary>
    public virtual bool CanDefendNegativeAttack()
    {
        return No2Mode || BeProtectedState || bHasShield || !EnableCollision || GhostMode;
    }
    private void CheckChannelWrong(int channel)
    {
    }
    protected FloatCrypto _DelegateTrackLeft = new FloatCrypto(0);
    protected FloatCrypto _DelegateTrackRight = new FloatCrypto(0);
    protected delegateForceExitTrackMisc _delegateForceExitTrackMisc;
    protected bool UseDelegateTrackLeft = false;
    protected bool UseDelegateTrackRight = false;
    public bool NeedReSetChannelInStart = true;

    /// <summary>
    /// Maps each registered ground provider to its track height. SetBestCheckLand picks the lowest
    /// entry.
    /// </summary>
    protected Dictionary<delegateCheckLand, float> mBridgesChecklandContainer = new Dictionary<delegateCheckLand, float>();
    /// <summary>
    /// Picks the provider with the lowest height. The starting bound of 1000 means heights above
    /// 1000 are never chosen, and ties go to whichever tied entry is enumerated last. With no
    /// provider, the world TrackHeight is used and CheckLand is set to null, which reinstalls
    /// _checkLand. The shadow is placed 0.08 above the chosen height. Returns false only when the
    /// shadow was already there within 0.01 and the vehicle is less than 0.01 above the height.
    /// Example: best 2.0, shadow 2.08, y 2.005 returns false.
    /// </summary>
    protected bool SetBestCheckLand()
    {
        float BestTrackHeight = 1000f;
        delegateCheckLand BestProvider = null;
        foreach (KeyValuePair<delegateCheckLand, float> Pair in mBridgesChecklandContainer)
        {
            if (Pair.Value <= BestTrackHeight)
            {
                BestTrackHeight = Pair.Value;
                BestProvider = Pair.Key;
            }
        }
        if (null == BestProvider)
        {
            BestTrackHeight = gameWorld.TrackHeight;
        }
        bool NeedFix = true;
        if (UnityEngine.Mathf.Abs(fakeShadow.Ground - BestTrackHeight - 0.08f) < 0.01f)
        {
            if (Position.y - BestTrackHeight < 0.01f)
            {
                NeedFix = false;
            }
        }

        fakeShadow.Ground = BestTrackHeight + 0.08f;
        Ground = BestTrackHeight;
        CheckLand = BestProvider;
        return NeedFix;
    }
    /// <summary>
    /// Registering the same delegate again overwrites its height. Returns whether SetBestCheckLand
    /// reports the position needs fixing.
    /// </summary>
    public bool RegisterBridge(delegateCheckLand newCheckland, float Height)
    {
        mBridgesChecklandContainer[newCheckland] = Height;
        return SetBestCheckLand();
    }
    /// <summary>
    /// Removing an unknown delegate is harmless; the best provider is recomputed either way.
    /// </summary>
    public bool UnRegisterBridge(delegateCheckLand newCheckland)
    {
        mBridgesChecklandContainer.Remove(newCheckland);
        return SetBestCheckLand();
    }

    protected delegateCheckLand mDelegateCheckLand;
    /// <summary>
    /// mDelegateCheckLand is invoked without a null check in CalcMoveDelta, so the setter turns
    /// null into _checkLand instead of storing it. It also moves the shadow back to track height
    /// plus 0.08 when ssGame.Instance and the shadow exist.
    /// </summary>
    protected delegateCheckLand CheckLand
    {
        get { return mDelegateCheckLand; }
        set
        {
            if (value == null)
            {
                mDelegateCheckLand = new delegateCheckLand(this._checkLand);
                if (ssGame.Instance != null && fakeShadow != null)
                {
                    fakeShadow.Ground = gameWorld.TrackHeight + 0.08f;
                }
            }
            else
            {
                mDelegateCheckLand = value;
            }
        }
    }
    /// <summary>
    /// Height of the chosen ground provider. CalcMoveDelta lifts a grounded vehicle that has sunk
    /// below it.
    /// </summary>
    public float Ground { get; set; }

    /// <summary>
    /// Set to -1 when turning left, 1 when turning right and 0 when idle, by the turn methods and
    /// by PostMove on arrival.
    /// </summary>
    protected int TurnStatus;


    /// <summary>
    /// Recorded when a player front collision starts the collision-stay slowdown.
    /// </summary>
    protected float CollisionStayStartTime;
    /// <summary>
    /// Loaded from the player profile in Init by the curve id in the vehicle parameters.
    /// </summary>
    public UnityEngine.AnimationCurve AccelerationCurve;
    protected IntCrypto _CurSubTrack = new IntCrypto(0);
    /// <summary>
    /// Lane index. PostMove places lane n at x = n * SubTrackWidth, and Reset and Turn2Channel
    /// clamp it to -2..2.
    /// </summary>
    public int CurrentSubTrack
    {
        get { return _CurSubTrack.Value; }
        set
        {
            _CurSubTrack.Value = value;
            CheckChannelWrong(value);
        }
    }
    protected IntCrypto _TarSubTrack = new IntCrypto(0);
    public int TargetSubTrack
    {
        get
        {
            return _TarSubTrack.Value;
        }
        set
        {
            _TarSubTrack.Value = value;
        }
    }
    protected bool bWant2TurnLeft;
    protected bool bWant2TurnRight;
    /// <summary>
    /// Despite its name, this holds the largest 0..1 yaw ratio reached during the current lane
    /// change, so the yaw never shrinks back early. SwapCurTarSubTrack and frames without turn
    /// input reset it.
    /// </summary>
    protected float MaxTurningAngle = 0.0f;

    /// <summary>
    /// Cleared at the start of every ProcessControl; only ProcessControlImpl can set it for the
    /// current frame.
    /// </summary>
    protected bool bWant2Jump = false;
    /// <summary>
    /// Counts down by deltaTime in every ProcessControl. Jump needs it below 0.01 and then sets it
    /// to JumpCD.
    /// </summary>
    protected float JumpCDTimer = 0f;
    protected bool bNeedPitch = false;

    /// <summary>
    /// Lower clamp for forward speed after a front collision; see ProcessFrontCollision.
    /// </summary>
    FloatCrypto _CollisionSpeed = new FloatCrypto(0);
    public float CollisionSpeed
    {
        get
        {
            return _CollisionSpeed.Value;
        }
        set
        {
            _CollisionSpeed.Value = value;
        }
    }
    /// <summary>
    /// Upper bound for the slowdown time after a player front collision. The actual time is scaled
    /// by the mass ratio.
    /// </summary>
    FloatCrypto _MaxCollisionStayTime = new FloatCrypto(0);
    public float MaxCollisionStayTime
    {
        get { return _MaxCollisionStayTime.Value; }
        set { _MaxCollisionStayTime.Value = value; }
    }
    /// <summary>
    /// Remaining slowdown time. While positive, CalcVelocity pins Acceleration to 0.1 and
    /// AdditionAccel to 0.
    /// </summary>
    FloatCrypto _RestCollisionStayTime = new FloatCrypto(0);
    public float RestCollisionStayTime
    {
        get { return _RestCollisionStayTime.Value; }
        set { _RestCollisionStayTime.Value = value; }
    }

    BoolCrypto _bJumping = new BoolCrypto(false);
    protected BoolCrypto _bInitiativeJumping = new BoolCrypto(false);
    /// <summary>
    /// float.MinValue means no turn window is open. It is set to the jump time by Jump and cleared
    /// after a turn is taken.
    /// </summary>
    protected float InitiativeJumpStartTime = float.MinValue;
    /// <summary>
    /// Prefer this setter over bJumping when the shadow must follow, since it also updates the
    /// shadow and requests pitch.
    /// </summary>
    public bool IsJumping
    {
        get { return bJumping; }
        set
        {
            bJumping = value;
            bNeedPitch = true;
            fakeShadow.IsJumping = bJumping;
        }
    }
    protected bool bJumping
    {
        get { return _bJumping.Value; }
        set { _bJumping.Value = value; }
    }
    protected bool bInitiativeJumping
    {
        get { return _bInitiativeJumping.Value; }
        set { _bInitiativeJumping.Value = value; }
    }

    /// <summary>
    /// Added to Velocity.y by Jump. PostMove also uses it to normalise the jump pitch.
    /// </summary>
    public float JumpSpeed;
    public float JumpCD;
    protected float AccelCoef = 1;
    public float JumpPitch = 0; // Jump时机身会产生的pitch，单位为度
    public float JumpTurnTime = 0.25f;  // 主动Jump时允许换道的时间窗长度，单位为秒
    private UnityEngine.Vector3 temp;
    /// <summary>
    /// Three floats each held in FloatCrypto. magnitude is the Euclidean length of the three.
    /// </summary>
    public class CryptVector
    {
        private FloatCrypto _x = new FloatCrypto(0f);
        private FloatCrypto _y = new FloatCrypto(0f);
        private FloatCrypto _z = new FloatCrypto(0f);
        public float x { get { return _x.Value; } set { _x.Value = value; } }
        public float y { get { return _y.Value; } set { _y.Value = value; } }
        public float z { get { return _z.Value; } set { _z.Value = value; } }
        public float magnitude { get { return UnityEngine.Mathf.Sqrt(_x.Value * _x.Value + _y.Value * _y.Value + _z.Value * _z.Value); } }
    }
    /// <summary>
    /// Per-axis lock flags are stored as 1 or 0 in a second CryptVector. Writing a locked axis is
    /// silently ignored and fires no change callback. Example: after LockZ(true), setting z = 5
    /// leaves z unchanged.
    /// </summary>
    public class VehicleVelocity
    {
        public delegate void OnSpeedChange(float _speed);
        public OnSpeedChange OnVelocityXChange;
        public OnSpeedChange OnVelocityYChange;
        public OnSpeedChange OnVelocityZChange;

        private CryptVector data = new CryptVector();
        private CryptVector dataLock = new CryptVector();

        public void LockX(bool _lock) { dataLock.x = _lock == true ? 1 : 0; }
        public bool IsXLock() { return dataLock.x == 0 ? false : true; }
        public void LockY(bool _lock) { dataLock.y = _lock == true ? 1 : 0; }
        public bool IsYLock() { return dataLock.y == 0 ? false : true; }
        public void LockZ(bool _lock) { dataLock.z = _lock == true ? 1 : 0; }
        public bool IsZLock() { return dataLock.z == 0 ? false : true; }

        /// <summary>
        /// Change callbacks fire only when the write is accepted, with the new value.
        /// </summary>
        public float x
        {
            get { return data.x; }
            set
            {
                if (!IsXLock())
                {
                    data.x = value;
                    if (OnVelocityXChange != null)
                    {
                        OnVelocityXChange(value);
                    }
                }
            }
        }

        public float y
        {
            get { return data.y; }
            set
            {
                if (!IsYLock())
                {
                    data.y = value;
                    if (OnVelocityYChange != null)
                    {
                        OnVelocityYChange(value);
                    }
                }
            }
        }

        public float z
        {
            get { return data.z; }
            set
            {
                if (!IsZLock())
                {
                    data.z = value;
                    if (OnVelocityZChange != null)
                    {
                        OnVelocityZChange(value);
                    }
                }
            }
        }

        public CryptVector Data { get { return data; } }

        public float magnitude { get { return data.magnitude; } }
    }
    /// <summary>
    /// Shared velocity used by every movement and collision method; x is sideways, y vertical and z
    /// forward.
    /// </summary>
    public VehicleVelocity Velocity = new VehicleVelocity();
    /// <summary>
    /// Copies the three axes into the reused temp field and returns it. Vector3 is a struct, so
    /// callers get their own copy.
    /// </summary>
    public UnityEngine.Vector3 GetVelocity() { temp.x = Velocity.x; temp.y = Velocity.y; temp.z = Velocity.z; return temp; }
    /// <summary>
    /// Goes through the per-axis locks, so locked axes keep their values. For NPCs, forward speed
    /// is raised to at least InitialSpeed: with InitialSpeed 8, a requested z of 3 becomes 8.
    /// </summary>
    public void SetVelocity(CryptVector v)
    {
        Velocity.x = v.x;
        Velocity.y = v.y;
        Velocity.z = v.z;
        if (IsNPC())
        {
            Velocity.z = UnityEngine.Mathf.Max(v.z, InitialSpeed);
        }
    }
    public void SetVelocity(UnityEngine.Vector3 v)
    {
        Velocity.x = v.x;
        Velocity.y = v.y;
        Velocity.z = v.z;
        if (IsNPC())
        {
            Velocity.z = UnityEngine.Mathf.Max(v.z, InitialSpeed);
        }
    }

    /// <summary>
    /// Counter rather than flag: collision counts as enabled while it is above 0. Every write also
    /// enables or disables all colliders through SetAllColliderEnableState.
    /// </summary>
    IntCrypto _mEnableCollision = new IntCrypto(1);
    protected int mEnableCollision
    {
        get
        {
            return _mEnableCollision.Value;
        }
        set
        {
            _mEnableCollision.Value = value;
            SetAllColliderEnableState(value > 0, true);
        }
    }

    BoolCrypto _mGhostMode = new BoolCrypto(false);
    protected bool mGhostMode
    {
        get { return _mGhostMode.Value; }
        set { _mGhostMode.Value = value; }
    }
    BoolCrypto _mBeAlive = new BoolCrypto(true);
    protected bool mBeAlive
    {
        get { return _mBeAlive.Value; }
        set { _mBeAlive.Value = value; }
    }
    /// <summary>
    /// Starts true. When false, HasGas can still be true through jumping or No2Mode, and Jump
    /// counts the jump as a no-oil jump.
    /// </summary>
    BoolCrypto _mGasStatus = new BoolCrypto(true);
    protected bool mGasStatus
    {
        get
        {
            return _mGasStatus.Value;
        }
        set
        {
            _mGasStatus.Value = value;
        }
    }
    BoolCrypto _mEnableJump = new BoolCrypto(true);
    protected bool mEnableJump
    {
        get
        {
            return _mEnableJump.Value;
        }
        set
        {
            _mEnableJump.Value = value;
        }
    }
    /// <summary>
    /// Cached on first use. Move calls SweepTestAll on it, so a rigidbody must be present.
    /// </summary>
    UnityEngine.Rigidbody _myRigidBody = null;
    protected UnityEngine.Rigidbody myRigidBody
    {
        get
        {
            if (_myRigidBody == null)
            {
                _myRigidBody = rigidbody;
            }
            return _myRigidBody;
        }
    }
    /// <summary>
    /// Cached in Awake. Update disables and re-enables it after a move when AccurateCollision is
    /// set.
    /// </summary>
    UnityEngine.Collider CachedCollider;

    public bool PrepareDestroied { get { return bPrepareDestroied || bNormalDestroied; } }

    #endregion
    #endregion

    #region (p) selfTransform

    protected UnityEngine.Transform _selfTransform = null;
    public UnityEngine.Transform selfTransform
    {
        get
        {
            if (_selfTransform == null)
            {
                _selfTransform = transform;
            }
            return _selfTransform;
        }
    }
    #endregion

    #region (p) meshObjTransform
    protected UnityEngine.Transform _meshObjTransform = null;
    /// <summary>
    /// The "Mesh" child carries the visual pitch/yaw/roll written by UpdateMeshRotation, separate
    /// from the root's motion.
    /// </summary>
    public UnityEngine.Transform meshObjTransform
    {
        get
        {
            if (_meshObjTransform == null)
            {
                _meshObjTransform = selfTransform.Find("Mesh");
            }
            return _meshObjTransform;
        }
    }
    #endregion

    #region (p) meshWithAnimTrans
    protected UnityEngine.Transform _meshWithAnimTrans = null;
    /// <summary>
    /// The "Mesh/MeshWithAnim" child holds the vehicle's Animation and is the parent of the jump
    /// effect instances.
    /// </summary>
    public UnityEngine.Transform meshWithAnimTrans
    {
        get
        {
            if (_meshWithAnimTrans == null)
            {
                _meshWithAnimTrans = selfTransform.Find("Mesh/MeshWithAnim");
            }
            return _meshWithAnimTrans;
        }
    }
    #endregion

    #region (p) MeshObject
    protected UnityEngine.GameObject _MeshObject;
    protected UnityEngine.GameObject MeshObject
    {
        get
        {
            if (_MeshObject == null)
            {
                _MeshObject = meshObjTransform.gameObject;
            }
            return _MeshObject;
        }
    }
    #endregion

    #region (p) MeshWithAnimObject
    protected UnityEngine.GameObject _MeshWithAnimObject;
    protected UnityEngine.GameObject MeshWithAnimObject
    {
        get
        {
            if (_MeshWithAnimObject == null)
            {
                _MeshWithAnimObject = meshWithAnimTrans.gameObject;
            }
            return _MeshWithAnimObject;
        }
    }
    #endregion

    #region (p) scoreMgr
    protected ssScoreMgr _scoreMgr = null;
    protected ssScoreMgr scoreMgr
    {
        get
        {
            if (_scoreMgr == null)
            {
                _scoreMgr = ssScoreMgr.Instance;
            }
            return _scoreMgr;
        }
    }
    #endregion

    #region (p) fakeShadow
    protected ssVehicleFakeShadow _fakeShadow = null;
    /// <summary>
    /// Component taken from the FakeShadow child. SetBestCheckLand and CheckLand move its ground,
    /// and IsJumping updates its jump flag.
    /// </summary>
    public ssVehicleFakeShadow fakeShadow
    {
        get
        {
            if (_fakeShadow == null)
            {
                _fakeShadow = FakeShadow.GetComponent<ssVehicleFakeShadow>();
            }
            return _fakeShadow;
        }
    }
    #endregion

    #region (p) FakeShadow
    protected UnityEngine.GameObject _FakeShadow;
    /// <summary>
    /// Found under "Mesh/FakeShadow" on first use and hidden by SetGhostState.
    /// </summary>
    protected UnityEngine.GameObject FakeShadow
    {
        get
        {
            if (_FakeShadow == null)
            {
                _FakeShadow = selfTransform.Find("Mesh/FakeShadow").gameObject;
            }
            return _FakeShadow;
        }
    }
    #endregion

    IntCrypto _vehileID = new IntCrypto(0);
    /// <summary>
    /// Stored as int and cast both ways, so values above int.MaxValue round-trip through negative
    /// ints unchanged.
    /// </summary>
    public uint VehicleID
    {
        get { return (uint)_vehileID.Value; }
        set { _vehileID.Value = (int)value; }
    }
    [UnityEngine.SerializeField]
    int editorVehicleID = 0;
    public int EditorVehicleID
    {
        get { return editorVehicleID; }
        set { editorVehicleID = value; }
    }
    #region (p) Player
    private ssPlayerVehicle _player;
    /// <summary>
    /// Re-fetches ssPlayerVehicle.Instance whenever the cached player is null or its GameObject is
    /// inactive, and refreshes _playerTrans at the same time.
    /// </summary>
    protected ssPlayerVehicle player
    {
        get
        {
            if (_player == null || !_player.CachedGameObject.active)
            {
                _player = ssPlayerVehicle.Instance;
                _playerTrans = _player.selfTransform;
            }
            return _player;
        }
    }
    #endregion

    #region (p) Player trans
    private UnityEngine.Transform _playerTrans;
    /// <summary>
    /// Falls back to the player property when unset, which also fills the cache.
    /// </summary>
    protected UnityEngine.Transform playerTrans
    {
        get
        {
            if (_playerTrans == null && player != null)
            {
                _playerTrans = player.selfTransform;
            }
            return _playerTrans;
        }
    }
    #endregion

    #region (p) HasCollision
    protected BoolCrypto mHasCollion = new BoolCrypto(false);
    /// <summary>
    /// Set by Update each frame: true after a counted collision, false after an unblocked move.
    /// </summary>
    public bool HasCollision
    {
        get { return mHasCollion.Value; }
        set { mHasCollion.Value = value; }
    }
    #endregion

    #region (p) HasComboPassCollision
    protected BoolCrypto mComboPassCollision = new BoolCrypto(false);
    public bool HasComboPassCollision
    {
        get { return mComboPassCollision.Value; }
        set { mComboPassCollision.Value = value; }
    }
    #endregion

    #region (p) HasComboChaCollision
    protected BoolCrypto mComboChaCollision = new BoolCrypto(false);
    public bool ComboChaCollision
    {
        get { return mComboChaCollision.Value; }
        set { mComboChaCollision.Value = value; }
    }
    #endregion
    #region (p) Race state
    // 其他(结束界面等)都设置为true，比赛中的npc设置为false
    protected bool mEnableInput = true;
    #endregion

    #region (p) EnableInput
    public bool EnableInput
    {
        get { return mEnableInput; }
        set { mEnableInput = value; }
    }
    #endregion

    #region (p) EnableJump
    public bool EnableJump
    {
        get { return mEnableJump; }
        set { mEnableJump = value; }
    }
    #endregion

    #region (p) mInNo2Mod
    /// <summary>
    /// Nesting counter: each No2Mode = true adds one and each false removes one, floored at 0.
    /// Example: true, true, false leaves the vehicle still in No2Mode. SuperNo2GameObj is shown
    /// while the count is above 0. ClearNo2Mode zeroes it outright.
    /// </summary>
    IntCrypto _mInNo2Mod = new IntCrypto(0);
    protected void ClearNo2Mode()
    {
        _mInNo2Mod.Value = 0;

        if (SuperNo2GameObj)
            SuperNo2GameObj.SetActiveRecursively(this._mInNo2Mod.Value > 0);
    }
    public bool No2Mode
    {
        get { return _mInNo2Mod.Value > 0; }
        set
        {
            if (value == true)
            {
                _mInNo2Mod.Value++;
                if (SuperNo2GameObj)
                    SuperNo2GameObj.SetActiveRecursively(this._mInNo2Mod.Value > 0);
            }
            else
            {
                _mInNo2Mod.Value--;
                if (_mInNo2Mod.Value < 0)
                {
                    _mInNo2Mod.Value = 0;
                }
                if (SuperNo2GameObj)
                    SuperNo2GameObj.SetActiveRecursively(this._mInNo2Mod.Value > 0);
            }
        }
    }
    #endregion

    #region (p) InCorner
    protected bool _InCorner = false;
    public bool InCorner
    {
        get { return _InCorner; }
    }
    #endregion

    #region (p) DriftBehavor
    protected int _DriftBehavor;
    public int DriftBehavor
    {
        get { return _DriftBehavor; }
    }
    #endregion

    #region (p) Drift state
    /// <summary>
    /// Both states are derived from ControlMode, so changing ControlMode is what enters drift or
    /// flight.
    /// </summary>
    public bool DriftStatus
    {
        get
        {
            return ControlMode == EPlayerVehicleControlMode.PVCM_Drift;
        }
    }

    public bool FlyStatus
    {
        get { return ControlMode == EPlayerVehicleControlMode.PVCM_FLY; }
    }
    #endregion

    #region (p) HasGas
    /// <summary>
    /// True with gas, while airborne faster than 3 forward, or in No2Mode. When false on the
    /// ground, CalcVelocity decays forward speed.
    /// </summary>
    public virtual bool HasGas
    {
        get
        {
            return mGasStatus || (bJumping && Velocity.z > 3) || No2Mode;
        }
    }
    #endregion

    #region (p) Channel
    public int Channel
    {
        get
        {
            return this.CurrentSubTrack;
        }
    }
    public int GetChannel()
    {
        return this.CurrentSubTrack;
    }
    #endregion

    #region (p) ClosestSubTrack
    /// <summary>
    /// Uses the fixed factor 5 rather than SubTrackWidth, and is not clamped. Mathf.RoundToInt
    /// sends .5 to the even integer: x = 7.4 gives 1, 7.6 gives 2, and 12.5 gives 2.
    /// </summary>
    public int ClosestSubTrack
    {
        get { return UnityEngine.Mathf.RoundToInt(Position.x / 5.0f); }
    }
    #endregion

    #region (p) GetClosestSubTrackPos
    /// <summary>
    /// Keeps y and z and moves x onto that lane's centre.
    /// </summary>
    public UnityEngine.Vector3 GetClosestSubTrackPos()
    {
        int _closestSubTrack = ClosestSubTrack;
        UnityEngine.Vector3 _pos = Position;
        _pos.x = _closestSubTrack * 5.0f;
        return _pos;
    }
    #endregion

    #region (p) Aniticollider
    /// <summary>
    /// Called by name through Invoke from ShowShieldNormal, so renaming it breaks the delayed hide.
    /// </summary>
    protected virtual void HideAntiCollider()
    {
        if (AntiCollider)
        {
            AntiCollider.SetActiveRecursively(false);
        }
    }

    // 防撞罩控制
    public virtual void ShowShieldNormal(bool active)
    {
        // Always shows the shield at zero local pose. When active is false, it plays the fly-off
        // clip and hides the shield after one second. CancelInvoke first drops any hide still
        // pending from an earlier call, so a shield just shown again is not hidden by it.
        if (AntiCollider)
        {
            UnityEngine.Animation anim = AntiCollider.GetComponent<UnityEngine.Animation>();
            AntiCollider.SetActiveRecursively(true);
            anim.Stop("Aniticollider_Fly");

            AntiCollider.transform.localPosition = ssUtil.ZeroVect;
            AntiCollider.transform.localEulerAngles = ssUtil.ZeroVect;

            CancelInvoke("HideAntiCollider");
            if (active == false)
            {
                anim.Play("Aniticollider_Fly");
                Invoke("HideAntiCollider", 1);
            }
        }
    }
    // 用于载具技能的防撞罩控制, 具体实现由子类来完成
    public virtual void ShowShieldVehicleSkill(bool active)
    {

    }

    #endregion

    #region (p) BeProtectedState
    BoolCrypto _beInProtectedState = new BoolCrypto(false);
    /// <summary>
    /// Part of CanDefendNegativeAttack; blocks vehicle collisions, and hitting a barrier while
    /// protected consumes the anti-collision buffer.
    /// </summary>
    public virtual bool BeProtectedState
    {
        get { return _beInProtectedState.Value; }
        set { _beInProtectedState.Value = value; }
    }
    #endregion

    #region (p) bHasShield
    IntCrypto mShieldCount = new IntCrypto(0);
    /// <summary>
    /// Counter behind a bool: true adds one shield, false removes one and the count is floored at 0
    /// afterwards. The vehicle is shielded while the count is above 0. Example: two grants and one
    /// removal leave it shielded.
    /// </summary>
    public bool bHasShield
    {
        set
        {
            if (value)
                mShieldCount.Value++;
            else
                mShieldCount.Value--;

            ssLogger.Log(name + ": mShieldCount = " + mShieldCount.Value);

            if (!value)
            {   // 尽量保持非负数
                if (mShieldCount.Value < 0)
                {
                    mShieldCount.Value = 0;
                }
            }
        }
        get { return mShieldCount.Value > 0; }
    }
    #endregion

    #region (p) EnableCollision
    /// <summary>
    /// Sets the counter to 0 regardless of how many enables were pending, which also turns all
    /// colliders off.
    /// </summary>
    public void ForceDisableCollision()
    {
        mEnableCollision = 0;
    }
    /// <summary>
    /// Each set adjusts the counter by one without a floor. Starting from 1, two false sets reach
    /// -1, and one true set then reaches 0, which still reads as disabled.
    /// </summary>
    public bool EnableCollision
    {
        get { return mEnableCollision > 0; }
        set
        {
            if (value)
            {
                mEnableCollision++;
            }
            else
            {
                mEnableCollision--;
            }
        }
    }
    #endregion

    #region (p) WeakStatus
    BoolCrypto _weakStatus = new BoolCrypto(false);
    public bool WeakStatus  // 乱窜中、无碰撞也视为weakStatus
    {
        get { return _weakStatus.Value; }
        set { _weakStatus.Value = value; }
    }
    #endregion

    #region (p) GhostMode
    public bool GhostMode
    {
        get { return mGhostMode; }
        set { mGhostMode = value; }
    }
    #endregion

    #region (p) Position
    /// <summary>
    /// Uses localPosition, so lane x, heights and DeadPlane checks are in the parent's space.
    /// </summary>
    public virtual UnityEngine.Vector3 Position
    {
        get { return selfTransform.localPosition; }
        set { selfTransform.localPosition = value; }
    }
    public UnityEngine.Vector3 GetPosition()
    {
        return Position;
    }
    #endregion

    #region IsNPC

    /// <summary>
    /// Default for the base class; subclasses override it. Collision, velocity floors and landing
    /// animations branch on it.
    /// </summary>
    public virtual bool IsNPC()
    {
        return true;
    }
    #endregion

    #region (p) Movement
    /// <summary>
    /// Last movement applied by an unblocked Move, passed to OnMove before the translate.
    /// </summary>
    protected UnityEngine.Vector3 mMovement = new UnityEngine.Vector3();
    public UnityEngine.Vector3 Movement { get { return mMovement; } }
    #endregion

    #region (p) DriftConfig
    public CornerCfg DriftConfig { get { return DriftCfg; } }
    #endregion

    #region Awake behavior

    // 设置缩放
    public void Scale(UnityEngine.Vector3 scale)
    {
        // Scales only the visual mesh; ScaleCha resizes the CutTester collider.
        meshObjTransform.localScale = scale;
    }

    // 是否设置ghost状态
    public void SetGhostState(bool bGhost)
    {
        // Also hides the fake shadow while ghosting and shows it again afterwards.
        this.mGhostMode = bGhost;

        if (FakeShadow != null)
        {
            FakeShadow.SetActiveRecursively(!bGhost);
        }
    }
    #endregion

    #region (p) AdditionAccel
    FloatCrypto mAdditionAccel = new FloatCrypto(0);
    public float AdditionAccel
    {
        get { return mAdditionAccel.Value; }
        set { mAdditionAccel.Value = value; }
    }
    #endregion

    #region (p) AdditionCameraDistance
    public bool AdditionCameraDistance
    {
        set { bNeedCameraAdditionDistance = value; }
        get { return bNeedCameraAdditionDistance; }
    }
    #endregion

    // 设置chacollider缩放
    public void ScaleCha(UnityEngine.Vector3 scale)
    {
        // Looks up the CutTester child on every call. It records the collider's current size as
        // OriginChaSize and then multiplies it per axis. Repeated calls compound: scaling a size
        // of 1 by 2 twice gives 4, with OriginChaSize ending at 2.
        CutTesterRB = selfTransform.Find("CutTester").gameObject.rigidbody;

        if (CutTesterRB != null)
        {
            UnityEngine.BoxCollider _colider = CutTesterRB.collider as UnityEngine.BoxCollider;
            UnityEngine.Vector3 size = _colider.size;
            OriginChaSize = size;

            size.x *= scale.x;
            size.y *= scale.y;
            size.z *= scale.z;
            _colider.size = size;
        }
    }

    /// <summary>
    /// Reports the scale of the CutTester box against OriginChaSize in thousandths: a size of 3
    /// against an original 2 gives 1500. The refs are left untouched when there is no CutTester
    /// rigidbody.
    /// </summary>
    protected void GetChaScale(ref ushort x, ref ushort y, ref ushort z)
    {
        if (CutTesterRB != null)
        {
            UnityEngine.BoxCollider _colider = CutTesterRB.collider as UnityEngine.BoxCollider;
            UnityEngine.Vector3 size = _colider.size;

            x = (ushort)(size.x / OriginChaSize.x * 1000);
            y = (ushort)(size.y / OriginChaSize.y * 1000);
            z = (ushort)(size.z / OriginChaSize.z * 1000);
        }
    }
    #region (p) VehicleSounds
    #region (p) Mute
    // 静音
    public bool Mute
    {
        // Applies only to audio sources already created; a source PlayVehicleSound creates later
        // starts unmuted.
        set
        {
            if (mVehicleSounds != null)
            {
                foreach (var sound in mVehicleSounds)
                {
                    if (sound != null)
                    {
                        sound.mute = value;
                    }
                }
            }
        }
    }
    #endregion 

    /// <summary>
    /// One source slot per VehicleSoundType, created on the first PlayVehicleSound and cleared by
    /// StopVehicleSound.
    /// </summary>
    protected UnityEngine.AudioSource[] mVehicleSounds;
    // 停止所有音效
    public void StopAllVehicleSounds()
    {
        if (mVehicleSounds != null)
        {
            foreach (var sound in mVehicleSounds)
            {
                if (sound != null)
                {
                    sound.Stop();
                }
            }
        }
    }

    // 音效类型分类
    protected List<UnityEngine.AudioClip>[] CarAudioEffects;
    // 音效类别对应的保存名字，随机取出来
    protected static List<UnityEngine.AudioClip> ExplosingSounds;
    protected static List<UnityEngine.AudioClip> PassingSounds;
    /// <summary>
    /// Returns null without playing when the type has no clips, or when its source is still playing
    /// and forceBreak is false, so a running sound is not restarted. The first play for a type
    /// creates and stores a source through ssAudioManager.PlaySfx; later plays reuse that source.
    /// The clip is chosen uniformly, since Random.Range with ints excludes the upper bound.
    /// </summary>
    public virtual UnityEngine.AudioSource PlayVehicleSound(VehicleSoundType type, bool loop = false, float volume = 1.0f, bool forceBreak = false)
    {
        if (CarAudioEffects != null && CarAudioEffects[(int)type] != null && CarAudioEffects[(int)type].Count > 0)
        {
            int clipNumbers = CarAudioEffects[(int)type].Count;

            if (mVehicleSounds == null)
            {
                mVehicleSounds = new UnityEngine.AudioSource[(int)VehicleSoundType.count];
            }
            if (mVehicleSounds[(int)type] == null)
            {
                UnityEngine.AudioSource sound = mVehicleSounds[(int)type] = ssAudioManager.PlaySfx(CarAudioEffects[(int)type][UnityEngine.Random.Range(0, clipNumbers)], loop, volume);
                return sound;
            }
            else if (forceBreak || !mVehicleSounds[(int)type].isPlaying)
            {
                ssAudioManager.Instance.PlayAudioClipWithSource(mVehicleSounds[(int)type], CarAudioEffects[(int)type][UnityEngine.Random.Range(0, clipNumbers)], loop, volume);
                return mVehicleSounds[(int)type];
            }
        }
        return null;
    }

    // 播放停止
    public void StopVehicleSound(VehicleSoundType type)
    {
        // Clearing the slot makes the next PlayVehicleSound for this type create a fresh source.
        if (this.mVehicleSounds != null && this.mVehicleSounds[(int)type] != null)
        {
            this.mVehicleSounds[(int)type].Stop();
            this.mVehicleSounds[(int)type] = null;
        }
    }

    protected void SetVehicleSoundPitch(VehicleSoundType type, float pitch)
    {
        // Does nothing for types that have no source yet.
        if (this.mVehicleSounds != null && this.mVehicleSounds[(int)type] != null)
        {
            this.mVehicleSounds[(int)type].pitch = pitch;
        }
    }
    #endregion
    #region Vehicle initialize work

    // 基础的车辆属性
    protected virtual void Init(SSRes.VehicleParam param, SSRes.VehicleParamDeathMode deathParam = null)
    {
        // The Gravity assignment writes the base value only, so an active delegate gravity still
        // wins. Name is decoded from the UTF-8 byte field, the acceleration curve comes from the
        // player profile, and any leftover collision slowdown is cleared.
        VehicleID = (uint)param.iVehicleID;
        InitialSpeed = param.fInitialSpeed;
        Damping = param.fDamping;
        Bounciness = param.fBounciness;
        Mass = param.fMass;
        ChangeSubTrackMaxSpeed = param.fChangeSubTrackMaxSpeed;
        ChangeSubTrackMinSpeed = param.fChangeSubTrackMinSpeed;
        JumpSpeed = param.fJumpSpeed;
        JumpCD = param.fJumpCD;
        Gravity = param.fGravity;
        Name = StringUtility.UTF8BytesToString(ref param.szName);

        ssPlayerProfile theProfile = ssPlayerProfile.Instance;
        AccelerationCurve = theProfile.GetAccelCurve(param.bAccelerationCurveID);
        RestCollisionStayTime = 0.0f;
    }
    protected virtual void Init(VehiclePhyParam param)
    {

    }
    protected virtual void OnDestroy()
    {

    }

    protected override void Awake()
    {

        // Adding MaxUpdateDivide before the second modulo keeps negative instance ids in range: -7
        // % 3 is -1, and (-1 + 3) % 3 is 2.
        updateSeq = (GetInstanceID() % MaxUpdateDivide + MaxUpdateDivide) % MaxUpdateDivide;
        // Installs the default ground check before anything can call CalcMoveDelta, which invokes
        // it unguarded.
        mDelegateCheckLand = new delegateCheckLand(this._checkLand);
        CachedCollider = collider;
        base.Awake();
    }

    protected virtual void InitSound()
    {
    }

    /// <summary>
    /// "None" is the base state; PlayAnimation gives it the weight left over from the named clip.
    /// </summary>
    protected virtual void InitAnimation(UnityEngine.Animation anim)
    {
        VehicleAnimation = anim;
        if (VehicleAnimation == null)
        {
            return;
        }
        VehicleAnimation["None"].enabled = true;
        VehicleAnimation["None"].weight = 1.0f;
    }
    protected override void Start()
    {
        InitSound();

        // Sets the starting forward speed; for NPCs SetVelocity would raise it to InitialSpeed
        // anyway.
        SetVelocity(new UnityEngine.Vector3(0, 0, InitialSpeed));
        if (meshWithAnimTrans != null)
        {
            // Combat state is reset only when the MeshWithAnim child exists.
            this.InitAnimation(meshWithAnimTrans.animation);

            ClearNo2Mode();
            BeProtectedState = false;
            mShieldCount.Value = 0;
            mEnableCollision = 1;
        }

        // Snaps lanes to the spawn x so a vehicle placed between lanes eases onto the nearest one.
        if (NeedReSetChannelInStart)
        {
            ResetSubTrack();
        }
        if (JumpHigh)
        {
            // Effect copies are parented to the animated mesh and kept inactive until OnLanded
            // shows one.
            jumpHighInst = UnityEngine.Object.Instantiate(JumpHigh) as UnityEngine.GameObject;
            jumpHighInst.transform.parent = meshWithAnimTrans;
            jumpHighInst.SetActiveRecursively(false);
        }
        if (JumpNormal)
        {
            jumpNormalInst = UnityEngine.Object.Instantiate(JumpNormal) as UnityEngine.GameObject;
            jumpNormalInst.transform.parent = meshWithAnimTrans;
            jumpNormalInst.SetActiveRecursively(false);
        }
        Init();
        base.Start();
    }
    /// <summary>
    /// Moves to the given transform when present. IsJumping is set so gravity acts until the next
    /// landing, and CheckLand = null restores the default ground. Both lanes are snapped to the
    /// nearest index in -2..2, so no lane change is left pending: x = 12 gives 2.4, and lane 2. The
    /// speed is then scaled to 60 percent.
    /// </summary>
    public virtual void Reset(UnityEngine.Transform resetTransform)
    {
        if (resetTransform != null)
        {
            selfTransform.position = resetTransform.position;
            selfTransform.eulerAngles = resetTransform.eulerAngles;
        }
        IsJumping = true;
        bNeedPitch = false;
        bWant2TurnLeft = false;
        bWant2TurnRight = false;
        CheckLand = null;
        float ClosestChannel = Position.x / 5.0f;
        CurrentSubTrack = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.RoundToInt(ClosestChannel), -2, 2);
        TargetSubTrack = CurrentSubTrack;

        SetVelocity(GetVelocity() * 0.6f);
    }
    #endregion

    #region (p) Update
    /// <summary>
    /// Order matters: intents become lane targets before velocity is computed, the move is swept
    /// before PostMove snaps the lane, and mesh rotation follows the final state. Move returns
    /// false when blocked, and only hits that ProcessCollision counts set the collision flags.
    /// </summary>
    protected override void Update()
    {
        ProcessControl();
        CalcVelocity();
        if (FlyStatus)
        {
            UnityEngine.Vector3 position = this.Position;
            // Eases height toward m_FlyDestHeight by 5 * deltaTime of the gap per frame.
            position.y = UnityEngine.Mathf.Lerp(position.y, this.m_FlyDestHeight, 5 * UnityEngine.Time.deltaTime);
            this.Position = position;

            if (bWant2TurnRight)
            {
                this.DestZaw = -FlyModeTurningAngleZ;
            }
            else if (bWant2TurnLeft)
            {
                this.DestZaw = FlyModeTurningAngleZ;
            }
            else
            {
                DestPitch = 0;
                DestYaw = 0;
                DestZaw = 0;
                this.Velocity.x = 0f;
            }
        }

        ssPlayerVehicle playerCache = this as ssPlayerVehicle;
        bool bConcentrateFireMode = playerCache != null && playerCache.InConcentrateFireMode;
        // In concentrate-fire mode, sideways drift is cancelled unless the vehicle is actively
        // steering.
        this.Velocity.x = bConcentrateFireMode && !bWant2TurnLeft && !bWant2TurnRight ? 0 : this.Velocity.x;

        bool bMoved = false;
        UnityEngine.Vector3 MoveDelta = CalcMoveDelta(ref bMoved);
        if (bMoved)
        {
            ProcessMove(MoveDelta);

            // The delta is computed in the root's local axes but Move sweeps and translates in
            // world space, so it is converted first.
            MoveDelta = this.selfTransform.root.TransformDirection(MoveDelta);
        }

        if (!Move(ref HitInfo, MoveDelta.normalized, MoveDelta.magnitude, !EnableCollision || mGhostMode))
        {
            if (ProcessCollision(HitInfo))
            {
                HasCollision = true;
                ComboChaCollision = true;
                HasComboPassCollision = true;
            }
        }
        else
        {
            NoCollisionProcess();
            HasCollision = false;
        }

        if (AccurateCollision && bMoved)
        {
            this.CachedCollider.enabled = false;
            this.CachedCollider.enabled = true;
        }

        // Flying and concentrate-fire skip PostMove, so there is no lane snapping or yaw from lane
        // changes in those modes.
        if (!FlyStatus && !bConcentrateFireMode)
        {
            PostMove();
        }
        UpdateMeshRotation();
        if (bMoved)
        {
            // Colliders are resynced only after a frame that actually produced movement.
            SyncAllColliders();
        }

        UpdateWeapon();

        base.Update();
    }
    /// <summary>
    /// Each angle eases toward its target and snaps once within 1.5 degrees. Roll eases at 10 *
    /// deltaTime, yaw and pitch at 20 * deltaTime. Example: yaw 0 toward 12 with deltaTime 0.02
    /// moves 40 percent of the gap, reaching 4.8.
    /// </summary>
    protected void UpdateMeshRotation()
    {
        Zaw = UnityEngine.Mathf.Lerp(Zaw, DestZaw, 10 * UnityEngine.Time.deltaTime);
        if (UnityEngine.Mathf.Abs(Zaw - DestZaw) < 1.5f)
        {
            Zaw = DestZaw;
        }
        Yaw = UnityEngine.Mathf.Lerp(Yaw, DestYaw, 20 * UnityEngine.Time.deltaTime);
        if (UnityEngine.Mathf.Abs(Yaw - DestYaw) < 1.5f)
        {
            Yaw = DestYaw;
        }
        Pitch = UnityEngine.Mathf.Lerp(Pitch, DestPitch, 20 * UnityEngine.Time.deltaTime);
        if (UnityEngine.Mathf.Abs(Pitch - DestPitch) < 1.5f)
        {
            Pitch = DestPitch;
        }
        this.meshObjTransform.localEulerAngles = new UnityEngine.Vector3(Pitch, Yaw, Zaw);
    }
    protected float Yaw, DestYaw;     // 转向
    protected float Pitch, DestPitch;  // 俯仰
    protected float Zaw, DestZaw;      // 翻滚
    #endregion

    #region (p) Move
    /// <summary>
    /// A true return makes Move ignore the hit without blocking: any object with an EnvCfg
    /// component, or one named AwardTrigger. The ref delta lets overrides shorten the move.
    /// </summary>
    protected virtual bool ProcessSpecialTrigger(UnityEngine.Transform Trigger, ref float MoveDelta)
    {
        if (Trigger.GetComponent<EnvCfg>())
        {
            return true;
        }
        if (Trigger.name == AwardTrigger)
        {
            return true;
        }
        return false;
    }
    protected const string AwardTrigger = "AwardTrigger";
    /// <summary>
    /// Returns true and translates the whole delta when nothing blocks. Otherwise it moves to the
    /// nearest blocking hit minus SkinWidth, then slides the rest along the hit surface. Each step
    /// is a nested call at Depth + 1, and a call at depth above 1 returns false without moving.
    /// Delta is capped at 100 per call.
    /// </summary>
    protected virtual bool Move(ref UnityEngine.RaycastHit OutHitInfo, UnityEngine.Vector3 Dir, float Delta, bool bGhost = false, int Depth = 0)
    {
        Delta = UnityEngine.Mathf.Min(100, Delta);
        bool bFinal = true;
        UnityEngine.RaycastHit[] AllHitInfo = this.myRigidBody.SweepTestAll(Dir, Delta);
        // Sentinel distance so the first blocking hit is always nearer than it.
        OutHitInfo.distance = 1e6f;
        UnityEngine.Collider Collider;
        bool bJustSkip = false;
        for (int i = 0, AllHitInfoLen = AllHitInfo.Length; i < AllHitInfoLen; i++)
        {
            UnityEngine.RaycastHit TempHitInfo = AllHitInfo[i];
            Collider = TempHitInfo.collider;
            // Inactive objects, Tester and PickupItem colliders are ignored unless they also carry
            // a vehicle tag.
            bJustSkip = (!Collider.gameObject.active ||
                Collider.CompareTag("Tester") ||
                Collider.CompareTag("PickupItem")) &&
                !Collider.CompareTag("NPCVehicle") && !Collider.CompareTag("PlayerVehicle");
            if (bJustSkip)
            {
                /* do nothing but continue */;
            }
            else if (ProcessSpecialTrigger(TempHitInfo.transform, ref Delta))
            {
                ;
            }
            else if (OutHitInfo.distance > TempHitInfo.distance)
            {
                if (!bGhost)
                {
                    // An NPC passes through the player while the player has collision disabled or
                    // is ghosting.
                    if (IsNPC() && Collider.CompareTag("PlayerVehicle") && (player.EnableCollision == false || player.GhostMode == true))
                    {
                        ;
                    }
                    else
                    {
                        bFinal = false;
                        OutHitInfo = TempHitInfo;
                    }
                }
                else
                {
                    // A ghosting vehicle is blocked only by objects that are not vehicles or
                    // breakable pickups. Passing through an NPC counts a ghost-pass gain and shows
                    // the pass reminder once, while neither reminder flag is set.
                    if (!Collider.CompareTag("NPCVehicle") && !Collider.CompareTag("PlayerVehicle") && !Collider.CompareTag("BarrablePickupItem"))
                    {
                        bFinal = false;
                        OutHitInfo = TempHitInfo;
                    }
                    else if (Collider.CompareTag("NPCVehicle"))
                    {
                        //计算ghistpassNPC
                        GameDataStaticMgr.AddGain(BufferGainType.BGT_GHOST_PASS, 1);
                        // Add ghost pass ui event.
                        if (!UIBufferAdded.GhRemindAct && !UIBufferAdded.BigBoostAct)
                        {
                            if (MenuComponent<MenuInGame>.HasInstance)
                            {
                                MenuComponent<MenuInGame>.Instance.RemindPassInOut(false);
                            }
                            UIBufferAdded.GhRemindAct = true;
                        }
                    }
                }
            }
        }
        if (!bFinal)
        {
            if (Depth > 1)
            {
                return bFinal;
            }
            // Stops short of the surface by SkinWidth. Example: hit at 2.0 with skin 0.05 moves
            // 1.95, leaving 1.05 of a 3.0 delta to slide.
            float Dist = OutHitInfo.distance - SkinWidth;
            bool Ret = this.Move(ref OutHitInfo, Dir, Dist, bGhost, Depth + 1);
            if (!Ret)
            {
                ProcessCollision(this.HitInfo);
            }
            float RemainDelta = Delta - Dist;
            if (RemainDelta > 0)
            {
                UnityEngine.Vector3 RemainDir = Dir * RemainDelta;
                // Removes the component along the hit normal, so the remainder slides along the
                // surface; a head-on hit with normal straight back leaves nothing to slide.
                RemainDir -= UnityEngine.Vector3.Dot(RemainDir, -OutHitInfo.normal) * -OutHitInfo.normal;
                Ret = this.Move(ref OutHitInfo, RemainDir.normalized, RemainDir.magnitude, bGhost, Depth + 1);
                if (!Ret)
                {
                    ProcessCollision(this.HitInfo);
                }
            }
        }
        else
        {
            this.mMovement = Delta * Dir;
            // A NaN movement is dropped rather than applied to the transform.
            if (!ssUtil.Vec3IsNaN(ref mMovement))
            {
                OnMove(this.mMovement);
                this.selfTransform.Translate(this.mMovement, UnityEngine.Space.World);
            }
        }
        return bFinal;
    }
    #endregion
    // 英雄碰撞之前的上限速度
    #region (public) getMaxSpeed
    //no2状态下设置的最大速度：非no2状态下的速度会小于普通最大速度的原因是，加速到一定值并保持一段时间后
    //减速会太慢，这时候正常最大速度比no2速度大，撞击后不会先处理最大速度问题，导致速度还是会保持原先非no2状态的速度，
    //所以统一将no2加速，非no2不加速
    public float GetNo2MaxSpeed()
    {
        // Adds 5 percent in No2Mode: MaxSpeed 20 gives 21. GetAdditionAccelMaxSpeed adds a further
        // 5 percent, giving 22.05.
        float _nSpped = MaxSpeed;

        if (No2Mode == true)
        {
            _nSpped *= 1.05f;
        }
        return _nSpped;
    }
    public float GetAdditionAccelMaxSpeed()
    {
        return GetNo2MaxSpeed() * 1.05f;
    }
    // 自定义速度系数
    FloatCrypto _customSpeedCoef = new FloatCrypto(1.0f);
    /// <summary>
    /// Multiplies the forward speed cap only inside CalcVelocity; MaxSpeed itself is unaffected.
    /// </summary>
    public float CustomSpeedCoef
    {
        get { return _customSpeedCoef.Value; }
        set { _customSpeedCoef.Value = value; }
    }
    #endregion

    #region (p) Velocity

    // 速度计算
    protected virtual void CalcVelocity()
    {

        // Updates Velocity.z and Velocity.y from acceleration, damping, gas and gravity, then sets
        // Velocity.x from the direction of the pending lane change. Paused vehicles take a short
        // path with no forward speed.
        int CurTrack = this.CurrentSubTrack;
        int TargetTrack = this.TargetSubTrack;

        // While paused, forward speed is held at 0 but gravity and lane changes still apply. The
        // lateral speed is 90 percent of the way from min to max, 16.7 with 5 and 18, unless
        // mCrazyCrossSpeed overrides it.
        if (mPauseVehicle)
        {
            this.Velocity.z = 0;
            if (bJumping)
            {
                this.Velocity.y -= Gravity * UnityEngine.Time.deltaTime;
            }

            float _fNo2Speed = 0f;
            if (this.mCrazyCrossSpeed > 0)
            {
                _fNo2Speed = this.mCrazyCrossSpeed;
            }
            else
            {
                _fNo2Speed = UnityEngine.Mathf.Lerp(ChangeSubTrackMinSpeed, ChangeSubTrackMaxSpeed, 0.9f);
            }
            if (TargetTrack < CurTrack)
            {
                this.Velocity.x = -_fNo2Speed;
            }
            else if (TargetTrack > CurTrack)
            {
                this.Velocity.x = _fNo2Speed;
            }
            else
            {
                this.Velocity.x = 0f;
            }
            return;
        }
        // Example cap: MaxSpeed 20 with coefficient 1.2 gives 24, and 25.2 in No2Mode.
        float _vehicelMaxSpeed = this.MaxSpeed * this.CustomSpeedCoef;
        if (No2Mode == true)
        {
            _vehicelMaxSpeed *= 1.05f;
        }
        // During collision stay, acceleration is pinned low and the timer counts down to exactly
        // 0.
        if (RestCollisionStayTime > 0)
        {
            this.Acceleration = 0.1f;
            this.AdditionAccel = 0;
            RestCollisionStayTime -= UnityEngine.Time.deltaTime;
            if (RestCollisionStayTime < 0)
            {
                RestCollisionStayTime = 0;
            }
        }
        if (bJumping)
        {
            // Airborne: gravity always applies. Extra acceleration can raise speed up to 5 percent
            // over the cap, and a backward-moving vehicle with gas regains 5 per second.
            this.Velocity.y -= Gravity * UnityEngine.Time.deltaTime;

            if (this.AdditionAccel > 0)
            {
                // Acceleration keeps growing by AdditionAccel on every frame where AdditionAccel
                // is positive.
                this.Acceleration += this.AdditionAccel;
                this.Velocity.z += this.AdditionAccel * UnityEngine.Time.deltaTime;
                this.Velocity.z = UnityEngine.Mathf.Min(Velocity.z, _vehicelMaxSpeed * 1.05f);
            }

            if (this.Velocity.z < 0 && HasGas)
            {
                this.Velocity.z += 5 * UnityEngine.Time.deltaTime;
            }
            if (this.Velocity.z > _vehicelMaxSpeed)
            {
                //这里当no2状态结束后，速度是需要下降的，要求加速度都是下降状态的，这里合理
                //但是上面那个polic 加速度也采用的是resetdamping的方式减速，这里resetdamping会导致最大速度失效了
                //除非添加一个最大速度和内部使用的那个速度区分的remainspeed变量，这里增加速度和上面policecar一样的方式处理
                float dampSpeed = UnityEngine.Mathf.Clamp(Velocity.z / MaxSpeed, 1.0f, 1000f);
                this.Velocity.z -= this.Damping * dampSpeed * dampSpeed * UnityEngine.Time.deltaTime;
            }
        }

        if (!bJumping)
        {
            // Grounded: acceleration is applied below the cap, or whenever it is negative so
            // braking still works above the cap.
            if (this.Velocity.z < _vehicelMaxSpeed || Acceleration < 0)
            {
                this.Velocity.z += this.Acceleration * UnityEngine.Time.deltaTime;
                if (this.Velocity.z < _vehicelMaxSpeed && Acceleration > 0)
                {
                    this.Velocity.z = (float)UnityEngine.Mathf.Min(this.Velocity.z, _vehicelMaxSpeed);
                }
            }

            if (this.AdditionAccel > 0)
            {
                this.Acceleration += this.AdditionAccel;
                this.Velocity.z += this.AdditionAccel * UnityEngine.Time.deltaTime;
                this.Velocity.z = UnityEngine.Mathf.Min(Velocity.z, _vehicelMaxSpeed * 1.05f);
            }
            // no2进入到正常的最大速度之后的冲量
            // 辅助正常最大速度是手动调出来的，随着车子速度上升自然上升就可以了
            if (this.Velocity.z > _vehicelMaxSpeed * 1.05f)
            {
                this.Velocity.z *= 0.98f;
            }

            if (!HasGas)
            {
                // Without gas, speed decays in proportion to itself: 20 forward with deltaTime
                // 0.02 loses 1.2.
                this.Velocity.z -= 3.0f * this.Velocity.z * UnityEngine.Time.deltaTime;
            }
            else if ((mBeStartSideCollisionEffect == false) ||
                (mBeStartSideCollisionEffect == true && Velocity.z > MaxSpeed))
            {
                // Linear drag, with the ratio clamped to at least 1, so even below MaxSpeed it
                // removes Damping per second. During a side-collision effect it applies only above
                // MaxSpeed.
                float dampSpeed = UnityEngine.Mathf.Clamp(Velocity.z / MaxSpeed, 1.0f, 1000f);
                this.Velocity.z -= this.Damping * dampSpeed * UnityEngine.Time.deltaTime;
            }
        }

        // The sign comes only from which side the target lane is on; arrival and stopping are
        // handled in PostMove.
        float changeSubTrackSpeed = 0;
        if (this.mCrazyCrossSpeed > 0)
        {
            changeSubTrackSpeed = this.mCrazyCrossSpeed;
        }
        else
        {
            changeSubTrackSpeed = UnityEngine.Mathf.Lerp(ChangeSubTrackMinSpeed, ChangeSubTrackMaxSpeed, GetChangeSubTrackSpeedRatio());
        }
        if (TargetTrack < CurTrack)
        {
            this.Velocity.x = -changeSubTrackSpeed;
        }
        else if (TargetTrack > CurTrack)
        {
            this.Velocity.x = changeSubTrackSpeed;
        }
        else
        {
            this.Velocity.x = 0f;
        }
    }
    protected virtual float GetChangeSubTrackSpeedRatio()
    {
        // Forward speed as a fraction of MaxSpeed, clamped to 0..1 for the lateral-speed lerp.
        return UnityEngine.Mathf.Clamp01(UnityEngine.Mathf.Abs(Velocity.z) / MaxSpeed);
    }
    #endregion

    #region (p) OnLanded
    /// <summary>
    /// Plays the landing clip for hard landings (vertical speed below -2) and always for non-NPC
    /// vehicles. It forces the landing sound and resets delegate gravity. The high-jump effect
    /// shows when the jump cooldown ran out before landing, otherwise the normal one, and both are
    /// hidden one second later.
    /// </summary>
    public virtual void OnLanded()
    {
        IsJumping = false;
        bInitiativeJumping = false;
        if (Velocity.y < -2f || !IsNPC())
        {
            PlayAnimation("PlayerCar_Landing");
        }
        this.Velocity.y = 0;
        PlayVehicleSound(VehicleSoundType.landingSound, false, 1, true);
        this._delegateGravity.Value = -1;
        if (JumpCDTimer < 0.0f)
        {
            if (jumpHighInst)
                jumpHighInst.SetActiveRecursively(true);
        }
        else
        {
            if (JumpNormal)
                jumpNormalInst.SetActiveRecursively(true);
        }
        // Invoked by name, so StopJumpEffect must keep its name.
        Invoke("StopJumpEffect", 1.0f);
    }
    void StopJumpEffect()
    {
        if (jumpHighInst)
            jumpHighInst.SetActiveRecursively(false);
        if (JumpNormal)
            jumpNormalInst.SetActiveRecursively(false);
    }
    #endregion

    #region (p) _checkLand
    /// <summary>
    /// Default ground check, active only while jumping. When the predicted height falls below
    /// TrackHeight while falling, moveY is trimmed to land exactly on it and OnLanded runs. Falling
    /// more than |DeadPlane| below first resets the vehicle. Example: y 0.5, moveY -0.8, track 0
    /// gives moveY -0.5.
    /// </summary>
    void _checkLand(ssVehicle vehicle, ref float moveY)
    {
        if (bJumping)
        {
            UnityEngine.Vector3 _position = Position;
            float ty = _position.y + moveY;
            float realGroundHeight = this.gameWorld.TrackHeight;
            float _relativeHeight = ty - realGroundHeight;
            if (_relativeHeight < 0 && Velocity.y <= 0)
            {
                if (_relativeHeight < DeadPlane)
                {
                    Reset(null);
                }
                moveY = realGroundHeight - _position.y;
                OnLanded();
            }
        }
    }
    #endregion

    #region (p) CalcMoveDelta  ---在计算方向
    public float sqrVisibleDistance = 10000 * 4;
    public float sqrJitterSmoothRange = 900;
    /// <summary>
    /// Turns the current velocity into this frame's move for the control mode and reports through
    /// bMoved whether a move was produced; any unlisted mode yields zero and no move.
    /// </summary>
    virtual protected UnityEngine.Vector3 CalcMoveDelta(ref bool bMoved)
    {
        switch (ControlMode)
        {
            case EPlayerVehicleControlMode.PVCM_Normal:
                {
                    UnityEngine.Vector3 MoveDelta = GetVelocity() * UnityEngine.Time.deltaTime;
                    UnityEngine.Vector3 TVPosition = Position;

                    int _desTrackIndex = this.TargetSubTrack;
                    int _curTrackIndex = CurrentSubTrack;

                    // Clamps the destination to the track boundaries, flagging which side was hit,
                    // and trims the move so it never overshoots the lane centre. Example: lane 0
                    // to 1 with width 5, x 4.8 and delta 0.4 would reach 5.2, so the delta becomes
                    // 0.2.
                    if (_desTrackIndex != _curTrackIndex)
                    {
                        float _desPosX = _desTrackIndex * SubTrackWidth;
                        float pos = TVPosition.x + MoveDelta.x;
                        if (_desPosX > TrackRight)
                        {
                            bCollidingRightSide = true;
                            _desPosX = TrackRight;
                        }
                        else if (_desPosX < TrackLeft)
                        {
                            bCollidingLeftSide = true;
                            _desPosX = TrackLeft;
                        }
                        bool atLeft = _desTrackIndex < _curTrackIndex && pos < _desPosX;
                        bool atRight = _desTrackIndex > _curTrackIndex && pos > _desPosX;
                        if (atLeft || atRight)
                        {
                            MoveDelta.x += _desPosX - pos;
                        }
                    }

                    // The ground delegate may shorten the vertical move to land; it is invoked
                    // every normal frame.
                    this.mDelegateCheckLand(this, ref MoveDelta.y);
                    float relativeHeight = TVPosition.y - Ground;
                    // A grounded vehicle that sank below Ground is lifted back onto it at once,
                    // unless it is being destroyed or is in the incline state.
                    if (!bPrepareDestroied && !bJumping && !_InInclineState && relativeHeight < 0)
                    {   // Crossing the board
                        this.selfTransform.Translate(new UnityEngine.Vector3(0, -relativeHeight, 0));
                    }
                    bMoved = true;
                    return MoveDelta;
                }
            case EPlayerVehicleControlMode.PVCM_Drift:
                // In drift, root motion drives rotation and forward speed. Its position delta
                // replaces x and z, and y still comes from velocity so gravity and landing work.
                this.selfTransform.localEulerAngles += rootMotion.DeltaEuler;
                this.Velocity.z = rootMotion.Speed;

                UnityEngine.Vector3 MoveDelta_Drift = GetVelocity() * UnityEngine.Time.deltaTime;
                {
                    // rootMotion.DeltaPosition 根据Curve曲线等信息计算出来的新位置，而Velocity.z以车定义的设计为参考
                    // 这里用rootMotion对Velocity.z只参考其 xz轴上的速度，
                    UnityEngine.Vector3 DMPosition = rootMotion.DeltaPosition;
                    MoveDelta_Drift.x = DMPosition.x;
                    MoveDelta_Drift.z = DMPosition.z;
                }
                this.mDelegateCheckLand(this, ref MoveDelta_Drift.y);
                bMoved = true;
                return MoveDelta_Drift;

            case EPlayerVehicleControlMode.PVCM_FLY:
            case EPlayerVehicleControlMode.PVCM_ConcentrateFire:
                {
                    // Flying and concentrate-fire keep x within -10..10: at x 9.5 a delta of 1 is
                    // cut to 0.5.
                    UnityEngine.Vector3 MoveFlyDelta = GetVelocity() * UnityEngine.Time.deltaTime;
                    float curXPos = Position.x;
                    float fPosX = MoveFlyDelta.x + curXPos;
                    if (fPosX > 10f)
                    {
                        MoveFlyDelta.x = 10f - curXPos;
                    }
                    else if (fPosX < -10f)
                    {
                        MoveFlyDelta.x = -10f - curXPos;
                    }

                    bMoved = true;
                    return MoveFlyDelta;
                }
        }
        bMoved = false;
        return ssUtil.ZeroVect;
    }
    #endregion

    #region (p) OnMove
    protected virtual void OnMove(UnityEngine.Vector3 MoveDelta)
    {

    }
    #endregion

    #region (p) PostMove

    // 移动之后的调整
    protected virtual void PostMove()
    {
        // After the move, either finishes, cancels or steers the pending lane change, or centres
        // the vehicle when none is pending, then sets the jump pitch target.
        ResetZawNotInFlyStatus();

        int _destTrack = TargetSubTrack;
        int _curTrack = CurrentSubTrack;
        UnityEngine.Vector3 _position = Position;
        if (_destTrack != _curTrack)
        {
            // Targets whose index exceeds ssTrackManager.TrackWidth in magnitude keep turning only
            // while the player still steers that way; otherwise the change is dropped and x snaps
            // back to the current lane.
            if (UnityEngine.Mathf.Abs(_destTrack) > ssTrackManager.TrackWidth)
            {
                if (_destTrack > TrackRight / 5 && bWant2TurnRight)
                {
                    // 先超再回
                    SetLaneChangeRotation(GetLaneChangeTurningAngle());
                }
                else if (_destTrack < -TrackLeft / 5 && bWant2TurnLeft)
                {
                    // 先超再回
                    SetLaneChangeRotation(-GetLaneChangeTurningAngle());
                }
                else
                {
                    // 多于3最后确定为超到尽头强制停止转向
                    TargetSubTrack = _curTrack;
                    Velocity.x = 0;
                    _position.x = _curTrack * SubTrackWidth;
                    Position = _position;
                }
            }
            else
            {
                float _curPosX = _curTrack * SubTrackWidth;
                float _targetPosX = _destTrack * SubTrackWidth;
                // Arrival counts within 0.01 of the target centre. The lane then becomes current
                // and sideways motion stops.
                bool atRight = _destTrack > _curTrack && _position.x > _targetPosX - 0.01f;
                bool atLeft = _destTrack < _curTrack && _position.x < _targetPosX + 0.01f;
                // A target beyond the narrowed boundary is abandoned and the vehicle is put one
                // lane width back from it.
                bool outRight = _destTrack > _curTrack && _targetPosX > TrackRight;
                bool outLeft = _destTrack < _curTrack && _targetPosX < TrackLeft;
                if (atRight || atLeft)
                {
                    _position.x = _targetPosX;
                    Position = _position;
                    CurrentSubTrack = _destTrack;
                    Velocity.x = 0;
                    TurnStatus = 0;
                }
                else if (outRight || outLeft)
                {
                    if (outRight)
                    {
                        _position.x = _targetPosX - SubTrackWidth;
                    }
                    else
                    {
                        _position.x = _targetPosX + SubTrackWidth;
                    }
                    Position = _position;
                    TargetSubTrack = _curTrack;
                    Velocity.x = 0;
                    TurnStatus = 0;
                }
                else
                {

                    // Yaw grows with distance from the start lane and shrinks near the target,
                    // reaching full angle after a fifth of a lane. With width 5, angle 12, lane 0
                    // to 1: at x 0.5 the ratio is 0.5, giving 6 degrees; at x 4.8 the target side
                    // gives 0.2, so 2.4 degrees.
                    float sign = _destTrack > _curTrack ? GetLaneChangeTurningAngle() : -GetLaneChangeTurningAngle();
                    float targetRatio = UnityEngine.Mathf.Min(1, UnityEngine.Mathf.Abs(_curPosX - _position.x) / SubTrackWidth * 5f);
                    float curRatio = UnityEngine.Mathf.Min(1, UnityEngine.Mathf.Abs(_targetPosX - _position.x) / SubTrackWidth * 5f);
                    // Keeps the start-side ratio from falling, so the yaw does not flatten
                    // mid-change.
                    MaxTurningAngle = UnityEngine.Mathf.Max(MaxTurningAngle, targetRatio);
                    targetRatio = MaxTurningAngle;
                    bool isOrientationChanged = _destTrack > _curTrack && bWant2TurnRight;
                    isOrientationChanged = isOrientationChanged || (_destTrack < _curTrack && bWant2TurnLeft);
                    // While the player still steers toward the target on the ground, full yaw
                    // holds until arrival.
                    if (isOrientationChanged)
                    {
                        if (!bJumping)
                        {
                            curRatio = targetRatio;
                        }
                    }
                    float ratio = UnityEngine.Mathf.Min(targetRatio, curRatio);
                    SetLaneChangeRotation(sign * ratio);
                }
            }
        }
        else
        {
            // No pending change: yaw returns to 0 and, in normal mode, x is pinned to the lane
            // centre.
            SetLaneChangeRotation(0);
            if (ControlMode == EPlayerVehicleControlMode.PVCM_Normal)
            {
                _position.x = _curTrack * SubTrackWidth;
                Position = _position;
            }
        }
        if (bJumping && bNeedPitch)
        {
            // Pitch scales with vertical speed relative to JumpSpeed, capped at JumpPitch.
            // Example: JumpPitch 10, JumpSpeed 8: rising at 4 gives -5, falling at 8 gives 10.
            DestPitch = -UnityEngine.Mathf.Sign(Velocity.y) * JumpPitch * UnityEngine.Mathf.Min(UnityEngine.Mathf.Abs(Velocity.y) / JumpSpeed, 1);
        }
        else
        {
            DestPitch = 0;
        }
    }
    protected virtual void ResetZawNotInFlyStatus()
    {
        DestZaw = 0;
    }
    protected virtual float GetLaneChangeTurningAngle()
    {
        return LaneChangeTurningAngle;
    }
    protected virtual void SetLaneChangeRotation(float _angle)
    {
        DestYaw = _angle;
    }
    protected virtual void NoCollisionProcess()
    {

    }
    #endregion

    #region Collision

    /// <summary>
    /// Final speed of body 0 in a one-dimensional elastic collision. Equal masses swap speeds: 20
    /// into 10 with mass 1 each gives 10.
    /// </summary>
    protected float CaculateVelocity(float V0, float Mass0, float V1, float Mass1)
    {
        return ((Mass0 - Mass1) * V0 + 2 * Mass1 * V1) / (Mass0 + Mass1);
    }

    /// <summary>
    /// Handles a head-on hit in three cases: between two NPCs, an NPC striking the player, and the
    /// player striking a non-drifting NPC. Returns true only in the last case when the NPC is not a
    /// PresentNPC.
    /// </summary>
    protected virtual bool ProcessFrontCollision(ssVehicle OtherVehicle, UnityEngine.Vector3 hitNormal,
        bool bothNPC, ref bool bDestroyNPCVehicle, ref bool canBreakCombo)
    {
        bool lifeOut = false;
        if (bothNPC)
        {
            // Bounce vector is the hit normal times own speed times Bounciness. Forward speed
            // comes from the elastic formula with the other mass scaled by Bounciness, clamped to
            // CollisionSpeed..1.1 * MaxSpeed, and the other vehicle loses the bounce vector.
            UnityEngine.Vector3 Velocity = hitNormal * this.Velocity.magnitude * Bounciness;
            float mass = OtherVehicle.Mass * Bounciness;
            float fVelocity = CaculateVelocity(this.Velocity.z, Mass, OtherVehicle.Velocity.z, mass);
            this.Velocity.z = UnityEngine.Mathf.Clamp(fVelocity, CollisionSpeed, MaxSpeed * 1.1f);
            this.Velocity.x += Velocity.x;
            OtherVehicle.SetVelocity(OtherVehicle.GetVelocity() - Velocity);
        }
        else if (IsNPC())
        {
            // An NPC striking the player simply rebounds along the hit normal.
            SetVelocity(hitNormal * this.Velocity.magnitude * Bounciness);
            if (OtherVehicle.IsNPC())
            {
                OtherVehicle.SetVelocity(GetVelocity() * (1 - Mass / OtherVehicle.Mass));
            }
        }
        else if (!OtherVehicle.DriftStatus)
        {
            PresentNPC PreNPC = OtherVehicle as PresentNPC;
            if (PreNPC != null)
            {
                // Hitting a PresentNPC destroys it in ProcessCollision without breaking the combo.
                bDestroyNPCVehicle = true;
                canBreakCombo = false;
            }
            else
            {
                lifeOut = true;
                UnityEngine.Vector3 Velocity = hitNormal * this.Velocity.magnitude * Bounciness;
                float mass = OtherVehicle.Mass * Bounciness;
                float oriZ = this.Velocity.z;
                float fVelocity = CaculateVelocity(this.Velocity.z, Mass * 1f, OtherVehicle.Velocity.z, mass);
                this.Velocity.z = UnityEngine.Mathf.Clamp(fVelocity, CollisionSpeed, MaxSpeed * 1.1f);
                this.Velocity.x += Velocity.x;

                // Ratio of old to new forward speed in thousandths; 30 falling to 20 records 1500
                // in the debuff min/max.
                int diviVal = (int)((oriZ / this.Velocity.z) * 1000f);
                if (GameDataStaticMgr.iSpeedDebuffMax < diviVal)
                {
                    GameDataStaticMgr.iSpeedDebuffMax = diviVal;
                }

                if (GameDataStaticMgr.iSpeedDebuffMin > diviVal)
                {
                    GameDataStaticMgr.iSpeedDebuffMin = diviVal;
                }

                if (!_InInclineState) this.Velocity.y += Velocity.y;
                // Slowdown time scales with the mass ratio and Bounciness: MaxCollisionStayTime 1,
                // other mass 2, own 4, Bounciness 0.5 gives 0.25 seconds.
                this.RestCollisionStayTime = this.MaxCollisionStayTime * UnityEngine.Mathf.Clamp01(OtherVehicle.Mass / (Mass * 1f) * Bounciness);
                this.CollisionStayStartTime = UnityEngine.Time.time;
                OtherVehicle.SetVelocity(OtherVehicle.GetVelocity() - Velocity);

                //冲击到了主角，取消windbuff
                ssBufferMgr.Instance.DeActiveBuffer(EBufferType.EBT_WINDACCEL);
            }
        }
        if (canBreakCombo)
        {
            if (UnityEngine.Mathf.Abs(this.meshWithAnimTrans.eulerAngles.x) < 0.001f)
            {
                // Shake weight grows with forward speed up to 350 and is eased by the power 0.3:
                // speed 35 gives about 0.5. It is skipped while the animated mesh is pitched.
                float t = UnityEngine.Mathf.Min(1.0f, UnityEngine.Mathf.Abs(Velocity.z / 350f));
                t = UnityEngine.Mathf.Pow(t, 0.3f);
                PlayAnimation("PlayerCar_CollsionShake", t, 1);
                OtherVehicle.PlayAnimation("PlayerCar_CollsionShake", t, 1);
            }
        }

        return lifeOut;
    }

    protected virtual bool ProcessCollision(UnityEngine.RaycastHit HitInfo)
    {
        // The normal is moved into the Compass's local space so GetCollisionDir can compare it
        // with the fixed axes.
        HitInfo.normal = gameWorld.Compass.InverseTransformDirection(HitInfo.normal);
        UnityEngine.Transform OtherTransform = HitInfo.transform;
        bool bFrontValid = false;
        bool npcDestroy = false;
        bool canBreakCombo = true;
        if (OtherTransform.CompareTag("NPCVehicle") || OtherTransform.CompareTag("PlayerVehicle"))
        {
            ssVehicle OtherVehicle = OtherTransform.GetComponent<ssVehicle>();
            if (!OtherVehicle)
            {
                return false;
            }
            // Ignored when either side has collision disabled or both are ghosting.
            if (!EnableCollision || !OtherVehicle.EnableCollision || (mGhostMode == true && OtherVehicle.GhostMode == true))
            {
                return false;
            }
            // Shields only matter on this side, but protection on either side blocks the exchange.
            bool bothValid = !bHasShield && !BeProtectedState && !OtherVehicle.BeProtectedState;
            bool bothNPC = IsNPC() && OtherVehicle.IsNPC();
            if (bothValid)
            {
                ssVehicle.Direction Dir = GetCollisionDir(HitInfo);
                switch (Dir)
                {
                    case ssVehicle.Direction.Front:
                        bFrontValid = ProcessFrontCollision(OtherVehicle, HitInfo.normal, bothNPC, ref npcDestroy, ref canBreakCombo);
                        break;
                    case ssVehicle.Direction.Left:
                    case ssVehicle.Direction.Right:
                        // Between two non-drifting NPCs, a hit on one side pushes this NPC one
                        // lane the other way.
                        if (bothNPC && !DriftStatus)
                        {
                            if (Dir == ssVehicle.Direction.Left)
                            {
                                TurnRight();
                            }
                            else
                            {
                                TurnLeft();
                            }
                            bFrontValid = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            // A PresentNPC hit is destroyed here. Otherwise the other vehicle's CollidedBy may
            // also count the collision.
            if (npcDestroy)
            {
                if (canBreakCombo)
                {
                    bFrontValid = true;
                }
                (OtherVehicle as ssNPCVehicle).DestroyNPCCar(2f, true, true, DestroyType.EDT_NORMAL, false);
            }
            else
            {
                bFrontValid |= OtherVehicle.CollidedBy(this, HitInfo);
            }
        }
        else if (OtherTransform.CompareTag("Rock"))
        {
            // NPCs split a falling rock once; the rock's BCrashed flag stops a repeat.
            RockFallingEffect Rock = OtherTransform.parent.GetComponent<RockFallingEffect>();
            if (Rock != null && IsNPC())
            {
                if (!Rock.BCrashed)
                {
                    Rock.EnableSplitRock(this);
                }
            }
        }
        else if (OtherTransform.CompareTag("BarrablePickupItem"))
        {
            // Protection is spent on the barrier by deactivating the anti-collision buffer, while
            // a shield lets the vehicle collect it without slowing.
            bool bothValid = !bHasShield && !BeProtectedState;
            if (BeProtectedState)
            {
                gameWorld.BufferMgr.DeActiveBuffer(EBufferType.EBT_ANTICOLLISION);
            }
            if (bothValid)
            {
                ssVehicle.Direction Dir = this.GetCollisionDir(HitInfo);
                switch (Dir)
                {
                    case ssVehicle.Direction.Front:
                    case ssVehicle.Direction.Back:
                    case ssVehicle.Direction.Left:
                    case ssVehicle.Direction.Right:
                        {
                            BarrierBig bb = OtherTransform.GetComponent<BarrierBig>();
                            if (bb != null)
                                this.PickUpItem(bb);
                            bFrontValid = true;
                            // NPCs stop dead on a barrier; the player keeps a fraction of forward
                            // speed, 0.6 unless the barrier gives its own DecelCoef.
                            if (IsNPC())
                            {
                                this.SetVelocity(ssUtil.ZeroVect);
                            }
                            else
                            {
                                if (bb != null)
                                    this.Velocity.z *= bb.DecelCoef;
                                else
                                    this.Velocity.z *= 0.6f;

                                PlayAnimation("PlayerCar_CollsionShake");
                            }
                        }
                        break;
                    case ssVehicle.Direction.Bottom:
                        // Landing on an item from above collects it without counting as a
                        // collision.
                        ssPickupItem newItem = OtherTransform.GetComponent<ssPickupItem>();
                        this.PickUpItem(newItem);
                        bFrontValid = false;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                ssPickupItem _item = OtherTransform.GetComponent<ssPickupItem>();
                this.PickUpItem(_item);
            }
        }
        return bFrontValid;
    }

    /// <summary>
    /// Base vehicles never report being hit; subclasses override this to add their own reaction.
    /// </summary>
    public virtual bool CollidedBy(ssVehicle Vehicle, UnityEngine.RaycastHit HitInfo)
    {
        return false;
    }
    /// <summary>
    /// A normal within about 8 degrees (dot above 0.99) of an axis picks that side. The normal
    /// points back at the hitter, so a normal facing back means a front hit. Anything else counts
    /// as Back: normal (0.1, 0, -0.995) gives Front.
    /// </summary>
    protected ssVehicle.Direction GetCollisionDir(UnityEngine.RaycastHit HitInfo)
    {
        if (UnityEngine.Vector3.Dot(HitInfo.normal, UnityEngine.Vector3.back) > 0.99f)
        {
            return ssVehicle.Direction.Front;
        }
        else if (UnityEngine.Vector3.Dot(HitInfo.normal, UnityEngine.Vector3.left) > 0.99f)
        {
            return ssVehicle.Direction.Right;
        }
        else if (UnityEngine.Vector3.Dot(HitInfo.normal, UnityEngine.Vector3.right) > 0.99f)
        {
            return ssVehicle.Direction.Left;
        }
        else if (UnityEngine.Vector3.Dot(HitInfo.normal, UnityEngine.Vector3.up) > 0.99f)
        {
            return ssVehicle.Direction.Bottom;
        }
        return ssVehicle.Direction.Back;
    }

    #endregion

    #region (p) Turning behavior

    // 换到预定的车道上
    public void Turn2Channel(int TargetChannel, float TurnSpeed = 0)
    {
        // Clamps the target to -2..2 and sets the lateral speed override. A TurnSpeed of 0 keeps
        // the speed-based lerp. TurnStatus records the direction.
        bWant2TurnLeft = false;
        bWant2TurnRight = false;

        TargetSubTrack = UnityEngine.Mathf.Clamp(TargetChannel, -2, 2);
        this.mCrazyCrossSpeed = TurnSpeed;

        int DiffTargetChannel = TargetSubTrack - CurrentSubTrack;

        if (DiffTargetChannel > 0)
        {   // 右
            this.TurnStatus = 1;
        }
        else if (DiffTargetChannel < 0)
        {
            this.TurnStatus = -1;
        }
        else
        {
            this.TurnStatus = 0;
        }
    }

    /// <summary>
    /// Requesting the lane already counted as current while a change is pending swaps the pair, so
    /// the vehicle turns back without snapping. Example: current 1, target 2, request 1: current
    /// becomes 2 and target 1.
    /// </summary>
    public void Turn2ChannelNoShake(int TargetChannel)
    {
        int TC = UnityEngine.Mathf.Clamp(TargetChannel, -2, 2);

        if (TC == CurrentSubTrack)
        {
            SwapCurTarSubTrack();
        }
        TargetSubTrack = TC;
    }

    /// <summary>
    /// Either re-targets the lane nearest to x or cancels back to the current lane, and drops any
    /// speed override.
    /// </summary>
    public void StopTurnChannel(bool resetTarget)
    {
        if (resetTarget)
        {
            this.TargetSubTrack = ClosestSubTrack;
        }
        else
        {
            this.TargetSubTrack = CurrentSubTrack;
        }
        this.mCrazyCrossSpeed = 0.0f;
        this.TurnStatus = 0;
    }
    /// <summary>
    /// When idle, targets the next lane left; this is not clamped here, and PostMove and
    /// CalcMoveDelta bound it. While moving right, it reverses by swapping, so current 0 with
    /// target 1 becomes current 1 with target 0. While already moving left, nothing changes.
    /// </summary>
    protected void TurnLeft()
    {	// 转向左
        this.TurnStatus = -1;
        if (TargetSubTrack == CurrentSubTrack)
        {
            --TargetSubTrack;
        }
        else if (TargetSubTrack > CurrentSubTrack)
        {
            this.SwapCurTarSubTrack();
        }
    }

    /// <summary>
    /// Mirror of TurnLeft for the right side.
    /// </summary>
    protected void TurnRight()
    {	// 转向右
        this.TurnStatus = 1;
        if (TargetSubTrack == CurrentSubTrack)
        {
            ++TargetSubTrack;
        }
        else if (TargetSubTrack < CurrentSubTrack)
        {
            this.SwapCurTarSubTrack();
        }
    }
    /// <summary>
    /// Resets MaxTurningAngle so the yaw ratio restarts for the reversed change.
    /// </summary>
    protected virtual void SwapCurTarSubTrack()
    {
        int _nTargetTrack = TargetSubTrack;
        TargetSubTrack = CurrentSubTrack;
        CurrentSubTrack = _nTargetTrack;
        MaxTurningAngle = 0;
    }
    /// <summary>
    /// Allowed on the ground, or within JumpTurnTime after a jump the vehicle started itself: a
    /// jump at t 10 with 0.25 allows a turn until 10.25. ProcessControl closes the window after one
    /// turn.
    /// </summary>
    protected bool bCanTurn { get { return !bJumping || (bInitiativeJumping && (UnityEngine.Time.time - InitiativeJumpStartTime < JumpTurnTime)); } }
    #endregion

    #region ProcessControl

    /// <summary>
    /// Clears intents, lets ProcessControlImpl set them, applies one turn if allowed, counts down
    /// the jump cooldown, then jumps. A refused or absent turn also resets MaxTurningAngle.
    /// </summary>
    protected virtual void ProcessControl()
    {
        this.bWant2TurnLeft = false;
        this.bWant2TurnRight = false;
        this.bWant2Jump = false;

        ProcessControlImpl();

        if (bWant2TurnLeft && bCanTurn)
        {
            this.TurnLeft();
            InitiativeJumpStartTime = float.MinValue;
        }
        else if (bWant2TurnRight && bCanTurn)
        {
            this.TurnRight();
            InitiativeJumpStartTime = float.MinValue;
        }
        else
        {
            this.bWant2TurnLeft = false;
            this.bWant2TurnRight = false;
            this.MaxTurningAngle = 0;
        }

        JumpCDTimer -= UnityEngine.Time.deltaTime;
        if (this.bWant2Jump)
        {
            this.Jump();
        }
    }

    protected virtual void ProcessControlImpl() { }
    #endregion

    #region Jump behavior

    IntCrypto _NoOilJumpCount = new IntCrypto(0);
    protected int NoOilJumpCount
    {
        get { return _NoOilJumpCount.Value; }
        set { _NoOilJumpCount.Value = value; }
    }
    /// <summary>
    /// Needs jumping enabled, an expired cooldown, the vehicle on the ground, and fewer than 3
    /// no-oil jumps. A jump counts as no-oil without gas, No2Mode or award level; nothing in this
    /// class lowers that count.
    /// </summary>
    public virtual void Jump()
    {
        if (mEnableJump && JumpCDTimer < 0.01f && !bJumping && NoOilJumpCount < 3)
        {
            if (!mGasStatus
                && !No2Mode
                && !ssPlayerVehicle.InAwardLevelStatus)
            {
                NoOilJumpCount++;
            }
            GameDataStaticMgr.totalJumpCount++;
            this.Velocity.y += JumpSpeed;
            IsJumping = true;
            bInitiativeJumping = true;
            InitiativeJumpStartTime = UnityEngine.Time.time;
            JumpCDTimer = JumpCD;
            // Clip names are gathered once from VehicleAnimation and reused by later jumps.
            if (animJumpName.Count <= 0)
            {
                foreach (UnityEngine.AnimationState i in VehicleAnimation)
                {
                    if (i.clip.name.Contains("JumpShake"))
                    {
                        animJumpName.Add(i.clip.name);
                    }
                }
            }
            int _tmpRandNum = (int)(UnityEngine.Mathf.Floor(UnityEngine.Random.Range(0f, (float)animJumpName.Count)));
            PlayAnimation(animJumpName[_tmpRandNum].ToString());
            PlayVehicleSound(VehicleSoundType.jumpSound, false, 1, true);
        }
    }
    #endregion
    #region (p) (Animation)
    /// <summary>
    /// Tracks one named clip at a time: the previous one is disabled and "None" takes the remaining
    /// weight, so weight 0.7 leaves None at 0.3. Returns the clip length, or 0 without an Animation
    /// or name.
    /// </summary>
    public float PlayAnimation(string name, float weight = 1f, float Speed = 1f)
    {
        if (this.VehicleAnimation && !string.IsNullOrEmpty(name))
        {
            if (!string.IsNullOrEmpty(LastAnimName))
            {
                this.VehicleAnimation[LastAnimName].enabled = false;
            }
            this.VehicleAnimation[name].enabled = true;
            this.VehicleAnimation[name].weight = weight;
            this.VehicleAnimation[name].speed = Speed;
            this.VehicleAnimation["None"].weight = 1.0f - weight;
            LastAnimName = name;
            return VehicleAnimation[name].length;
        }
        return 0;
    }
    public bool IsPlayingAnimation(string name)
    {
        if (this.VehicleAnimation && !string.IsNullOrEmpty(name))
        {
            return this.VehicleAnimation.IsPlaying(name);
        }
        return false;
    }
    /// <summary>
    /// An empty name stops everything and gives "None" full weight again.
    /// </summary>
    public void StopAnimation(string name)
    {
        if (this.VehicleAnimation)
        {
            if (!string.IsNullOrEmpty(name))
            {
                this.VehicleAnimation.Stop(name);
            }
            else
            {
                this.VehicleAnimation.Stop();
                this.VehicleAnimation["None"].enabled = true;
                this.VehicleAnimation["None"].weight = 1f;
            }
        }
    }
    #endregion
    #region (p) Drift behavior

    /// <summary>
    /// Returns the corner root to its pool through CornerCfg.Recycle, clears both references,
    /// levels root and animated mesh, and re-derives lanes from x.
    /// </summary>
    public virtual void OnRootMotionEnd()
    {
        if (RootMotionObject)
        {
            RootMotionObject.GetComponent<CornerCfg>().Recycle();
            RootMotionObject = null;
            rootMotion = null;
            RootMotionObject = null;
        }

        this.selfTransform.localRotation = ssUtil.IdentityQuat;
        this.meshWithAnimTrans.localRotation = ssUtil.IdentityQuat;

        ResetSubTrack();
    }
    /// <summary>
    /// Targets the nearest lane in -2..2 and counts the neighbour on the vehicle's side as current,
    /// so PostMove slides it onto the target centre. x 6 gives target 1 and current 2; x 5 gives
    /// both 1; x 14 gives target 2 and current 3.
    /// </summary>
    protected void ResetSubTrack()
    {
        float ClosestChannel = this.Position.x / 5.0f;
        TargetSubTrack = UnityEngine.Mathf.Clamp(UnityEngine.Mathf.RoundToInt(ClosestChannel), -2, 2);
        if (ClosestChannel > TargetSubTrack)
        {
            this.CurrentSubTrack = TargetSubTrack + 1;
        }
        else if (ClosestChannel < TargetSubTrack)
        {
            this.CurrentSubTrack = TargetSubTrack - 1;
        }
        else
        {
            this.CurrentSubTrack = TargetSubTrack;
        }
    }
    /// <summary>
    /// Takes a corner root from the track manager, attaches it at zero pose, and caches its
    /// RootMotion and CornerCfg for drift. OnRootMotionEnd gives it back.
    /// </summary>
    protected void CreateCornerRoot()
    {
        RootMotionObject = ssTrackManager.Instance.CornerConfig.AllocCornerRoot();
        RootMotionObject.transform.parent = this.selfTransform;
        RootMotionObject.transform.localPosition = ssUtil.ZeroVect;
        RootMotionObject.transform.localEulerAngles = ssUtil.ZeroVect;

        rootMotion = RootMotionObject.GetComponent<RootMotion>();
        DriftCfg = RootMotionObject.GetComponent<CornerCfg>();
        rootMotion.Owner = this;
    }

    /// <summary>
    /// Clears No2Mode, shields, protection and ghosting and sets the collision count to 1, so a
    /// vehicle enabled again starts clean; equipped weapons are hidden.
    /// </summary>
    protected override void OnDisable()
    {

        ClearNo2Mode();
        this.mEnableCollision = 1;
        this.mShieldCount.Value = 0;
        BeProtectedState = false;
        GhostMode = false;

        if (weaponController != null)
        {
            UnequipWeapon();
        }

        base.OnDisable();

    }
    protected virtual void OnBecameVisible()
    {

    }
    protected virtual void OnBecameInvisible()
    {

    }
    #endregion

    #region (p) PickUpItem
    public virtual void PickUpItem(ssPickupItem _item)
    {
        // Null items are ignored. In friend relay and ghost rider timelines, only items flagged
        // CanPickdeUpInFriendRelay are taken.
        if (_item)
        {
            if (gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.FRIEND_RELAY)
            {   // 好友接力和大幽灵的buff只捡取特定chabuff
                if (_item.CanPickdeUpInFriendRelay)
                {
                    _item.PickedUpBy(this);
                }
            }
            else if (gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.GHOST_RIDER)
            {
                if (_item.CanPickdeUpInFriendRelay)
                {
                    _item.PickedUpBy(this);
                }
            }
            else
            {
                _item.PickedUpBy(this);
            }


        }
    }

    #endregion

    #region (p) weapon module
    /// <summary>
    /// Number of weapon slots every loop here walks. maxWeaponNum is separate and is not read in
    /// this class.
    /// </summary>
    private static int MAX_WEAPON_NUM_PER_VEHICLE = 10;
    protected BoolCrypto m_HasEquipWeapon = new BoolCrypto(false);
    public bool HasEquipWeapon
    {
        get { return m_HasEquipWeapon.Value; }
    }
    /// <summary>
    /// Per-slot fire flags. UpdateWeapon launches slots set true and ceases the rest each frame.
    /// </summary>
    public class WeaponSlotShootState  // 武器发射状态存储结构 - 定位到槽位粒度
    {
        private BoolCrypto[] bShoot;
        public WeaponSlotShootState(uint _slotNum, bool _canShoot)
        {
            bShoot = new BoolCrypto[_slotNum];
            for (int i = 0; i < bShoot.Length; ++i)
            {
                bShoot[i] = new BoolCrypto(_canShoot);
            }
        }
        public void SetAll(bool _canShoot)
        {
            for (int i = 0; i < bShoot.Length; ++i)
                bShoot[i].Value = _canShoot;
        }

        public bool this[int i]
        {
            get { return bShoot[i].Value; }
            set { bShoot[i].Value = value; }
        }
        public int WeaponNum { get { return bShoot.Length; } }
    }
    private WeaponSlotShootState shootState;

    public UnityEngine.Transform weaponSocket;      // 发射hit碰撞用的武器挂点，放置武器实例

    public UnityEngine.Transform weaponShowSocket;  // 发射show表现用的武器挂点，放置武器实例
    protected WeaponController weaponController;    // 可见的武器
    protected void CreateWeaponController()         // 方便子类实现时进行延迟初始化
    {
        // Created once, and only if weaponSocket is assigned; all slots start unable to fire.
        if (weaponController == null && weaponSocket)
        {
            weaponController = new WeaponController(CachedGameObject);
            shootState = new WeaponSlotShootState((uint)MAX_WEAPON_NUM_PER_VEHICLE, false);
        }
    }
    protected void AddWeapon(int _slot, WeaponParam wParam)
    {
        // Slots outside 0..9 and vehicles without a controller or socket are ignored.
        if (weaponController != null && _slot >= 0 && _slot < MAX_WEAPON_NUM_PER_VEHICLE && weaponSocket)
        {
            weaponController.AddWeapon(_slot, wParam, weaponSocket, weaponShowSocket);
        }
    }
    protected void AddWeapon(int _slot, uint _weaponID, uint _dwLevel)
    {
        if (weaponController != null && _slot >= 0 && _slot < MAX_WEAPON_NUM_PER_VEHICLE && weaponSocket)
        {
            weaponController.AddWeapon(_slot, _weaponID, _dwLevel, weaponSocket, weaponShowSocket);
        }
    }
    // 改成存数值上限
    //最大武器数量写TD表里的固定值
    public int maxWeaponNum = 5;
    // 默认开火
    // player需要根据点击区域来设置指定射击点
    public virtual void EquipWeapon()
    {
        // Shows slot 0 and starts a coroutine on ssGame.Instance that enables firing once weapons
        // have shown.
        if (weaponController != null && shootState != null)
        {
            weaponController.ShowWeapon(0);

            ssGame.Instance.StartCoroutine(EquipWeaponAfrerAnim());
        }
    }
    /// <summary>
    /// Waits 0.05 seconds for each slot holding a weapon not yet shown, once per slot, so three
    /// such slots wait about 0.15 seconds. After the scan, every slot may fire and HasEquipWeapon
    /// becomes true.
    /// </summary>
    private IEnumerator EquipWeaponAfrerAnim()
    {
        int count = MAX_WEAPON_NUM_PER_VEHICLE;
        for (int i = 0; i < count; ++i)
        {
            if (weaponController.GetWeapon(i) && !weaponController.IsWeaponShowed(i))
            {
                yield return new UnityEngine.WaitForSeconds(0.05f);
            }
        }
        shootState.SetAll(true);
        m_HasEquipWeapon.Value = true;
    }

    public virtual void UnequipWeapon()
    {
        // Hides all ten slots and stops firing; skipped before the controller exists.
        if (weaponController != null && shootState != null)
        {
            for (int i = 0, quota = MAX_WEAPON_NUM_PER_VEHICLE; i < quota; ++i)
            {
                weaponController.HideWeapon(i);
            }
            shootState.SetAll(false);
            m_HasEquipWeapon.Value = false;
        }
    }
    protected void UpdateWeapon()
    {
        // Fires or ceases each slot per frame, and passes the forward speed to the controller only
        // while some slot fires.
        if (weaponController != null && shootState != null)
        {
            bool anyWeapon = false;
            for (int i = 0; i < MAX_WEAPON_NUM_PER_VEHICLE; ++i)
            {
                if (shootState[i] == true) //是否有当前的这个
                {
                    anyWeapon = true;
                    weaponController.LaunchWeapon(i);
                }
                else
                {
                    weaponController.CeaseFireWeapon(i);
                }
            }
            if (anyWeapon)
            {
                weaponController.SetOwnerSpeed(new UnityEngine.Vector3(0, 0, Velocity.z));
            }
        }
    }
    #endregion

    // 下面是Weapon改造
    // 武器对齐瞄准点
    public void RotateWeapon(UnityEngine.Transform _targetSpot)
    {
        // Aims both hit and show sockets at the same spot; a null target leaves them as they are.
        if (_targetSpot)
        {
            RotateWeapon(weaponSocket, _targetSpot);
            RotateWeapon(weaponShowSocket, _targetSpot);
        }
    }
    private void RotateWeapon(UnityEngine.Transform _weaponTrans, UnityEngine.Transform _targetSpot)
    {
        if (_weaponTrans && _targetSpot)
        {
            // Zeroing x on both directions limits the turn to the y-z plane, so the weapon only
            // pitches toward the target.
            UnityEngine.Vector3 dirToTarget = _targetSpot.position - _weaponTrans.position;
            dirToTarget.x = 0; //这里设置为跟目标点在一个y = localPosition.y的水平线上，这样还有变化的就剩z方向和y方向的变化了
            UnityEngine.Vector3 dirWeapon = _weaponTrans.parent ? _weaponTrans.parent.forward : UnityEngine.Vector3.forward;
            dirWeapon.x = 0;
            _weaponTrans.localRotation = UnityEngine.Quaternion.FromToRotation(dirWeapon, dirToTarget);
        }
    }
    // 武器复位
    public void ResetWeaponRotation()
    {
        // Restores both sockets to their parent's orientation.
        if (weaponSocket)
        {
            weaponSocket.localRotation = UnityEngine.Quaternion.identity;
        }
        if (weaponShowSocket)
        {
            weaponShowSocket.localRotation = UnityEngine.Quaternion.identity;
        }
    }

    public void SetWeaponLaunch(bool _launch)
    {
        // No-op until CreateWeaponController has built the shoot state.
        if (this.shootState != null)
        {
            shootState.SetAll(_launch);
        }
    }

    public void SetWeaponLaunch(int _index, bool _launch)
    {
        // Indices outside the slot range are ignored.
        if (this.shootState != null && _index >= 0 && _index < this.shootState.WeaponNum)
        {
            shootState[_index] = _launch;
        }
    }

    /// <summary>
    /// Collider groups swept by ProcessMove; subclasses can widen or narrow them.
    /// </summary>
    protected virtual CollisionBehaviour.EColliderGroup MoveSweepGroupMask
    {
        get { return CollisionBehaviour.EColliderGroup.Obj | CollisionBehaviour.EColliderGroup.PickupItem | CollisionBehaviour.EColliderGroup.DFTrigger; }
    }

    protected virtual void ProcessMove(UnityEngine.Vector3 _moveDelta)
    {
        // Sweeps collider 0 along the local move delta, before the delta is converted to world
        // space in Update.
        SweepCollider(0, ref _moveDelta, MoveSweepGroupMask);
    }

    /// <summary>
    /// Hits on damage objects activate them at their first collider's centre, offset back by the
    /// distance. Living mechas and bombs get the hit with the face sign reversed, and pickup items
    /// go to PickupdfItem. Always returns true.
    /// </summary>
    protected override bool ProcessHit(int Index, CollisionBehaviour hitTarget, ref UnityEngine.Vector3 distance, CollisionBehaviour.EFace face)
    {
        DamageBase _hitDamageBase = hitTarget as DamageBase;
        if (null != _hitDamageBase && _hitDamageBase.ColliderArray.Length > 0)
        {
            CollisionBehaviour.ColliderDesc _collision = _hitDamageBase.ColliderArray[0];
            UnityEngine.Vector3 _weaponHitCenter = _hitDamageBase.CachedTM.position + _hitDamageBase.CachedTM.rotation * _collision.Offset - distance;
            _hitDamageBase.Active(CachedGO, _weaponHitCenter, _hitDamageBase.CachedTM.rotation);
        }

        dfEnemyMecha _hitDFMecha = hitTarget as dfEnemyMecha;
        if (null != _hitDFMecha && !_hitDFMecha.bPendingKill)
        {
            _hitDFMecha.ProcessHitImpl(this, ref distance, (CollisionBehaviour.EFace)(-(int)face));
        }

        dfNuclearBomb _hitDFBomb = hitTarget as dfNuclearBomb;
        if (null != _hitDFBomb)
        {
            _hitDFBomb.ProcessHitImpl(this, ref distance, (CollisionBehaviour.EFace)(-(int)face));
        }

        dfPickupItem _hitPickupItem = hitTarget as dfPickupItem;
        if (null != _hitPickupItem)
        {
            PickupdfItem(_hitPickupItem);
        }
        return true;
    }

    protected virtual void PickupdfItem(dfPickupItem _dfItem)
    { }

    #region (public)VehicleConfig
    public static int Layer;
    public bool ReadDataFromCfg;
    protected sbyte Rate;
    protected string Name;
    protected int updateSeq;
    /// <summary>
    /// Gap left between the vehicle and a blocking surface by Move.
    /// </summary>
    public float SkinWidth;
    public float InitialSpeed;
    public float Damping;
    public float Bounciness;
    public float Mass;
    /// <summary>
    /// Lane spacing used by CalcMoveDelta and PostMove. ClosestSubTrack, ResetSubTrack and Reset
    /// use a fixed 5 instead.
    /// </summary>
    public float SubTrackWidth;
    public bool AccurateCollision;
    protected bool bVisible;
    protected bool bPrepareDestroied;
    protected bool bNormalDestroied;
    protected bool bCollidingRightSide;
    protected bool bCollidingLeftSide;
    /// <summary>
    /// When positive, replaces the speed-based lateral lane-change speed; Turn2Channel sets it and
    /// StopTurnChannel clears it.
    /// </summary>
    protected float mCrazyCrossSpeed;
    /// <summary>
    /// Height the vehicle eases toward while flying.
    /// </summary>
    protected float m_FlyDestHeight;
    protected UnityEngine.Vector3 PreVelocity;
    #region (public) InclineVehiclePitch
    #endregion


    #endregion

    #region Drift info
    protected CornerCfg DriftCfg = null;
    protected int DriftTrack = 0;
    #endregion

    /// <summary>
    /// Side of this vehicle that was hit, as returned by GetCollisionDir.
    /// </summary>
    public enum Direction
    {
        Front,
        Back,
        Left,
        Right,
        Bottom,
    }

    #region testers
    protected UnityEngine.Rigidbody PickupTester;
    protected UnityEngine.BoxCollider PickupTesterCollider;
    protected UnityEngine.Rigidbody CutTesterRB;
    protected UnityEngine.Rigidbody SuperNo2Tester;
    protected UnityEngine.GameObject SuperNo2GameObj;
    #endregion

    #region Control mode
    /// <summary>
    /// Selects the branch used by CalcMoveDelta and the Drift/Fly status properties.
    /// </summary>
    public enum EPlayerVehicleControlMode
    {
        PVCM_Normal,
        PVCM_Drift,
        PVCM_FLY,
        PVCM_ConcentrateFire,
    }
    #endregion

    protected UnityEngine.Animation VehicleAnimation;
    protected string LastAnimName;

    public UnityEngine.GameObject AntiCollider;
    /// <summary>
    /// While true, grounded damping applies only above MaxSpeed.
    /// </summary>
    protected bool mBeStartSideCollisionEffect = false;


    protected EPlayerVehicleControlMode ControlMode = EPlayerVehicleControlMode.PVCM_Normal;

    protected UnityEngine.GameObject RootMotionObject = null;
    protected RootMotion rootMotion = null;

    #region Jump behavior
    public UnityEngine.GameObject JumpHigh;
    protected UnityEngine.GameObject jumpHighInst;
    public UnityEngine.GameObject JumpNormal;
    protected UnityEngine.GameObject jumpNormalInst;
    #endregion

    /// <summary>
    /// Makes CalcVelocity hold forward speed at zero while gravity and lane changes continue.
    /// </summary>
    protected bool mPauseVehicle = false;


    /// <summary>
    /// Collider size recorded by the latest ScaleCha, the reference for GetChaScale.
    /// </summary>
    public UnityEngine.Vector3 OriginChaSize;

    /// <summary>
    /// How far below track height a falling vehicle may drop before _checkLand resets it.
    /// </summary>
    public float DeadPlane = -2;

}
