/*
 * Drives an AI traffic car on the tiled track, built on ssVehicle. A shared static config, sound
 * lists and animations are loaded once and reused by every instance; InitBeforeStart or
 * InitDriftBeforeStart places a car on a tile and registers it with the manager's live list. Each
 * frame, Update runs the base movement and, one frame in three, moves the car onto the next tile,
 * refreshes the player's win-acceleration link and runs the cut test. While the player is in
 * No2Mode, velocity, control and movement are frozen, except for drift root motion and falling.
 * Collisions, damage and explosions lead to DestroyNPCCar, which scores, plays effects and then
 * returns the car to its pool through Recycle.
 */
using System;
using System.Collections.Generic;

using Protocol;

using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 要和地图共用的车辆需要继承这个类
/// </summary>
public class ssNPCVehicle : ssVehicle
{
    /// <summary>
    /// Shared by all instances: only the first InitCfg call loads it, and DestroyStaticElement
    /// clears it. GetNPCRealMaxSpeed, InitSound and InitAnimation read it, so it must be loaded
    /// before they run.
    /// </summary>
    protected static BaseNPCCfg npcCfg;
    /// <summary>
    /// Set to GetInstanceID in Start and used as this car's key in every UpdateWinAccelStatus call.
    /// </summary>
    private int NPCIndex = 0;

    /// <summary>
    /// Because npcCfg is static, only the path of the instance that first runs InitCfg is ever
    /// loaded.
    /// </summary>
    public string NpcConfig = "PlayerCfg/DefaultNPCCfg";
    /// <summary>
    /// While true, CalcMoveDelta returns no movement. UpdateCompass clears it once the car is moved
    /// onto a tile, and Reset also clears it.
    /// </summary>
    private bool mNonCompassCreateDisableMove = false;
    /// <summary>
    /// Local Z seen on the last tile check. UpdateCompass compares it with the current Z to detect
    /// a 300-unit boundary crossing.
    /// </summary>
    private float lastPositionZ;
    /// <summary>
    /// Both this and hint are read with GetComponent&lt;SendHint&gt;, so they refer to the same
    /// component. This one is flagged BeDestroy when the car is destroyed.
    /// </summary>
    private SendHint tempHint;
    /// <summary>
    /// This car's entry in the manager's live NPC list. It is created lazily by the Init methods,
    /// its tileIndex is updated on every tile change, and RemoveSortNPC drops it.
    /// </summary>
    private SortNPC sortNPC;
    /// <summary>
    /// Reset sets ActiveHint on it again when a pooled car is reused.
    /// </summary>
    private SendHint hint;
    // cached instances
    private ssNPCVehicleManager _npcMgr;
    public float PlayerWindAccelerationDistance = 50.0f;
    public NPCPossess PossessData;
    /// <summary>
    /// Stored through BoolCrypto and accessed only through BPlayerNPC. When it is true,
    /// DestroyNPCCar also scores the kill and bumps the player's ComboPassCount.
    /// </summary>
    private BoolCrypto bPlayerNPC = new BoolCrypto(false);
    public bool BPlayerNPC
    {
        get { return bPlayerNPC.Value; }
        set { bPlayerNPC.Value = value; }
    }

    /// <summary>
    /// Caches the manager singleton on first use and keeps retrying while the lookup returns null.
    /// </summary>
    protected ssNPCVehicleManager npcMgr
    {
        get
        {
            if (_npcMgr == null)
                _npcMgr = ssNPCVehicleManager.Instance;
            return _npcMgr;
        }
    }

    protected CutTester mCutTester;
    /// <summary>
    /// Recomputed in every Update. It is true only on frames where Time.frameCount % 3 equals
    /// updateSeq, so the costlier tile and cut checks run one frame in three.
    /// </summary>
    protected bool NeedUpdate = true;
    /// <summary>
    /// When true and the player is in No2Mode, CalcVelocity, ProcessControl, PostMove and
    /// CalcMoveDelta stop this car, and Move only plays drift root motion or falling.
    /// </summary>
    protected bool StopMoveWhenPlayerBoost = true;
    /// <summary>
    /// Static counter bumped by every instance on each Update that gets past the early returns;
    /// nothing here resets it.
    /// </summary>
    public static int UpdateCount = 0;

