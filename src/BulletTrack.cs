/*
 * Steers a homing bullet and draws its trail. SeekTarget runs every TimeToLock seconds and picks a
 * target from a sphere query. UpdateTrack turns the bullet toward that target, or toward
 * ForceLockPos, with random yaw noise, and drops the lock when the bullet faces too far away. The
 * trail is a ring buffer of positions sampled every RecordPeriod and shifted by the owner's speed
 * each frame. It is drawn on the child LineRenderer with the live position as the last point.
 * Start sizes the buffer and Init finds the line.
 */
using UnityEngine;
using System;

public class BulletTrack : MonoBehaviour
{
    public int VertexCount = 10;
    public float RecordPeriod = 0.333f;

    public bool EnableTrack = true;
    public float AimSpeed = 5;

    public float Noise = 60;
    public float TargetLockDirection = 0.2f;
    public float TargetLockDirectionBoss = 0.2f;
    public bool ExplodeWhenUnlock = true;

    public float DistanceLock = 200;
    public float TimeToLock = 0.3f;
    public float AimDirection = 0.2f;
    public float AimDirectionBoss = 0.2f;

    [HideInInspector]
    public GameObject Target = null;
    [HideInInspector]
    public bool ForceLockPosSeted = false;
    [HideInInspector]
    public Vector3 ForceLockPos = new Vector3(0, 0, 0);

    /// <summary>
    /// Ring buffer of sampled positions. CurVertexIndex is the newest slot, and CurVertexCount is
    /// how many slots hold data, up to VertexCount.
    /// </summary>
    Vector3[] TrailPoses = new Vector3[0];
    int CurVertexIndex = -1;
    float CurLifeTime = 0;
    LineRenderer line = null;
    int CurVertexCount = 0;
    float NextRecordTime = 0;
    float timetolockcount = 0;
    BulletBase bulletBase = null;

    dfEnemyBoss TargetBoss = null;

    /// <summary>
    /// Empties the ring buffer. An index of -1 makes the next record land in slot 0.
    /// </summary>
    private void ClearTrail()
    {
        CurVertexIndex = -1;
        CurVertexCount = 0;
        if (line)
        {
            line.SetVertexCount(0);
        }
    }

    /// <summary>
    /// A pooled bullet is re-enabled on reuse, so its trail, age and forced lock are reset here.
    /// </summary>
    void OnEnable()
    {
        ClearTrail();
        CurLifeTime = 0;

        ForceLockPosSeted = false;
        ForceLockPos = Vector3.zero;
    }

    void Start()
    {
        Array.Resize(ref TrailPoses, VertexCount);
        bulletBase = GetComponent<BulletBase>();
    }

    public void Init()
    {
        line = GetComponentInChildren<LineRenderer>();
        ClearTrail();       
    }

    /// <summary>
    /// Walks the filled slots from newest to oldest, wrapping from 0 to VertexCount-1, and adds the
    /// owner's movement for this frame to each one.
    /// </summary>
    void SynchronizeRecords()
    { 
        // update trailpose to cover the lag
        for(int i = 0, vertexindex=CurVertexIndex; i < CurVertexCount;i++)
        {
            TrailPoses[vertexindex] += bulletBase.OwnerSpeed * Time.deltaTime;
            vertexindex --;
            if(vertexindex < 0)
            {
                vertexindex = VertexCount -1;
            }
        }
    }

    /// <summary>
    /// Records at most once per RecordPeriod. With VertexCount 10, the eleventh record overwrites
    /// slot 0, which holds the oldest sample.
    /// </summary>
    void UpdateRecords()
    {
        if (Time.time < NextRecordTime)
        {
            return;
        }
        CurVertexIndex++;
        if (CurVertexIndex == VertexCount) CurVertexIndex = 0;
        TrailPoses[CurVertexIndex] = transform.position;
        if (CurVertexCount < VertexCount)
        {
            CurVertexCount ++;
        }
        NextRecordTime = Time.time + RecordPeriod;
    }

    /// <summary>
    /// The oldest sample goes to vertex 0 and the newest to CurVertexCount-1, with the live
    /// position as one extra vertex. So 3 samples give a 4-point line.
    /// </summary>
    void UpdateLine()
    {
		if (line)
        {
            line.SetVertexCount(CurVertexCount + 1);
            for (int i = 0, vertexindex = CurVertexIndex; i < CurVertexCount; i++)
            {
                line.SetPosition(CurVertexCount - 1 - i, TrailPoses[vertexindex]);
                vertexindex --;
                if (vertexindex < 0)
                {
                    vertexindex = VertexCount -1 ;
                }
            }
            line.SetPosition(CurVertexCount, transform.position);
        }
    }

