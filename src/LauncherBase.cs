using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One weapon on its socket. While its owner keeps launching, it fires copies of the bullet prefab
/// from every muzzle (BulletOuter) at the fire rate of its FlightModeWeaponLevel row, iBulletNum
/// bullets per muzzle and shot, spread by SpreadAngle. A HoldBulet weapon (a laser) keeps one
/// bullet on each muzzle while it fires and lets them go when it ceases fire. Bullets of an enemy
/// mecha aim at the player and hit the player's group; all others fly ahead and hit enemies.
/// </summary>
public class LauncherBase : MonoBehaviour
{
    private const CollisionBehaviour.EColliderGroup EnemyTargetMask = CollisionBehaviour.EColliderGroup.EnemyMecha
        | CollisionBehaviour.EColliderGroup.EnemyStar
        | CollisionBehaviour.EColliderGroup.NpcVehicle
        | CollisionBehaviour.EColliderGroup.DestroyableObstacle;
    private const CollisionBehaviour.EColliderGroup PlayerTargetMask = CollisionBehaviour.EColliderGroup.Mecha;

    /// <summary>
    /// Resource path of the bullet prefab; it carries an ssObjectPool, a BulletBase and a DamageBase.
    /// </summary>
    public string BulletPrefab = "";
    public DamageType damageType = DamageType.BULLET_MINIGUN;
    public bool HoldBulet = false;
    public float SpreadAngle = 5.0f;
    public Transform[] BulletOuter = new Transform[0];
    public GameObject[] Parts = new GameObject[0];
    /// <summary>
    /// Moved onto the show socket: the part of the weapon that is seen on the craft.
    /// </summary>
    public GameObject ShowPart = null;
    public Transform WarningPoint = null;

    [NonSerialized]
    public uint dwWeaponID = 0;
    [NonSerialized]
    public bool UIMode = false;

    private GameObject mOwner = null;
    private bool bEnemyOwner = false;
    private SSRes.FlightModeWeaponLevel mLevelData = null;
    private ssObjectPool mBulletPool = null;
    private List<Transform> mOuters = new List<Transform>();
    private List<GameObject> mParts = new List<GameObject>();
    private List<BulletBase> mHeldBullets = new List<BulletBase>();
    private Vector3 mOwnerSpeed = Vector3.zero;
    private float mFireCD = 0.0f;
    private bool bShowed = false;
    private bool bShowPartMoved = false;

    public bool IsShowed
    {
        get { return bShowed; }
    }

    public void Init(GameObject owner, uint weaponID, uint level, Transform showSocket)
    {
        mOwner = owner;
        dwWeaponID = weaponID;
        bEnemyOwner = (owner != null && owner.GetComponent<dfEnemyMecha>() != null);

        mOuters.Clear();
        if (BulletOuter != null)
        {
            mOuters.AddRange(BulletOuter);
        }
        if (mOuters.Count == 0)
        {
            mOuters.Add(transform);
        }
        mParts.Clear();
        if (Parts != null)
        {
            mParts.AddRange(Parts);
        }
        if (ShowPart != null)
        {
            mParts.Add(ShowPart);
            if (showSocket != null)
            {
                Transform t = ShowPart.transform;
                t.parent = showSocket;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                bShowPartMoved = true;
            }
        }

        GameObject bullet = string.IsNullOrEmpty(BulletPrefab) ? null : Resources.Load(BulletPrefab) as GameObject;
        mBulletPool = (bullet != null) ? bullet.GetComponent<ssObjectPool>() : null;

        SetLevel(level);
        Hide();
    }

    public void SetLevel(uint level)
    {
        mLevelData = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(dwWeaponID, level);
        for (int i = 0; i < mHeldBullets.Count; ++i)
        {
            mHeldBullets[i].SetBulletLevel(mLevelData);
        }
    }

    public void SetOwnerSpeed(Vector3 speed)
    {
        mOwnerSpeed = speed;
    }

    public void Show()
    {
        SetPartsActive(true);
        bShowed = true;
    }

    public void Hide()
    {
        CeaseFire();
        SetPartsActive(false);
        bShowed = false;
    }

    void SetPartsActive(bool active)
    {
        for (int i = 0; i < mParts.Count; ++i)
        {
            if (mParts[i] != null)
            {
                mParts[i].SetActiveRecursively(active);
            }
        }
    }

