/*
 * Draws a laser beam each frame through every LineRenderer of the child LaserEffect, in one of two
 * modes. With no targets it draws a straight beam LaserLength long along forward. The beam is cut
 * short where it would pass below GroundHeight, and one pooled ground-hit effect is kept at that
 * point. With targets passed in through SetTarget, which DamageBase and DamageSplash call, the
 * beam becomes a polyline from the muzzle through the targets, ordered along forward. Init must
 * run before anything is drawn, because it is what finds the effect.
 */
using UnityEngine;
using System;

public class BulletLaser : MonoBehaviour
{
    public bool BlockByEnermy = true;
    public float LaserLength = 50;

    [HideInInspector]
    public static int MAX_POINT_NUM = 10;
    [HideInInspector]
    public static float GroundHeight = 0;  // 地面高度
    [HideInInspector]
    public TargetData[] targets = new TargetData[MAX_POINT_NUM];
    [HideInInspector]
    public GameObject GroundBlockEffectInstance = null;

    /// <summary>
    /// Number of live entries in targets. Zero selects the straight-beam mode in UpdateLine.
    /// </summary>
    private int targetCnt = 0;
    private LaserEffect effect = null;
    private BulletBase bulletBase = null;

    void Awake()
    {
        bulletBase = GetComponent<BulletBase>();
    }

	/// <summary>
	/// Caches the child LaserEffect and sets every line to zero vertices, so nothing is drawn
	/// before the first UpdateLine.
	/// </summary>
	public void Init()
    {
        effect = GetComponentInChildren<LaserEffect>();
        if (effect)
        {
            for (int i = 0; i < effect.laserRender.Length; i++)
            {
                LineRenderer line = effect.laserRender[i];
                if (line)
                {
                    line.SetVertexCount(0);
                }
            }
        }
 
    }

    void Update()
    {
        UpdateLine();
    }

    /// <summary>
    /// The count is stored before the null check, so SetTarget(null, 0) switches the beam back to
    /// straight-beam mode. Each point's dis is its offset projected on forward. For example, a
    /// point 3 units ahead and 4 to the side gets dis 3.
    /// </summary>
    public void SetTarget(Vector3[] targetPoses, int nCnt)
    {
        targetCnt = Math.Min(nCnt, MAX_POINT_NUM);
        if (targetPoses == null) return;
        for (int i = 0; i < targetCnt; i++)
        {
            if (targets[i] == null)
            {
                targets[i] = new TargetData();
            }
            targets[i].pos = targetPoses[i];

            Vector3 offset = targetPoses[i] - transform.position;
            targets[i].dis = Vector3.Dot(offset, transform.forward);
        }
        // Only the live prefix is sorted, using TargetData's own ordering. This order becomes the
        // vertex order of the polyline.
        Array.Sort<TargetData>(targets, 0, targetCnt);
    }

    /// <summary>
    /// Every vertex written to a line goes through this mapping. It is the line object's inverse
    /// transform of the world point plus its local position rotated by its local rotation.
    /// </summary>
    Vector3 ToObjectLocal(GameObject obj, Vector3 position)
    {
        return (obj.transform.localRotation * obj.transform.localPosition) +
               obj.transform.InverseTransformPoint(position);
    }

    /// <summary>
    /// For each line, uses straight-beam mode when targetCnt is zero and polyline mode otherwise,
    /// then reports the drawn length to the effect.
    /// </summary>
    public void UpdateLine()
    {
        if (effect)
        {
            for (int j = 0; j < effect.laserRender.Length; j++)
            {
                LineRenderer line = effect.laserRender[j];
                if (line)
                {
                    if (targetCnt == 0)
                    {
                        line.SetVertexCount(2);
                        line.SetPosition(0, ToObjectLocal(line.gameObject, transform.position));
                        float ratio = 1;
                        bool groundBlock = false;
                        Vector3 pos = Vector3.zero;
                        if (bulletBase.BlockByGround)
                        {
                            // d is the height above ground, and hLength is how far the full beam
                            // drops. Example: at y 5 with LaserLength 50 and forward.y -0.2,
                            // hLength is 10 and ratio is 0.5. The beam then ends 25 units out,
                            // exactly at ground height.
                            float d = transform.position.y - GroundHeight;
                            float hLength =  -(transform.forward * LaserLength).y;
                            // A beam that drops less than 0.1 over its whole length, including a
                            // level or rising one, is never cut by the ground.
                            if (hLength > 0.1f)
                            {
                                ratio = d / hLength;
                                // A ratio above 1 means the ground lies past the beam's end, so
                                // the full length is kept and no ground hit is flagged.
                                if (ratio > 1)
                                {
                                    ratio = 1;
                                }
                                else
                                {
                                    groundBlock = true;
                                }
                            }
                        }
                        pos = transform.position + transform.forward * LaserLength * ratio;
                        if (groundBlock)
                        {
                            // Allocated once from the miss-hit pool and then only moved each
                            // frame, so a steady ground hit reuses one effect.
                            if (GroundBlockEffectInstance == null)
                            {
                                if (bulletBase.damageBase.MissHitEffect != null)
                                {
                                    GroundBlockEffectInstance = bulletBase.damageBase.MissHitEffect.Alloc(pos, Quaternion.identity);
                                }
                            }
                            else
                            {
                                GroundBlockEffectInstance.transform.position = pos;
                            }

                        }
                        else
                        {
                            // Returned to its pool as soon as the beam no longer reaches the
                            // ground.
                            if (GroundBlockEffectInstance)
                            {
                                GroundBlockEffectInstance.GetComponent<ssObjectPool>().Recycle();
                                GroundBlockEffectInstance = null;
                            }
                        }
                        line.SetPosition(1, ToObjectLocal(line.gameObject, pos));

                        if (effect)
                        {
                            effect.SetLength((pos - transform.position).magnitude);
                        }                       
                    }
                    else
                    {
                        // Vertex 0 is the muzzle, then one vertex per target in sorted order. The
                        // reported length is the sum of the segments; for example, segments of 3
                        // and 4 give 7.
                        float totalLength = 0;
                        line.SetVertexCount(targetCnt + 1);
                        line.SetPosition(0, ToObjectLocal(line.gameObject, transform.position));
                        Vector3 lastPos = transform.position;
                        for (int i = 0; i < targetCnt; i++)
                        {
                            totalLength += (targets[i].pos - lastPos).magnitude;
                            lastPos = targets[i].pos;
                            line.SetPosition(i + 1, ToObjectLocal(line.gameObject, targets[i].pos));
                        }
                        if (effect)
                        {
                            effect.SetLength(totalLength);
                        }
                    }
                }
            }
        }
    }

}
