/*
 * Moves a pooled bullet each frame along its forward axis, at a speed read from a private copy of
 * a CurveCfg plus the owner's speed. It calls Recycle when the bullet's time runs out, when it
 * gets too far from its owner, or when it touches the ground at height zero. Awake wraps the
 * inspector life values. Init then caches the sibling bullet and damage components and attaches a
 * visual "BulletShow" child taken from a pool. SetBulletLevel updates the damage and, when the
 * show level changes, swaps that visual pool; these pools are cached per resource path in a static
 * dictionary shared by all bullets until ReleaseRes empties it. TargetData lets a list of
 * candidates be sorted by distance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BulletBase : MonoBehaviour
{
    /// <summary>
    /// LifeDistance and LifeTime are copied into FloatCrypto wrappers only once, in Awake; after
    /// that, changing these fields has no effect, so runtime changes must go through _LifeDistance
    /// and _LifeTime.
    /// </summary>
    public float LifeDistance = 100;
    public float LifeTime = 10;

    /// <summary>
    /// 表示子弹飞着
    /// </summary>
    public ssObjectPool BulletShow;

    /// <summary>
    /// Both wrappers are created in Awake, so the properties below must not be read before Awake
    /// has run.
    /// </summary>
    FloatCrypto _cryptoLifeDistance;
    FloatCrypto _cryptoLifeTime;

    /// <summary>
    /// This is the distance from the Owner's current position beyond which Update calls Recycle.
    /// </summary>
    [HideInInspector]
    public float _LifeDistance
    {
        get
        {
            return _cryptoLifeDistance.Value;
        }
        set
        {
            _cryptoLifeDistance.Value = value;
        }
    }
    /// <summary>
    /// Seconds a freshly enabled bullet may live; OnEnable copies it into the _curLifeTime
    /// countdown.
    /// </summary>
    [HideInInspector]
    public float _LifeTime
    {
        get
        {
            return _cryptoLifeTime.Value;
        }
        set
        {
            _cryptoLifeTime.Value = value;
        }
    }

    /// <summary>
    /// This is a template only: Init clones it, so each bullet has its own curve that OnEnable can
    /// reset. Without it the clone is never made and GetSpeed returns zero, so the bullet does not
    /// move by itself.
    /// </summary>
    public CurveCfg SpeedCurve = null;
    public bool BlockByGround = true;
    public bool ExplodeOnHitGround = true;
    /// <summary>
    /// When true, Recycle activates the DamageBase at the bullet's pose instead of calling
    /// DoRecycle.
    /// </summary>
    public bool ExplodeOnRecycle = false;

    /// <summary>
    /// Added to the curve speed in GetSpeed, so the bullet carries the motion of whatever fired it.
    /// </summary>
    [HideInInspector]
    public Vector3 OwnerSpeed = new Vector3(0, 0, 0);
    /// <summary>
    /// Set once the bullet reaches y = 0. It makes GetSpeed return zero and stops further ground
    /// handling until OnEnable clears it.
    /// </summary>
    [HideInInspector]
    public bool BlockedByGround = false;

    [HideInInspector]
    public GameObject Owner;  //bullet 's owner

    [HideInInspector]
    public DamageType damageType;

    [HideInInspector]
    public LauncherBase launcher;
    protected Transform _CachedTM;



    /// <summary>
    /// Init fills these with GetComponent on this same object, so each one is null when that
    /// component is absent. damageBase and pool are used without null checks, so bullet objects
    /// need both.
    /// </summary>
    [HideInInspector]
    public BulletBase bulletBase;
    [HideInInspector]
    public BulletLaser bulletLaser;
    [HideInInspector]
    public BulletTrack bulletTrack;
    [HideInInspector]
    public BulletMine bulletMine;
    [HideInInspector]
    public DamageBase damageBase;
    [HideInInspector]
    public DamageExplosive damageExplosive;
    [HideInInspector]
    public DamageSick damageSick;
    [HideInInspector]
    public DamageSplash damageSplash;
    [HideInInspector]
    public ssObjectPool pool;


    /// <summary>
    /// Only seeds the wrapper in Awake; the live countdown is _curLifeTime.
    /// </summary>
    float curLifeTime;
    private FloatCrypto _cryptoCurLifeTime;

    [HideInInspector]
    float _curLifeTime
    {
        get
        {
            return _cryptoCurLifeTime.Value;
        }
        set
        {
            _cryptoCurLifeTime.Value = value;
        }
    }
    /// <summary>
    /// The per-bullet clone of SpeedCurve, made in Init and parented to this transform.
    /// </summary>
    CurveCfg SpeedCurveInstance;

    /// <summary>
    /// Lets DoRecycle release the object to its pool at most once per enable cycle; OnEnable sets
    /// it back to true.
    /// </summary>
    bool bAlive = true;

    /// <summary>
    /// Keyed by the show resource path, so each show prefab is instantiated once and its pool is
    /// shared by every bullet that asks for the same path.
    /// </summary>
    private static Dictionary<string, ssObjectPool> BulletShowPools = new Dictionary<string, ssObjectPool>();

    /// <summary>
    /// Counts enabled bullets across all instances: OnEnable adds one and OnDisable removes one.
    /// MaxActiveBulletNum keeps the highest count seen.
    /// </summary>
    private static int AcitveBulletNum = 0;
    private static int MaxActiveBulletNum = 0;

    /// <summary>
    /// Caches the transform on first use.
    /// </summary>
    public Transform CachedTM
    {
        get
        {
            if (_CachedTM == null)
            {
                _CachedTM = transform;
            }
            return _CachedTM;
        }
    }

    /// <summary>
    /// Runs each time the pool reuses the object: the bullet becomes alive again, its curve
    /// restarts, the ground block clears and the life countdown refills. Going above 101 active
    /// bullets only logs an error; the bullet still runs.
    /// </summary>
    void OnEnable()
    {
        bAlive = true;
        if (SpeedCurveInstance != null)
        {
            SpeedCurveInstance.Reset();
        }
        BlockedByGround = false;
        this._curLifeTime = this._LifeTime;

        AcitveBulletNum++;
        if (AcitveBulletNum > 101)
        {
            UnityEngine.Debug.LogError("Active bullet  number larger than 101 ");
        }
        MaxActiveBulletNum = Mathf.Max(MaxActiveBulletNum, AcitveBulletNum);
    }
    void OnDisable()
    {
        AcitveBulletNum--;
    }

    /// <summary>
    /// Recycles every cached show pool and empties the cache, so the next CreateBulletShow
    /// instantiates its resource again.
    /// </summary>
    public static void ReleaseRes()
    {
        foreach (ssObjectPool pool in BulletShowPools.Values)
        {
            pool.Recycle();
        }
        BulletShowPools.Clear();
    }
    /// <summary>
    /// Gets the show path from the player profile by weapon ID and show level, turns the UTF-8
    /// bytes into a string, and reuses the cached pool or instantiates the resource and takes its
    /// ssObjectPool. It returns null for null level data, a missing path, a failed instantiation or
    /// a missing pool component. A cache entry holding null is created again.
    /// </summary>
    ssObjectPool CreateBulletShow(SSRes.FlightModeWeaponLevel levelData)
    {
        if (levelData == null)
        {
            return null;
        }
        byte[] bulletShowPath = ssPlayerProfile.Instance.GetFlightModeWeaponBulletShow(levelData.dwWeaponID, levelData.dwBulletShowLevel);
        if (bulletShowPath != null)
        {
            string showResPath = StringUtility.UTF8BytesToString(ref bulletShowPath);
            bool bFind = false;
            ssObjectPool objPool = null;
            if (BulletShowPools.ContainsKey(showResPath))
            {
                objPool = BulletShowPools[showResPath];
                if (objPool != null)
                {
                    bFind = true;
                }
            }
            if (!bFind)
            {
                GameObject newObj = ssUtil.InstantiateResource(showResPath);
                if (newObj != null)
                {
                    objPool = newObj.GetComponent<ssObjectPool>();
                    if (objPool != null)
                    {
                        // The template object is deactivated before it is cached, so only the
                        // copies allocated from it are shown.
                        objPool.gameObject.SetActiveRecursively(false);
                        BulletShowPools[showResPath] = objPool;
                        ssUtil.CheckAutoRecycle(objPool);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("ssObjectPool of BulletShow not found, weaponID:" + levelData.dwWeaponID + " showLevel:" + levelData.dwBulletShowLevel);
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("BulletShow not found, weaponID:" + levelData.dwWeaponID + "showLevel:" + levelData.dwBulletShowLevel);
                }
            }
            return objPool;
        }
        return null;
    }

    void Awake()
    {
        // These must exist before OnEnable reads _LifeTime; Unity calls Awake before OnEnable on
        // the same object.
        _cryptoLifeDistance = new FloatCrypto(LifeDistance);
        _cryptoLifeTime = new FloatCrypto(LifeTime);

        _cryptoCurLifeTime = new FloatCrypto(curLifeTime);

        Init();
    }
    /// <summary>
    /// Public and may be called again. It recycles any current "BulletShow" child, attaches a new
    /// one from BulletShow, then clones the speed curve. If SpeedCurve is null it logs an error and
    /// stops before the clone.
    /// </summary>
    public void Init()
    {
        bulletBase = GetComponent<BulletBase>();
        bulletLaser = GetComponent<BulletLaser>();
        bulletTrack = GetComponent<BulletTrack>();
        bulletMine = GetComponent<BulletMine>();
        damageBase = GetComponent<DamageBase>();
        damageExplosive = GetComponent<DamageExplosive>();
        damageSick = GetComponent<DamageSick>();
        damageSplash = GetComponent<DamageSplash>();
        pool = GetComponent<ssObjectPool>();
        ssUtil.CheckAutoRecycle(pool);

        InitBulletShow();

        if (SpeedCurve == null)
        {
            Debug.LogError("curve cfg is missing");
            return;
        }
        SpeedCurveInstance = Instantiate(SpeedCurve) as CurveCfg;
        // The clone is parented to the bullet, so it follows the bullet's active state.
        SpeedCurveInstance.transform.parent = transform;
    }

    SSRes.FlightModeWeaponLevel LevelData = null;
    /// <summary>
    /// When the weapon ID and level both match the stored data, nothing changes. Null clears
    /// LevelData but keeps the current damage and show. Otherwise the damage is updated, and the
    /// show is reloaded only when dwBulletShowLevel differs from the stored one. For example, going
    /// from level 2 to level 3 with the same show level 1 changes only the damage.
    /// </summary>
    public void SetBulletLevel(SSRes.FlightModeWeaponLevel levelData)
    {
        if (levelData != null && LevelData != null && LevelData.dwWeaponID == levelData.dwWeaponID && LevelData.dwLevel == levelData.dwLevel)
        {
            return;
        }
        if (levelData == null)
        {
            this.LevelData = null;
            return;
        }

        //更新伤害
        damageBase._Damage = levelData.fDamage;

        if (this.LevelData != null && this.LevelData.dwBulletShowLevel == levelData.dwBulletShowLevel)
        {
            this.LevelData = levelData;
            return;
        }
        this.LevelData = levelData;
        //加载子弹飞行显示资源
        ssObjectPool newBulletShow = CreateBulletShow(levelData);
        // If no pool is found the current show stays in place. The error is logged only when there
        // is no show at all or the show level is above 1, so level 1 can fall back on the
        // inspector show.
        if (newBulletShow != null)
        {
            if (BulletShow)
            {
                BulletShow.Recycle();
            }
            BulletShow = newBulletShow;
            InitBulletShow();
        }
        else
        {
            if (BulletShow == null || levelData.dwBulletShowLevel > 1)
            {
                Debug.LogError("BulletShow of WeaponID " + levelData.dwWeaponID + " ,levelID " + levelData.dwBulletShowLevel + " config error");
            }
        }
    }

    public ssObjectPool GetBulletShow()
    {
        return BulletShow;
    }

    /// <summary>
    /// Maps each show child whose name holds "ChildType_&lt;n&gt;" to n, the percentage weight used
    /// by SwitchBulletShowChildType.
    /// </summary>
    Dictionary<Transform, int> BulletShowChildsType = new Dictionary<Transform, int>();
    void InitBulletShowChildsType(GameObject newBulletShow)
    {
        BulletShowChildsType.Clear();
        if (newBulletShow)
        {
            string typePrefix = "ChildType_";
            int prefixLen = typePrefix.Length;
            for (int i = 0; i < newBulletShow.transform.childCount; i++)
            {
                Transform childTrm = newBulletShow.transform.GetChild(i);
                if (childTrm)
                {
                    string childName = childTrm.name;
                    // For example, a child named "Fire_ChildType_30" gets weight 30; a child whose
                    // name has text after the prefix that is not an integer is left out.
                    int typePreIndex = childName.IndexOf(typePrefix);

                    if (typePreIndex >= 0)
                    {
                        string strChildType = childName.Substring(typePreIndex + prefixLen);
                        int typeProbability = 0; //显示概率
                        if (int.TryParse(strChildType, out typeProbability))
                        {
                            BulletShowChildsType[childTrm] = typeProbability;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    ///  随机选择bulletshow显示类型
    /// </summary>
    public void SwitchBulletShowChildType()
    {
        if (BulletShowChildsType.Count > 0)
        {            
            // Draws a number from 0 to 99 and walks the children in dictionary order, adding up
            // their weights. The child whose range [previous total, running total) holds the draw
            // is shown. With weights 30, 50 and 20 and a draw of 45, the second child (30–79) is
            // shown. If the last child is reached and none has been shown yet, the last child is
            // shown. So with weights 30 and 20, a draw of 70 shows the second child.
            int randNum = UnityEngine.Random.Range(0, 100);
            int total_probability = 0;
            int valuable_probability = 0;
            int count = 0;
            bool bShown = false;
            foreach (KeyValuePair<Transform, int> keyValue in BulletShowChildsType)
            {
                valuable_probability += keyValue.Value;
                if (total_probability <= randNum && randNum < valuable_probability
                    || (!bShown && count == BulletShowChildsType.Count - 1))
                {
                    ssUtil.SetVisible(keyValue.Key.gameObject, true);
                    bShown = true;
                }
                else
                {
                    ssUtil.SetVisible(keyValue.Key.gameObject, false);
                }
                total_probability = valuable_probability;
                count ++;

            }
        }
    }

    /// <summary>
    /// Replaces the "BulletShow" child with one allocated from the show pool at the bullet's pose
    /// and reads its child types. It then sizes the DamageBase colliders to the show's
    /// FakeColiderBox colliders, and finally re-inits the laser and track parts.
    /// </summary>
    public void InitBulletShow()
    {
        Transform bulletShow = gameObject.transform.FindChild("BulletShow");
        if (bulletShow != null)
        {
            ssObjectPool pool = bulletShow.gameObject.GetComponent<ssObjectPool>();
            if (pool)
            {
                // Unparented before recycling, so the old show does not stay under this bullet.
                pool.transform.parent = null;
                pool.Recycle();
            }
        }
        ssObjectPool objPool = GetBulletShow();
        if (objPool != null)
        {
            GameObject newbulletshow = objPool.Alloc(transform.position, transform.rotation);

            // This is the name FindChild looks for on the next call, which is how the old show
            // gets found and recycled.
            newbulletshow.transform.name = "BulletShow";
            newbulletshow.transform.parent = transform;
            InitBulletShowChildsType(newbulletshow);
            //根据BulletShow扩展碰撞盒
            if (damageBase.ColliderArray.Length > 0)
            {
                FakeColiderBox fakeColider = newbulletshow.GetComponent<FakeColiderBox>();
                if (fakeColider != null)
                {
                    if (fakeColider.ColliderArray.Length > 0)
                    {
                        //根据fakeColider的大小扩展碰撞盒，以处理多个碰撞盒的造型
                        int oldSize = damageBase.ColliderArray.Length;
                        int idt = fakeColider.ColliderArray.Length;
                        Array.Resize(ref damageBase.ColliderArray,  idt);

                        //初始化扩展的碰撞盒
                        for (int i = oldSize; i < idt; i++)
                        {
                            damageBase.ColliderArray[i] = damageBase.ColliderArray[0];
                        }
                        //更新碰撞盒信息
                        for (int i = 0; i < idt; i++)
                        {
                            damageBase.ColliderArray[i].Extent = fakeColider.ColliderArray[i].Extent;
                            damageBase.ColliderArray[i].Offset = fakeColider.ColliderArray[i].Offset;
                        }

                        fakeColider.ShowFakeCollider = false;
                    }
                }
            }
            else
            {
                Debug.LogError("ColliderArray of DamageBase with WeaponID " + LevelData.dwWeaponID + "not config");
            }
        }

        if (bulletLaser)
        {
            bulletLaser.Init();
        }
        if (bulletTrack)
        {
            bulletTrack.Init();
        }
    }
    
    /// <summary>
    /// Returns forward × the current curve value + OwnerSpeed. It returns zero when there is no
    /// curve instance or once the bullet is ground-blocked.
    /// </summary>
    public Vector3 GetSpeed()
    {
        if (SpeedCurveInstance)
        {
            Vector3 speed = CachedTM.forward * SpeedCurveInstance.GetValue() + OwnerSpeed;
            if (BlockedByGround)
            {
                return Vector3.zero;
            }
            return speed;
        }
        return Vector3.zero;
    }

    // Update is called once per frame
    protected void Update()
    {
        // The position is not advanced while the launcher holds the bullet.
        if (launcher && launcher.HoldBulet)
        {
        }
        else
        {
            Vector3 next = CachedTM.position + GetSpeed() * Time.deltaTime;
            transform.position = next;
        }




        // The ground at y = 0 is handled once per enable: the bullet is clamped to it, then a mine
        // reacts, or the damage goes off, or the bullet is recycled. BlockedByGround is set after
        // that branch.
        if (BlockByGround && !BlockedByGround)
        {
            if (transform.position.y <= 0)
            {
                Vector3 p = transform.position;
                p.y = 0;
                transform.position = p;
                if (bulletBase.bulletMine)
                {
                    bulletBase.bulletMine.OnHitGround();
                }
                else if (ExplodeOnHitGround)
                {
                    damageBase.Active(null, transform.position, transform.rotation);
                }
                else
                {
                    DoRecycle();
                }
                BlockedByGround = true;

            }
        }

        // A laser bullet's lifetime does not count down while its launcher holds it.
        if (bulletLaser == null || (bulletLaser && !launcher.HoldBulet))
        {
            if (_curLifeTime > 0)
            {
                _curLifeTime -= Time.deltaTime;
            }
            // Once the countdown reaches zero, Recycle runs every frame; bAlive in DoRecycle keeps
            // the pool release to one call.
            if (_curLifeTime <= 0)
            {
                Recycle();
            }
        }




        // The distance is measured from where the owner is now, not from the launch point.
        if (Owner)
        {
            //如果Bullet在距离上大于_LifeDistance，那么回收/销毁Bullet。

            if ((CachedTM.position - Owner.transform.position).magnitude > _LifeDistance)
            {
                Recycle();
            }
        }
        // Runs last, so the colliders match the position this frame ended with.
        damageBase.SyncAllColliders();
    }

    /// <summary>
    /// A mine is notified first. With ExplodeOnRecycle the damage is activated at the current pose
    /// and DoRecycle is not called here.
    /// </summary>
    public void Recycle()
    {

        if (bulletMine)
        {
            bulletMine.OnRecycle();
        }
        if (ExplodeOnRecycle)
        {
            damageBase.Active(null, transform.position, transform.rotation);
            return;
        }
        else
        {
            DoRecycle();
        }
    }

    /// <summary>
    /// Only the first call after an enable reaches pool.Recycle.
    /// </summary>
    public void DoRecycle()
    {
        if (bAlive)
        {
            pool.Recycle();
            bAlive = false;
        }
    }
}

/// <summary>
/// Compares by dis in ascending order, so a non-generic sort puts the nearest target first; pos
/// plays no part. Comparing with an object that is not a TargetData throws InvalidCastException
/// from the cast.
/// </summary>
public class TargetData : IComparable
{
    public float dis;
    public Vector3 pos;
    int IComparable.CompareTo(System.Object obj)
    {
        TargetData targetData = (TargetData)obj;
        if (this.dis < targetData.dis)
        {
            return -1;
        }
        if (this.dis > targetData.dis)
        {
            return 1;
        }
        return 0;
    }
}