    public void AddExtraParts(Transform[] ExtraParts)
    {
        if (ExtraParts == null)
        {
            return;
        }
        for (int i = 0; i < ExtraParts.Length; ++i)
        {
            if (ExtraParts[i] != null && !mParts.Contains(ExtraParts[i].gameObject))
            {
                mParts.Add(ExtraParts[i].gameObject);
                ExtraParts[i].gameObject.SetActiveRecursively(bShowed);
            }
        }
    }

    public void AddExtraBulletOuter(Transform[] ExtraBulletOuter)
    {
        if (ExtraBulletOuter == null)
        {
            return;
        }
        for (int i = 0; i < ExtraBulletOuter.Length; ++i)
        {
            if (ExtraBulletOuter[i] != null && !mOuters.Contains(ExtraBulletOuter[i]))
            {
                mOuters.Add(ExtraBulletOuter[i]);
            }
        }
    }

    public Vector3 GetWarningPos()
    {
        return (WarningPoint != null) ? WarningPoint.position : mOuters[0].position;
    }

    /// <summary>
    /// Called every frame the weapon should fire.
    /// </summary>
    public void Launch()
    {
        if (mBulletPool == null || mLevelData == null)
        {
            return;
        }

        if (HoldBulet)
        {
            // Bullets that ended on their own (out of range) are dropped from the held list.
            for (int i = mHeldBullets.Count - 1; i >= 0; --i)
            {
                if (mHeldBullets[i] == null || !mHeldBullets[i].gameObject.active)
                {
                    mHeldBullets.RemoveAt(i);
                }
            }
            if (mHeldBullets.Count == 0)
            {
                for (int i = 0; i < mOuters.Count; ++i)
                {
                    BulletBase held = Fire(mOuters[i], AimRotation(mOuters[i]));
                    if (held != null)
                    {
                        Transform t = held.transform;
                        t.parent = mOuters[i];
                        t.localPosition = Vector3.zero;
                        mHeldBullets.Add(held);
                    }
                }
            }
            return;
        }

        if (mFireCD > 0.0f)
        {
            mFireCD -= Time.deltaTime;
            return;
        }
        mFireCD = (mLevelData.fFireRate > 0.0f) ? 1.0f / mLevelData.fFireRate : 1.0f;

        int bulletNum = Mathf.Max(1, mLevelData.iBulletNum);
        for (int i = 0; i < mOuters.Count; ++i)
        {
            Quaternion aim = AimRotation(mOuters[i]);
            for (int j = 0; j < bulletNum; ++j)
            {
                // Spread symmetrically, e.g. three bullets go at -5, 0 and +5 degrees.
                float angle = (j - (bulletNum - 1) * 0.5f) * SpreadAngle;
                Fire(mOuters[i], aim * Quaternion.Euler(0.0f, angle, 0.0f));
            }
        }
    }

    public void CeaseFire()
    {
        for (int i = 0; i < mHeldBullets.Count; ++i)
        {
            BulletBase held = mHeldBullets[i];
            if (held != null && held.gameObject.active)
            {
                held.transform.parent = null;
                held.Recycle();
            }
        }
        mHeldBullets.Clear();
    }

    /// <summary>
    /// Lets go of held bullets and takes the show part, which lives on another socket, along.
    /// </summary>
    public void Release()
    {
        CeaseFire();
        if (bShowPartMoved && ShowPart != null)
        {
            Destroy(ShowPart);
        }
    }

    Quaternion AimRotation(Transform outer)
    {
        if (bEnemyOwner && ssPlayerVehicle.Instance != null)
        {
            Vector3 dir = ssPlayerVehicle.Instance.CachedTM.position - outer.position;
            if (dir.sqrMagnitude > 0.0001f)
            {
                return Quaternion.LookRotation(dir);
            }
        }
        return outer.rotation;
    }

    BulletBase Fire(Transform outer, Quaternion rotation)
    {
        GameObject go = mBulletPool.Alloc(outer.position, rotation);
        BulletBase bullet = (go != null) ? go.GetComponent<BulletBase>() : null;
        if (bullet == null)
        {
            return null;
        }
        bullet.Owner = mOwner;
        bullet.launcher = this;
        bullet.damageType = damageType;
        bullet.OwnerSpeed = mOwnerSpeed;
        if (bullet.damageBase != null)
        {
            bullet.damageBase.Owner = mOwner;
            bullet.damageBase.MoveSweepGroupMask = bEnemyOwner ? PlayerTargetMask : EnemyTargetMask;
        }
        bullet.SetBulletLevel(mLevelData);
        return bullet;
    }
}