    /// <summary>
    /// Cars already at or below zero HP ignore further harm. For example, HP 100 hit twice for 60
    /// goes to 40, then to -20, which destroys the car with a 2 s delay. Any later call returns at
    /// once.
    /// </summary>
    public virtual void Beharmed(int harm, DestroyType destroyType)
    {
        if (HP <= 0) return;

        HP = HP - harm;

        if (HP <= 0)
        {
            // CanUseParticles(true) always returns true, so a kill by harm always asks for fire
            // and other effects. DestroyNPCCar may still drop them based on the quality setting.
            bool useParticle = CanUseParticles(true);
            DestroyNPCCar(2.0f, useParticle, useParticle, destroyType);
            switch (destroyType)
            {
                case DestroyType.EDT_MACHINEGUN:
                    scoreMgr.AddScore(ScoreType.EST_BULLETSHOOT, 0.0f, selfTransform.position, 0, 1, false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Position is expressed in the local space of the topmost ancestor (the compass or a temporary
    /// corner root), not in world space. The setter converts it back to world space.
    /// </summary>
    public override Vector3 Position
    {
        get
        {
            return selfTransform.root.InverseTransformPoint(selfTransform.position);
        }
        set
        {
            selfTransform.position = selfTransform.root.TransformPoint(value);
        }
    }

    public bool NonCompassCreateDisableMove
    {
        set { mNonCompassCreateDisableMove = value; }
    }
    #region Init static element

    /// <summary>
    /// Clears the shared config and sound lists so the next InitCfg and InitSound load them again.
    /// </summary>
    public static void DestroyStaticElement()
    {
        npcCfg = null;
        if (PassingSounds != null)
        {
            PassingSounds.Clear();
        }

        if (ExplosingSounds != null)
        {
            ExplosingSounds.Clear();
        }

        PassingSounds = null;
        ExplosingSounds = null;
    }

    /// <summary>
    /// Instantiates the config prefab from Resources, takes its BaseNPCCfg component and
    /// initializes it. Any later call returns at once.
    /// </summary>
    void InitCfg()
    {
        if (npcCfg != null) return;

        UnityEngine.Object newNPCCfg = Resources.Load(NpcConfig);
        GameObject cfgGO = Instantiate(newNPCCfg) as GameObject;
        npcCfg = cfgGO.GetComponent<BaseNPCCfg>();
        npcCfg.Init();
    }

    /// <summary>
    /// Fills both shared lists once, keeping only clips whose name contains "passingSound" or
    /// "explosion". Empty names, clips that fail to load and other names are skipped.
    /// </summary>
    protected override void InitSound()
    {
        if (PassingSounds != null && ExplosingSounds != null) return;

        PassingSounds = new List<AudioClip>();
        ExplosingSounds = new List<AudioClip>();

        foreach (string curSound in npcCfg.AndioNames)
        {
            if (!string.IsNullOrEmpty(curSound))
            {
                AudioClip newAudio = Resources.Load(VehicleSoundPath + curSound) as AudioClip;
                if (newAudio != null && PassingSounds != null)
                {
                    if (curSound.Contains("passingSound"))
                    {
                        PassingSounds.Add(newAudio);
                    }
                    else if (curSound.Contains("explosion"))
                    {
                        ExplosingSounds.Add(newAudio);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every clip from the config is added under its own name, and the "None" clip is then enabled
    /// at full weight as the resting pose.
    /// </summary>
    protected override void InitAnimation(Animation anim)
    {
        VehicleAnimation = anim;
        foreach (AnimationClip curAnim in npcCfg.Animations)
        {
            VehicleAnimation.AddClip(curAnim, curAnim.name);
        }

        VehicleAnimation["None"].enabled = true;
        VehicleAnimation["None"].weight = 1.0f;
    }
    #endregion Init static element

    /// <summary>
    /// InitCfg runs before base.Start so the shared config exists before the base setup and the
    /// speed code need it.
    /// </summary>
    protected override void Start()
    {
        InitCfg();
        Acceleration = EditorAcceleration;
        base.Start();

        tempHint = GetComponent<SendHint>();


        mCutTester = GetComponent<CutTester>();
        // A CutTester is initialized with the channel and position delegates only when it is added
        // here. An existing one is just reset.
        if (mCutTester == null)
        {
            mCutTester = gameObject.AddComponent<CutTester>();
            mCutTester.InitCutTest(GetChannel, GetPosition);
        }
        mCutTester.Reset();

        NPCIndex = GetInstanceID();
        // Appends the instance ID to the object name, so each call to Start makes the name longer.
        name += NPCIndex;

        hint = transform.GetComponent<SendHint>();

        SpecialCapture cap = GetComponentInChildren<SpecialCapture>();
        if (cap)
        {
            cap.Init(this);
        }

    }

    /// <summary>
    /// Every enable counts toward totalNPCCount, but ProvocativeVehicle cars are left out of the
    /// stage car count.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        ssNPCVehicleManager.totalNPCCount++;
        if (this as ProvocativeVehicle == null)
        {
            GameDataStaticMgr.IncStageCarCount();
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ssNPCVehicleManager.totalNPCCount--;
        // Clamps the count at zero so it cannot go negative after an unmatched disable.
        if (ssNPCVehicleManager.totalNPCCount < 0) ssNPCVehicleManager.totalNPCCount = 0;
    }
    /// <summary>
    /// Spawns the car already drifting: it places it at a world position and rotation, sets its
    /// lane, sets full forward speed, and starts the corner root motion at the given rate through
    /// GotoToDriftMode. The new Z is recorded before the car joins the live list.
    /// </summary>
    public void InitDriftBeforeStart(GameObject Tile, Vector3 Pos, Vector3 eular, float rate, int channel)
    {
        if (sortNPC == null)
            sortNPC = new SortNPC(this);

        sortNPC.tileIndex = Tile.GetComponent<ssTrackTilePool>().Index;

        transform.position = Pos;
        transform.eulerAngles = eular;

        CurrentSubTrack = channel;
        TargetSubTrack = channel;

        SetVelocity(new Vector3(0.0f, 0.0f, MaxSpeed));

        // Cleared so the base start does not reassign the channel set just above.
        NeedReSetChannelInStart = false;
        GotoToDriftMode(rate);
        lastPositionZ = Position.z;

        ssNPCVehicleManager.Instance.AddLiveNPCList(sortNPC);
    }

    /// <summary>
    /// Prepares a pooled car for a straight tile. While the gas-station skip or the boss
    /// super-start jet is active, possessable cars are recycled at once and never registered.
    /// </summary>
    public virtual void InitBeforeStart(GameObject Tile, bool HasRoot, Vector3 pos, int channel)
    {
        if (ssGameWorld.Instance.bIsInSkipGasStationAnim
            || (ssPlayerVehicle.Instance && ssPlayerVehicle.Instance.bInBossModeSuperStartJet))
        {
            if (CanBePossessed())
            {
                Recycle();
                return;
            }
        }

        if (sortNPC == null)
            sortNPC = new SortNPC(this);

        ssTrackTilePool trackPool = Tile.GetComponent<ssTrackTilePool>();
        sortNPC.tileIndex = trackPool.Index;


        InitCfg();
        // Worked example: with EditorMaxSpeed 40 and a speed coefficient of 0.5, the base speed is
        // 20; at level 8, GetLevelCoef subtracts 4.5, giving 15.5. At level 12 it subtracts 17.5
        // and the result falls to 1, the floor set by Mathf.Max.
        MaxSpeed = Mathf.Max(1, EditorMaxSpeed * npcCfg.GetNPCSpeedCoef(player.MaxSpeed) - GetLevelCoef());

        InitPositionOnStraightRoad(HasRoot, pos);

        SetVelocity(new Vector3(0.0f, 0.0f, MaxSpeed));

        CurrentSubTrack = channel;
        TargetSubTrack = channel;

        IsJumping = true;
        // A car spawned on a corner tile gets drift behaviour 2, the same value OnRootMotionEnd
        // sets after a drift.
        if (trackPool.bCorner)
        {
            _DriftBehavor = 2;
        }

        ssNPCVehicleManager.Instance.AddLiveNPCList(sortNPC);
    }

    /// <summary>
    /// With HasRoot, pos is local to the current parent; otherwise it is a compass coordinate
    /// converted to world space. Storing lastPositionZ afterwards keeps the first UpdateCompass
    /// from seeing a false boundary crossing.
    /// </summary>
    public void InitPositionOnStraightRoad(bool HasRoot, Vector3 pos)
    {
        if (HasRoot)
        {
            transform.localPosition = pos;
        }
        else
        {
            transform.position = ssGameWorld.Compass2World(pos);
        }

        transform.localRotation = ssUtil.IdentityQuat;

        lastPositionZ = Position.z;
    }

    /// <summary>
    /// Restores a pooled car to a fresh state before reuse. It unregisters the old list entry,
    /// resets HP to 100 and the destroy flags, destroys any corner root, zeroes the animated mesh
    /// and its own local transform, and resets lane, collision and ground values.
    /// </summary>
    public virtual void Reset(GameObject Prefab)
    {
        RemoveSortNPC();
        UseDelegateTrackLeft = false;
        UseDelegateTrackRight = false;

        _InCorner = false;
        _DriftBehavor = 0;

        HP = 100;
        bNormalDestroied = false;
        bPrepareDestroied = false;

        enabled = true;
        collider.enabled = true;

        // The corner root object comes from the drift root motion. It is destroyed here so a
        // reused car does not inherit the old root.
        if (RootMotionObject)
        {
            Destroy(RootMotionObject);
            rootMotion = null;
            RootMotionObject = null;
        }

        if (meshWithAnimTrans)
        {
            meshWithAnimTrans.localPosition = ssUtil.ZeroVect;
            meshWithAnimTrans.localRotation = ssUtil.IdentityQuat;
            meshWithAnimTrans.animation.Stop();
        }

        selfTransform.localPosition = ssUtil.ZeroVect;
        selfTransform.localRotation = ssUtil.IdentityQuat;

        BeProtectedState = false;
        mEnableCollision = 1;
        mGhostMode = false;
        mBeAlive = true;
        mGasStatus = true;
        mBeStartSideCollisionEffect = false;
        mNonCompassCreateDisableMove = false;

        bNormalDestroied = false;

        lastPositionZ = 0.0f;

        CurrentSubTrack = 0;
        TargetSubTrack = 0;

        InInclineState = false;

        if (mCutTester != null)
        {
            mCutTester.Reset();
        }

        IsJumping = true;
        ControlMode = EPlayerVehicleControlMode.PVCM_Normal;

        mBridgesChecklandContainer.Clear();
        CheckLand = null;

        // The shadow ground is placed 0.08 above the world track height, while the car's own
        // Ground is 0.08 in local terms.
        fakeShadow.Ground = gameWorld.TrackHeight + 0.08f;
        Ground = 0.08f;
        if (hint != null)
        {
            hint.ActiveHint = true;
        }
    }
    #region run around
    /// <summary>
    /// False while the car hangs under a separate root, such as the per-instance root allocated in
    /// OnRootMotionEnd, rather than under the compass hierarchy.
    /// </summary>
    protected bool IsInWorldCompass()
    {
        Transform a = selfTransform.root;
        Transform b = gameWorld.Compass;
        return a == b;
    }

    /// <summary>
    /// Static helper that needs npcCfg already loaded by some instance.
    /// </summary>
    public static float GetNPCRealMaxSpeed(float maxSpeed)
    {
        return maxSpeed * npcCfg.GetNPCSpeedCoef(maxSpeed);
    }

    /// <summary>
    /// Returns 0 up to level 5, (level - 5) * 1.5 for levels above 5 up to 10, and (level - 5) *
    /// 2.5 above 10. For example, level 10 gives 7.5 and level 11 gives 15, so the penalty jumps
    /// between those levels.
    /// </summary>
    private float GetLevelCoef()
    {
        float level = scoreMgr.Level;

        float result = 0.0f;

        if (level > 5)
        {
            result = 1.5f;
        }

        if (level > 10)
        {
            result = 2.5f;
        }

        return Mathf.Max(0.0f, level - 5) * result;
    }


    protected override void CalcVelocity()
    {
        // Returning here leaves Velocity untouched while the player boosts, so the car keeps
        // whatever speed it had.
        if (StopMoveWhenPlayerBoost
            && player.No2Mode
            && npcCfg != null)
        {
            // 0 速度去冲什么啊？
            return;
        }
        float targetSpeedCoef = 1.0f;
        {
            targetSpeedCoef = MaxSpeed;
        }
        // In the air only gravity changes the velocity; forward and lateral speed are kept as they
        // were.
        if (bJumping)
        {
            Velocity.y -= Gravity * Time.deltaTime;
        }
        else
        {
            // Speeds up toward MaxSpeed without passing it. A negative Acceleration is always
            // applied, so it can slow the car below MaxSpeed.
            if (Velocity.z < targetSpeedCoef || Acceleration < 0.0f)
            {
                Velocity.z += Acceleration * Time.deltaTime;
                Velocity.z = Mathf.Min(Velocity.z, targetSpeedCoef);
            }

            // Each frame with a positive AdditionAccel permanently raises Acceleration and allows
            // up to a 5% overshoot. The Damping step below then pulls any excess back toward
            // MaxSpeed.
            if (AdditionAccel > 0.0f)
            {
                Acceleration += AdditionAccel;
                Velocity.z += AdditionAccel * Time.deltaTime;
                Velocity.z = Mathf.Min(Velocity.z, targetSpeedCoef * 1.05f);
            }
            if (Velocity.z > targetSpeedCoef)
            {
                Velocity.z = Mathf.MoveTowards(Velocity.z, targetSpeedCoef, Damping * Time.deltaTime);
            }

            if (player.No2Mode
                && StopMoveWhenPlayerBoost)
            {
                return;
            }

            float transSpeed;
            if (mCrazyCrossSpeed > 0)
            {
                transSpeed = mCrazyCrossSpeed;
            }
            else
            {
                // Lane-change speed scales with forward speed. With a min of 2, a max of 6 and
                // Velocity.z at half of MaxSpeed, transSpeed is 4. A positive mCrazyCrossSpeed
                // overrides this.
                transSpeed = Mathf.Lerp(ChangeSubTrackMinSpeed, ChangeSubTrackMaxSpeed, Mathf.Abs(Velocity.z) / MaxSpeed);
            }

            // The sign of Velocity.x points from the current sub-track toward the target one, and
            // it is zero once they match.
            int target = TargetSubTrack;
            int source = CurrentSubTrack;
            if (target < source)
            {
                Velocity.x = -transSpeed;
            }
            else if (target > source)
            {
                Velocity.x = transSpeed;
            }
            else
            {
                Velocity.x = 0.0f;
            }
        }
    }

    protected override void ProcessControl()
    {
        if (StopMoveWhenPlayerBoost
            && player.No2Mode)
        {

        }
        else
        {
            base.ProcessControl();
        }
    }

    protected override void PostMove()
    {
        if (StopMoveWhenPlayerBoost
            && player.No2Mode)
        {

        }
        else
        {
            base.PostMove();
        }
    }

    /// <summary>
    /// While the player boosts, movement is handled here instead of by the base. A drifting car
    /// still follows its root motion through base.CalcMoveDelta (the override would return zero),
    /// converted from the root's local space to world space. Other cars only fall vertically while
    /// jumping. The call always reports a 0.1 hit distance and success.
    /// </summary>
    protected override bool Move(ref RaycastHit OutHitInfo, Vector3 Dir, float Delta, bool bGhost, int Depth)
    {
        if (StopMoveWhenPlayerBoost
            && player.No2Mode)
        {
            if (ControlMode == EPlayerVehicleControlMode.PVCM_Drift)
            {
                bool bCanMove = false;
                Vector3 deltaPos = base.CalcMoveDelta(ref bCanMove);

                if (bCanMove)
                {
                    mMovement = selfTransform.root.TransformDirection(deltaPos);
                    selfTransform.Translate(mMovement, Space.World);
                }
            }
            else
            {
                mMovement = ssUtil.ZeroVect;
                if (bJumping)
                {
                    mMovement.y = Velocity.y * Time.deltaTime;
                    // The land check may shorten mMovement.y so the car stops on the ground. Steps
                    // under 0.001 are then skipped.
                    mDelegateCheckLand(this, ref mMovement.y);
                    if (Mathf.Abs(mMovement.y) > 0.001f)
                    {
                        selfTransform.Translate(mMovement, Space.World);
                    }
                }
            }
            OnMove(mMovement);
            OutHitInfo.distance = 0.1f;
            return true;
        }
        return base.Move(ref OutHitInfo, Dir, Delta, bGhost, Depth);
    }

    /// <summary>
    /// Hook for subclasses, called after the car has been reparented to a new tile.
    /// </summary>
    protected virtual void OnUpdateCompass(Transform newParent)
    {

    }

    /// <summary>
    /// Runs one frame in three. A car under its own root moves back onto a tile once that root is
    /// within 1 unit of the compass, and the old root returns to GameObjectPool. A car already
    /// under the compass switches tiles each time its Z crosses a multiple of 300. The car is
    /// recycled if no tile exists for its Z.
    /// </summary>
    protected void UpdateCompass()
    {
        if (selfTransform.root != gameWorld.Compass)
        {
            // Award levels do not keep cars that are off the compass; they are recycled instead.
            if (ssTrackManager.Instance.awardLevelSetting.BInAwardLevelStatus)
            {
                Recycle();
                return;
            }

            // This is a squared distance, so it means the two roots are less than 1 unit apart.
            if (Vector3.SqrMagnitude(selfTransform.root.position - gameWorld.Compass.position) < 1.0f)
            {
                GameObject newTile = ssTrackManager.Instance.GetTileByZ(Position.z);
                if (newTile != null)
                {
                    GameObject oldRoot = selfTransform.root.gameObject;
                    selfTransform.parent = newTile.transform;
                    OnUpdateCompass(newTile.transform);
                    GameObjectPool.Instance.Del(ref oldRoot);

                    var trackPool = newTile.GetComponent<ssTrackTilePool>();

                    sortNPC.tileIndex = trackPool.Index;

                    if (trackPool.bCorner)
                    {
                        // Corner tiles keep the drift behaviour; straight tiles reset it to 0.
                        _InCorner = true;
                    }
                    else
                    {
                        _InCorner = false;
                        _DriftBehavor = 0;
                    }

                    mNonCompassCreateDisableMove = false;

                }
                else
                {
                    Recycle();
                }
            }
        }
        else
        {

            float posZ = Position.z;
            // Integer division finds the 300-unit segment. For example, last Z 598 gives 1 and Z
            // 601 gives 2, a difference of 1, so the car moves to the next tile. Skipping more
            // than one segment, or moving backward, does not trigger a switch.
            if ((int)posZ / 300 - (int)lastPositionZ / 300 == 1)
            {
                GameObject newTile = ssTrackManager.Instance.GetTileByZ(posZ);

                if (newTile != null)
                {
                    selfTransform.parent = newTile.transform;
                    sortNPC.tileIndex = newTile.GetComponent<ssTrackTilePool>().Index;
                    OnUpdateCompass(newTile.transform);
                }
                else
                {
                    bNormalDestroied = true;
                    Recycle();
                    return;
                }
            }
            lastPositionZ = posZ;
        }
    }
    #endregion run around
    /// <summary>
    /// Releases this car's link to the player's win acceleration and clears the score piece
    /// template when the object is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (ssPlayerVehicle.Instance)
        {
            ssPlayerVehicle.Instance.UpdateWinAccelStatus(this, NPCIndex, true);
        }

        if (scorePieceTemplate != null)
        {
            scorePieceTemplate.Clear();
        }
    }

    /// <summary>
    /// Does nothing unless both the entry and the manager exist. Nulling the entry makes repeat
    /// calls harmless and lets the Init methods create a fresh one.
    /// </summary>
    public void RemoveSortNPC()
    {
        if (sortNPC != null && npcMgr != null)
        {
            npcMgr.RemoveLiveNPCList(sortNPC);
            sortNPC = null;
        }
    }
    /// <summary>
    /// Cars without ssObjectPool are destroyed outright after leaving the manager's lists, and
    /// their name label is destroyed as well. Pooled cars that are inactive are skipped; otherwise
    /// they drop the win-acceleration link and go back to their pool, now or after delayTime. Any
    /// separate root they hang under is released to GameObjectPool.
    /// </summary>
    public override void Recycle(float delayTime = -1.0f)
    {
        {
            if (GetComponent<ssObjectPool>() == null)
            {
                if (npcMgr != null)
                {
                    RemoveSortNPC();
                    npcMgr.RemoveOpponentPlayerNPC(this);
                }
                selfTransform.parent = null;
                Destroy(gameObject, delayTime);

                if (NameLabel != null)
                {
                    NameLabel.transform.parent = null;
                    Destroy(NameLabel);
                }
                return;
            }
        }

        if (!gameObject.active) return;

        if (ssPlayerVehicle.Instance)
        {
            ssPlayerVehicle.Instance.UpdateWinAccelStatus(this, NPCIndex, true);
        }
        if (bVisible)
        {
            bVisible = false;
        }
        // 对象池
        if (delayTime < 0.0f)
        {
            if (IsInWorldCompass())
            {
                selfTransform.GetComponent<ssObjectPool>().Recycle();
            }
            else
            {
                GameObject oldRoot = selfTransform.root.gameObject;
                selfTransform.GetComponent<ssObjectPool>().Recycle();
                GameObjectPool.Instance.Del(ref oldRoot);
            }
        }
        else
        {
            if (IsInWorldCompass())
            {
                gameObject.GetComponent<ssObjectPool>().Recycle(delayTime, false);
            }
            else
            {
                // For a delayed recycle the car is detached first, so releasing the old root at
                // once does not take the still-visible car with it.
                GameObject oldRoot = selfTransform.root.gameObject;
                selfTransform.parent = null;
                selfTransform.GetComponent<ssObjectPool>().Recycle(delayTime, false);
                GameObjectPool.Instance.Del(ref oldRoot);
            }
        }
    }



    private void UpdateOcclusion()
    {
    }

    protected override void Update()
    {
        // in single scene mode, deltaTime is small; skips below leads to no update; hence we need to skip this
        if (Time.deltaTime < 1e-6f || ssGameWorld.IsGameOver) return;

        // The flag makes rock-fall mode schedule this half-second recycle only once.
        if (ssPlayerVehicle.InRockFallMode && !bNormalDestroied && !bPrepareDestroied)
        {
            bPrepareDestroied = true;
            Recycle(0.5f);
        }
        // Destroyed cars and cars with no HP stop here, so they neither move nor keep calling
        // Recycle.
        if (HP <= 0 || bNormalDestroied) return;

        UpdateOcclusion();

        ++UpdateCount;

        base.Update();

        NeedUpdate = Time.frameCount % 3 == updateSeq;
        if (NeedUpdate == true)
        {
            UpdateCompass();
            CheckPlayerVehicleWinAccel(player);
            mCutTester.CheckCutTestByTimeAndDistance();
        }

        // Any car updating without the NPCVehicle tag clears the player's NoCrack flag.
        if(ssPlayerInfo.Instance.NoCrack && !gameObject.CompareTag("NPCVehicle"))
		{
			ssPlayerInfo.Instance.NoCrack = false;
		}

        // Possession is tried only while the player is jumping and within 2 units on both X and Z.
        // This check is a square box in the root's local space, not a radius.
        if (PossessData.CanBePossessed)
        {
            ssPlayerVehicle player = ssPlayerVehicle.Instance;
            Vector3 playerPos = player.Position;
            Vector3 posOfThis = Position;
            if (player.IsJumping)
            {
                if (Mathf.Abs(playerPos.x - posOfThis.x) < 2.0f && Mathf.Abs(playerPos.z - posOfThis.z) < 2.0f)
                {
                    player.TryToPossess(this);
                }
            }
        }

    }

    /// <summary>
    /// Skips the update while the player's win acceleration is held by a different NPC; otherwise
    /// this car refreshes it.
    /// </summary>
    private void CheckPlayerVehicleWinAccel(ssPlayerVehicle player)
    {
        if (player.WinAccelStatus && player.NPCIndex != NPCIndex) return;

        player.UpdateWinAccelStatus(this, NPCIndex);
    }

    /// <summary>
    /// Runs only once per life because both destroy flags are checked. The car is marked as
    /// jumping, and is unlinked from win acceleration before its delayed recycle.
    /// </summary>
    public void DeadZoneDestroy(float delay = 1.0f)
    {
        if (bNormalDestroied || bPrepareDestroied) return;
        IsJumping = true;
        bPrepareDestroied = true;
        ssPlayerVehicle.Instance.UpdateWinAccelStatus(this, NPCIndex, true);
        Recycle(delay);
    }

    /// <summary>
    /// The shared death path. It returns at once for a car that is already destroyed, inactive, or
    /// without config. It then scores player-owned cars, plays an explosion, turns off collision
    /// and the shadow, counts the kill by destroy type, schedules the recycle, and plays a death
    /// animation and an optional fire effect.
    /// </summary>
    public virtual void DestroyNPCCar(float delay = 2.0f, bool NeedFire = false, bool NeedOther = false, DestroyType type = DestroyType.EDT_NORMAL, bool bForceEffect = false)
    {
        if (bNormalDestroied || bPrepareDestroied || !gameObject.active || npcCfg == null) return;
        bNormalDestroied = true;

        if (!bForceEffect)
        {
            if (NeedFire || NeedOther)
            {
                // Keeps effects only with a chance equal to BoostParticleRate. For example, a rate
                // of 0.3 makes the threshold 300, so rolls from 300 to 999 (70%) drop both
                // effects. bForceEffect skips this roll.
                if (UnityEngine.Random.Range(0, 1000) >= ssGFXQuality.Instance.CurSetting.BoostParticleRate * 1000)
                {
                    NeedFire = NeedOther = false;
                }
            }
        }


        if (BPlayerNPC)
        {
            ssScoreMgr mgr = ssScoreMgr.Instance;
            ScoreType scoreType = ScoreType.EST_INVALID;
            float maxSpeed = Velocity.z;
            Vector3 position = Position;
            int destroyDirect = Mathf.Abs(Channel - player.Channel);
            mgr.AddScore(scoreType, maxSpeed, position, destroyDirect, ++player.ComboPassCount, true);
        }

        ssAudioManager.Instance.PlayRandomSound(ref ExplosingSounds);
        ssPlayerVehicle.Instance.UpdateWinAccelStatus(this, NPCIndex, true);

        // stop view
        HP = 0;
        ForceDisableCollision();
        rigidbody.collider.enabled = false;
        FakeShadow.SetActiveRecursively(false);

        if (tempHint != null)
            tempHint.BeDestroy = true;

        // 统计车辆时使用

        if (ssPlayerVehicle.Instance && ssPlayerVehicle.Instance.PossessData != null && ssPlayerVehicle.Instance.PossessData.bPossessNPC)
        {
            GameDataStaticMgr.AddDestroyedCarNumInTruck();
        }

        //统计时间加速里干掉的车
        switch (type)
        {
            case DestroyType.EDT_BIGBOOST:
                GameDataStaticMgr.AddGain(BufferGainType.BGT_NO2_DESTROY_CAR, 1);
                break;
            case DestroyType.EDT_CRAZYRUSH:
                GameDataStaticMgr.AddGain(BufferGainType.BGT_CRAZYRUSH_DESTROY_CAR, 1);
                break;
            case DestroyType.EDT_MACHINEGUN:
                GameDataStaticMgr.AddGain(BufferGainType.BGT_MACHINEGUN_DESTROY_CAR, 1);
                break;
            //增加伤害风暴要销毁的车辆计数
            case DestroyType.EDT_ENERGY_BOMB:
                GameDataStaticMgr.AddGain(BufferGainType.BGT_ENERGYBOMB_DESTROY_CAR, 1);
                break;
            case DestroyType.EDT_LARGER:
                GameDataStaticMgr.AddGain(BufferGainType.BGT_LARGER_TRANS_DESTROY_CAR, 1);
                break;
            case DestroyType.EDT_CONCENTRATE_FIRE:
                if (scorePieceTemplate != null)
                {
                    // Unity's integer Random.Range excludes its upper bound, so with the default
                    // of 3 this spawns 1 or 2 score pieces.
                    int cnt = Random.Range(1, maxScorePieceNum);
                    for (int i = 0; i < cnt; ++i)
                    {
                        if (scorePieceTemplate.pool)
                        {
                            GameObject s = ssGameWorld.Clone(scorePieceTemplate.pool, meshObjTransform.position, meshObjTransform.rotation);
                            if (s)
                            {
                                ssScorePiece scorePiece = s.GetComponent<ssScorePiece>();
                                if (scorePiece)
                                    scorePiece.Init();
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }

        // Energy-bomb kills always recycle after 0.5 s, whatever delay was passed in.
        if (type == DestroyType.EDT_ENERGY_BOMB)
        {//商店被销毁的车在0.5s后销毁
            Recycle(0.5f);
        }
        else
        {//不是被商店销毁的车销毁延迟为传入的参数
            Recycle(delay);
        }


        if (VehicleAnimation)
        {
            // Cars on negative channels play the left-side death animation; a car on channel 0
            // picks a side at random.
            bool bLeft = Channel < 0;
            if (Channel == 0)
            {
                bLeft = UnityEngine.Random.Range(0, 2) == 1;
            }

            PlayAnimation(npcCfg.GetRandomAnim(bLeft, type));
        }

        if (NeedFire)
        {
            // 播放火焰特效
            if (npcCfg.destroyEffects[1] != null && npcCfg.destroyEffects[1].pool != null)
            {
                // The fire effect is cloned under the animated mesh so it follows the falling car,
                // and it returns to its pool after 1.8 s.
                GameObject clone = ssGameWorld.Clone(npcCfg.destroyEffects[1].pool, meshWithAnimTrans);
                if (clone)
                {
                    clone.transform.localPosition = ssUtil.ZeroVect;
                    clone.transform.localEulerAngles = ssUtil.ZeroVect;
                    clone.GetComponent<ssObjectPool>().Recycle(1.8f, false);
                }
            }
        }

        if (dfItem)
        {
            dfItem.OnOwnerDestroy();
        }
    }

    /// <summary>
    /// Clones the first destroy effect at the animated mesh's origin, then reparents it to the main
    /// camera before it returns to its pool after 1.8 s.
    /// </summary>
    private void NpcCarEnergyExplode()
    {
        if (npcCfg != null && npcCfg.destroyEffects[0] != null && npcCfg.destroyEffects[0].pool != null)
        {
            GameObject newExplodeChild = ssGameWorld.Clone(npcCfg.destroyEffects[0].pool, meshWithAnimTrans);
            if (newExplodeChild)
            {
                newExplodeChild.transform.localPosition = ssUtil.ZeroVect;
                newExplodeChild.transform.localEulerAngles = ssUtil.ZeroVect;
                newExplodeChild.transform.parent = ssMainCamera.Instance.transform;
                newExplodeChild.GetComponent<ssObjectPool>().Recycle(1.8f, false);
            }
        }
    }

    /// <summary>
    /// Spawns the first destroy effect at the car's world pose and parents it to the main camera;
    /// it is pooled back after 1.8 s. If there is no camera, the clone is left as it is.
    /// </summary>
    private void NpcCarExplode()
    {
        if (npcCfg != null && npcCfg.destroyEffects[0] != null && npcCfg.destroyEffects[0].pool != null)
        {
            GameObject newExplodeChild = ssGameWorld.Clone(npcCfg.destroyEffects[0].pool, selfTransform.position, selfTransform.rotation);
            if (newExplodeChild && ssMainCamera.Instance != null)
            {
                newExplodeChild.transform.parent = ssMainCamera.Instance.transform;
                newExplodeChild.GetComponent<ssObjectPool>().Recycle(1.8f, false);
            }
        }
    }

    /// <summary>
    /// Returns its argument unchanged, so true gives true and the default gives false.
    /// </summary>
    private bool CanUseParticles(bool bBoostStatus = false)
    {
        if (!bBoostStatus) return false;

        return true;
    }

    /// <summary>
    /// Returns true only when the hit made this car change lanes. Hits from a vehicle with
    /// collision off or in ghost mode are ignored.
    /// </summary>
    public override bool CollidedBy(ssVehicle Vehicle, RaycastHit HitInfo)
    {
        if (!Vehicle.EnableCollision || Vehicle.GhostMode)
            return false;

        Direction direction = GetCollisionDir(HitInfo);

        // Smashing is skipped only when this car can be possessed and the other vehicle is
        // jumping, which leaves that case to the stomp and possession code below.
        if (!CanBePossessed() || (CanBePossessed() && !Vehicle.IsJumping))
        {
            // This car is destroyed when the other vehicle has a shield, protection or No2 boost,
            // or when this car is drifting and the other is not an NPC.
            if (Vehicle.bHasShield || Vehicle.BeProtectedState || Vehicle.No2Mode || (DriftStatus && !Vehicle.IsNPC()))
            {
                bool useParticle = CanUseParticles(Vehicle.No2Mode || DriftStatus);

                if (Vehicle.No2Mode)
                {
                    if (ssPlayerVehicle.Instance.bInBossModeSuperStartJet)
                    {
                        DestroyNPCCar(2.0f, useParticle, useParticle, DestroyType.EDT_CRAZYRUSH);
                    }
                    else
                    {
                        DestroyNPCCar(2.0f, useParticle, useParticle, DestroyType.EDT_BIGBOOST);
                    }
                }
                else
                {
                    if (ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_LARGER_TRANS).Active)
                        DestroyNPCCar(2.0f, useParticle, useParticle, DestroyType.EDT_LARGER);
                    else
                        DestroyNPCCar(2.0f, useParticle, useParticle, DestroyType.EDT_DRIFT);
                }

                if (ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_LARGER_TRANS).Active)
                {
                    scoreMgr.AddScore(ScoreType.EST_DESTROY_LARGER, Vehicle.Velocity.z, selfTransform.position, Math.Abs(Channel - Vehicle.Channel), 1, false);
                }
                else if (Vehicle.No2Mode || direction != Direction.Back || DriftStatus)
                {
                    // A hit while only protected, with no shield, uses up the anti-collision
                    // buffer, except against PresentNPC cars.
                    if (Vehicle.BeProtectedState && !Vehicle.bHasShield && this as PresentNPC == null)
                    {
                        gameWorld.BufferMgr.DeActiveBuffer(EBufferType.EBT_ANTICOLLISION);
                    }
                }

                return false;
            }
        }

        bool bChanged = false;
        // When hit from behind, cars on the outer sub-tracks -2 and 2 move inward. Other cars
        // dodge away from the hitting vehicle's lane change, and pick a side at random if it is
        // going straight.
        if (direction == Direction.Back)
        {
            if (CurrentSubTrack == -2)
            {
                TurnRight();
            }
            else if (CurrentSubTrack == 2)
            {
                TurnLeft();
            }
            else if (Vehicle.TargetSubTrack > Vehicle.CurrentSubTrack)
            {
                TurnLeft();
            }
            else if (Vehicle.TargetSubTrack < Vehicle.CurrentSubTrack)
            {
                TurnRight();
            }
            else
            {
                if (Random.Range(0, 2) == 0)
                    TurnRight();
                else
                    TurnLeft();
            }
            bChanged = true;
        }
        else if (((direction == Direction.Left || direction == Direction.Right) && ssGameWorld.IsInSideTrack(Position.x) != 0)
            || direction == Direction.Bottom)
        {
            // 踩顶
            if (!Vehicle.IsNPC())
            {
                if (direction != Direction.Bottom)
                {
                    DestroyNPCCar(2.0f, false, true);
                }
                else
                {
                    // A hit from below first tries to possess the car and destroys it only when
                    // possession fails.
                    if (!player.TryToPossess(this))
                        DestroyNPCCar(2.0f);
                }

                // Rewards such as combo, mini boost and score follow only when the car ended up
                // flagged destroyed. A top kill is scored only for cars that cannot be possessed.
                if (bNormalDestroied)
                {
                    GameDataStaticMgr.RealComboCount++;
                    ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_MINIBOOST, ssPlayerVehicle.Instance, selfTransform.position);

                    if (direction == Direction.Left || direction == Direction.Right)
                    {
                        scoreMgr.AddScore(ScoreType.EST_SIDEDESTROY, Vehicle.Velocity.z, selfTransform.position, Math.Abs(Channel - Vehicle.Channel), 1, false);
                    }
                    else if(direction == Direction.Bottom && !CanBePossessed())
                    {
                        scoreMgr.AddScore(ScoreType.EST_TOPDESTROY, Vehicle.Velocity.z, selfTransform.position, Math.Abs(Channel - Vehicle.Channel), 1, false);
                    }
                }
            }
        }
        else if (direction == Direction.Left)
        {
            TurnLeft();
            bChanged = true;
        }
        else if (direction == Direction.Right)
        {
            TurnRight();
            bChanged = true;
        }

        return bChanged;
    }

    /// <summary>
    /// Boost explosion. It skips destroyed or possessable cars, and uses the crazy-rush destroy and
    /// score types while the boss super-start jet is active.
    /// </summary>
    public void Explode(ssPlayerVehicle player)
    {
        if (!bNormalDestroied && !CanBePossessed())
        {
            bool useParticle = CanUseParticles(true);
            DestroyType dType = DestroyType.EDT_BIGBOOST;
            ScoreType sType = ScoreType.EST_NO2DESTROY;
            if (ssPlayerVehicle.Instance.bInBossModeSuperStartJet)
            {
                dType = DestroyType.EDT_CRAZYRUSH;
                sType = ScoreType.EST_CRAZYRUSH_DESTROY;
            }

            DestroyNPCCar(2.0f, useParticle, useParticle, dType);
            scoreMgr.AddScore(sType, player.Velocity.z, selfTransform.position, Math.Abs(Channel - player.Channel), 1, false);
        }
    }

    public void HitByMissile()
    {
        if (!bNormalDestroied)
        {
            DestroyNPCCar(2.0f, true, true, DestroyType.EDT_MISSILE);
        }
    }

    /// <summary>
    /// The boom target is not used; this is handled the same as a missile hit.
    /// </summary>
    public void ExplodedByBoomTarget(UnityEngine.Object boomTarget)
    {
        HitByMissile();
    }

    /// <summary>
    /// Does nothing until InitSound has created the shared list.
    /// </summary>
    public static void PlayPassingRandomSound()
    {
        if (PassingSounds != null)
        {
            ssAudioManager.Instance.PlayRandomSound(ref PassingSounds);
        }
    }

    protected override void ProcessControlImpl()
    {
        base.ProcessControlImpl();
    }
    #region drift

    /// <summary>
    /// Starts the corner root motion only from normal mode. The sub-track is mapped to an animation
    /// index by |track - 2|: -2 becomes 4, 0 becomes 2 and 2 becomes 0. The playback rate is 80% of
    /// MaxSpeed divided by NPCDriftSpeed.
    /// </summary>
    public void GotoToDriftMode(float Pos)
    {
        if (ControlMode == EPlayerVehicleControlMode.PVCM_Normal)
        {
            _DriftBehavor = 1;
            _InCorner = true;
            ControlMode = EPlayerVehicleControlMode.PVCM_Drift;
            CreateCornerRoot();
            DriftTrack = CurrentSubTrack;
            DriftTrack = Mathf.Abs(DriftTrack - 2);
            rootMotion.EnableAnim(DriftCfg.NPCVehicleDriftAnimName[DriftTrack]);
            rootMotion.Play(MaxSpeed * 0.8f / DriftCfg.NPCDriftSpeed, Pos);
        }
    }

    protected override bool ProcessSpecialTrigger(Transform Trigger, ref float MoveDelta)
    {

        // Reports the trigger as handled even when the car is already drifting. In normal mode it
        // snaps the car to the start point of its closest lane's animation and zeroes the
        // remaining move, so the root motion fully takes over the movement.
        if (Trigger.name == "SpeedUpOutTrigger")
        {
            if (ControlMode == EPlayerVehicleControlMode.PVCM_Normal)
            {
                _InCorner = true;
                _DriftBehavor = 1;
                ControlMode = EPlayerVehicleControlMode.PVCM_Drift;
                CreateCornerRoot();
                DriftTrack = ClosestSubTrack;
                DriftTrack = Mathf.Abs(DriftTrack - 2);
                MoveDelta = 0.0f;
                selfTransform.position = DriftCfg.animStarters[DriftTrack].transform.position;
                rootMotion.EnableAnim(DriftCfg.NPCVehicleDriftAnimName[DriftTrack]);
                rootMotion.Play(10.0f / DriftCfg.NPCDriftSpeed, 0.0f);
            }

            return true;
        }

        return base.ProcessSpecialTrigger(Trigger, ref MoveDelta);
    }

    /// <summary>
    /// After a drift, the car goes back to normal control under its own pooled root, aligned with
    /// the track's corner root. UpdateCompass later moves it back onto a tile once that root
    /// reaches the compass.
    /// </summary>
    public override void OnRootMotionEnd()
    {
        if (enabled)
        {
            _InCorner = true;
            _DriftBehavor = 2;
            ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
            GameObject rootTemp = GameObjectPool.Instance.Allocate("Compass" + GetInstanceID());
            rootTemp.transform.position = ssTrackManager.Instance.CornerRoot.transform.position;
            rootTemp.transform.eulerAngles = ssTrackManager.Instance.CornerRoot.transform.eulerAngles;
            selfTransform.parent = rootTemp.transform;
            base.OnRootMotionEnd();
        }
    }
    /// <summary>
    /// Returns no movement while a car spawned off the compass waits for its tile, or while the
    /// player boosts.
    /// </summary>
    protected override Vector3 CalcMoveDelta(ref bool bMoved)
    {
        if (mNonCompassCreateDisableMove
            || (player.No2Mode && StopMoveWhenPlayerBoost))
        {
            bMoved = false;
            return ssUtil.ZeroVect;
        }
        return base.CalcMoveDelta(ref bMoved);
    }
    #endregion drift

    #region possess
    /// <summary>
    /// Marks the car destroyed so Update stops, then recycles it. Cars that cannot be possessed are
    /// left untouched.
    /// </summary>
    public virtual void OnPossessed()
    {
        if (PossessData.CanBePossessed)
        {
            bNormalDestroied = true;
            Recycle();
        }
    }

    public bool CanBePossessed()
    {
        // All four must hold: active, not destroyed, not pending destruction, and possessable in
        // its data.
        return gameObject.active && !bNormalDestroied && !bPrepareDestroied && PossessData.CanBePossessed;
    }

    #endregion possess

    #region Unity MB Functions
    protected override void OnBecameVisible()
    {
        base.OnBecameVisible();
    }
    protected override void OnBecameInvisible()
    {
        base.OnBecameInvisible();
    }

    protected override void Awake()
    {
        base.Awake();

        if (scorePieceTemplate != null)
        {
            scorePieceTemplate.Init();
        }

    }
    #endregion Unity MB Functions

    /// <summary>
    /// Damage is truncated to an int for Beharmed, so 12.9 counts as 12. The original float is
    /// returned no matter what the base returns.
    /// </summary>
    public override float ApplyDamage(float _damage, GameObject _killer, DamageType bType)
    {
        Beharmed((int)_damage, DestroyType.EDT_NORMAL);

        base.ApplyDamage(_damage, _killer, bType);
        return _damage;
    }

    /// <summary>
    /// Used by DestroyNPCCar for concentrated-fire kills. Awake initializes it and OnDestroy clears
    /// it.
    /// </summary>
    public PrefabCfg scorePieceTemplate;
    /// <summary>
    /// Upper bound (exclusive) of Random.Range(1, maxScorePieceNum) in DestroyNPCCar; the default
    /// of 3 yields 1 or 2 pieces.
    /// </summary>
    public int maxScorePieceNum = 3;

    /// <summary>
    /// Notified through OnOwnerDestroy when this car is destroyed.
    /// </summary>
    public dfPickupItem dfItem;

    /// <summary>
    /// Only road-block items react when an NPC drives over them; null items and other item types
    /// are ignored.
    /// </summary>
    protected override void PickupdfItem(dfPickupItem _dfItem)
    {
        if (_dfItem != null)
        {
            if (_dfItem is dfRoadBlockItem)
            {
                (_dfItem as dfRoadBlockItem).PickedUpByNpc(this);
            }
        }
    }
}