    /// <summary>
    /// While a forced lock position is set, no search runs. Otherwise SeekTarget runs once every
    /// TimeToLock seconds.
    /// </summary>
    void UpdateSeek()
    {
        if (ForceLockPosSeted) return;
        if (timetolockcount + TimeToLock < Time.time)
        {
            SeekTarget();
            timetolockcount = Time.time;
        }
    }

    void UpdateTrack()
    {
        bool bHasTarget = false;
        Vector3 realTargetPos = Vector3.zero;
        if (ForceLockPosSeted)
        {
            // The forced point moves along z at the player vehicle's z speed, so it keeps pace
            // with the player.
            Vector3 targetSpeed = ssPlayerVehicle.Instance.GetVelocity();
            ForceLockPos.z += targetSpeed.z * Time.deltaTime; 
            realTargetPos = ForceLockPos;
            bHasTarget = true;
        }
        else if(Target && Target.active)
        {
            realTargetPos = Target.transform.position;
            if (TargetBoss && TargetBoss.targetSpot)
            {
                realTargetPos = TargetBoss.targetSpot.position;
            }
            // The aim point's height is capped at 0.33.
            realTargetPos.y = Mathf.Min(realTargetPos.y, 0.33f);
            bHasTarget = true;
        }

        if (bHasTarget)
        {
            Vector3 desiredRay = realTargetPos - transform.position;
            desiredRay.Normalize();
            Quaternion rot = Quaternion.LookRotation(desiredRay);
            Quaternion noise = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(-Noise, Noise), 0));
            // Each frame the bullet turns by a fraction deltaTime*AimSpeed toward the target
            // direction. That direction is first rotated by a random yaw within plus or minus
            // Noise degrees.
            transform.rotation = Quaternion.Slerp(transform.rotation, rot * noise,  Time.deltaTime * AimSpeed);
            // dot is the cosine between the wanted direction and the new facing. Below the
            // threshold, for example 0.2 (about 78 degrees off), the lock is dropped.
            float dot = Vector3.Dot(desiredRay, transform.forward);
            if (( TargetBoss == null   &&  dot < TargetLockDirection) ||  
                ( TargetBoss != null  &&  dot < TargetLockDirectionBoss))
            {
                Target = null;
                TargetBoss = null;
                // When a lock is dropped, a bullet older than 2 seconds detonates in place with no
                // hit target, provided ExplodeWhenUnlock is set.
                if (bulletBase.damageBase && ExplodeWhenUnlock && CurLifeTime > 2)
                {
                    bulletBase.damageBase.Active(null, transform.position, transform.rotation);
                }
            }
        }
    }

    void Update()
    {
        UpdateSeek();
        if (EnableTrack)
        {
            UpdateTrack();
        }

        // Existing samples are shifted before the new one is recorded, so the fresh sample is not
        // moved by this frame's owner speed.
        SynchronizeRecords();
        UpdateRecords();
        UpdateLine();
        CurLifeTime += Time.deltaTime;
    }

    /// <summary>
    /// Runs a sphere query of radius DistanceLock around the bullet. Only hits inside the aim cone
    /// (AimDirection, or AimDirectionBoss for a boss) are considered. Of those, the highest
    /// Priority wins, with ties going to the nearest. If nothing qualifies, Target is left
    /// unchanged.
    /// </summary>
    public void SeekTarget()
    {
        Vector3 pos = transform.position;

        int nResultNum = CollisionEngine.OverlapTestSphere(ref pos, DistanceLock, bulletBase.damageBase.MoveSweepGroupMask);

        int nMaxPriority = 0;
        // Starting at int.MaxValue lets the first in-range hit with priority 0 win the distance
        // tie-break.
        float fMinDistance = int.MaxValue;
        CollisionEngine.FHitObject[] HitResults = CollisionEngine.QueryResult;
        for (int i = 0; i < nResultNum; i++)
        {
            CollisionEngine.FHitObject hitobj = HitResults[i];
            CollisionBehaviour target = CollisionEngine.GetColliderOwner<CollisionBehaviour>(hitobj.Index);

            if (target == null || !target.CachedGO.active)
            {
                continue;
            }

            dfEnemyBoss checkboss = target.GetComponent<dfEnemyBoss>();
            bool bCheckTargetIsBoss = (checkboss != null);

            Vector3 d = target.CachedGO.transform.position - transform.position;
            float fDist = d.magnitude;
            int nProi = target.Priority;

            d = d.normalized;
            float fDirection = Vector3.Dot(d, transform.forward);
            if ((!bCheckTargetIsBoss && fDirection >= AimDirection) || (bCheckTargetIsBoss && fDirection >= AimDirectionBoss))
            {
                if (DistanceLock > fDist)
                {
                    if (nProi > nMaxPriority ||
                        (nProi == nMaxPriority && fMinDistance > fDist))
                    {
                        nMaxPriority = nProi;
                        fMinDistance = fDist;
                        Target = target.CachedGO;
                        TargetBoss = checkboss;
                    }
                }
            }
        }
    }
}
