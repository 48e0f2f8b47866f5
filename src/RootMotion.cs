using UnityEngine;

/// <summary>
/// Drives a car through a corner, on the copy of the corner's CornerCfg object that the car
/// carries. The drift clip names pick the lane; the path is a curve in track space from that
/// lane's start at the corner entry to the same lane at the corner exit (ssTrackManager's
/// CornerRoot), leaving along the exit's heading. Play starts it; the owner reads each frame how
/// far to move and turn, and is told when the exit is reached.
/// </summary>
public class RootMotion : MonoBehaviour
{
    // bend of the tight line against the wide one, at the middle of the corner
    public float TightLineOffset = 2.5f;

    [System.NonSerialized]
    public ssVehicle Owner = null;

    private CornerCfg mCfg = null;
    private int mLane = 2;
    private bool mPlayerClip = false;
    private float mTightWeight = 0.0f;

    private bool mPlaying = false;
    private float mRate = 1.0f;
    private float mTime = 0.0f;
    private float mLength = 1.0f;
    private Vector3 mP0, mP1, mP2;

    CornerCfg Cfg
    {
        get
        {
            if (mCfg == null)
            {
                mCfg = GetComponent<CornerCfg>();
            }
            return mCfg;
        }
    }

    /// <summary>
    /// Speed along the path, in track units a second.
    /// </summary>
    public float Speed
    {
        get { return mRate * (mPlayerClip ? Cfg.DriftSpeed : Cfg.NPCDriftSpeed); }
    }

    /// <summary>
    /// Selects the clip: its index in the corner's name lists gives the lane. For the player the
    /// weight of the tight-line clip bends the path inwards.
    /// </summary>
    public void EnableAnim(string animName, float weight = 1.0f, bool loop = false)
    {
        int index = System.Array.IndexOf(Cfg.NPCVehicleDriftAnimName, animName);
        if (index >= 0)
        {
            mLane = index;
            mPlayerClip = false;
            return;
        }

        index = System.Array.IndexOf(Cfg.PlayerVehicleDriftAnimName, animName);
        if (index >= 0)
        {
            mLane = index / 2;
            mPlayerClip = true;
            if (index % 2 == 1)
            {
                mTightWeight = weight;
            }
        }
    }

    /// <summary>
    /// Starts the drift at rate times the clip speed, from startTime (0 entry .. 1 exit).
    /// </summary>
    public void Play(float rate, float startTime)
    {
        mRate = rate;
        mTime = Mathf.Clamp01(startTime);

        Transform root = Owner.selfTransform.root;
        Transform exit = ssTrackManager.Instance.CornerRoot.transform;
        float laneX = (2 - mLane) * 5.0f;

        Transform starter = (mLane < Cfg.animStarters.Length && Cfg.animStarters[mLane] != null) ? Cfg.animStarters[mLane].transform : Owner.selfTransform;
        mP0 = root.InverseTransformPoint(starter.position);
        mP2 = root.InverseTransformPoint(exit.TransformPoint(new Vector3(laneX, 0.0f, 0.0f)));
        mP0.y = mP2.y = 0.0f;

        // control point where the entry heading (track forward) meets the exit heading
        Vector3 exitDir = root.InverseTransformDirection(exit.forward);
        if (Mathf.Abs(exitDir.x) > 0.001f)
        {
            float back = (mP2.x - mP0.x) / exitDir.x;
            mP1 = new Vector3(mP0.x, 0.0f, mP2.z - back * exitDir.z);
        }
        else
        {
            mP1 = (mP0 + mP2) * 0.5f;
        }

        mLength = 0.0f;
        Vector3 last = mP0;
        for (int i = 1; i <= 8; i++)
        {
            Vector3 p = PathPoint(i / 8.0f);
            mLength += Vector3.Distance(last, p);
            last = p;
        }
        mLength = Mathf.Max(mLength, 1.0f);
        mPlaying = true;
    }

    /// <summary>
    /// Move in track space that brings the owner to where it should be now.
    /// </summary>
    public Vector3 DeltaPosition
    {
        get
        {
            if (Owner == null)
            {
                return Vector3.zero;
            }
            Vector3 delta = PathPoint(mTime) - Owner.selfTransform.root.InverseTransformPoint(Owner.selfTransform.position);
            delta.y = 0.0f;
            return delta;
        }
    }

    /// <summary>
    /// Turn that gives the owner the heading of the path now.
    /// </summary>
    public Vector3 DeltaEuler
    {
        get
        {
            if (Owner == null)
            {
                return Vector3.zero;
            }
            Vector3 tangent = PathTangent(mTime);
            float heading = (float)System.Math.Atan2(tangent.x, tangent.z) * Mathf.Rad2Deg;
            float turn = heading - Owner.selfTransform.localEulerAngles.y;
            while (turn > 180.0f)
            {
                turn -= 360.0f;
            }
            while (turn < -180.0f)
            {
                turn += 360.0f;
            }
            return new Vector3(0.0f, turn, 0.0f);
        }
    }

    void Update()
    {
        if (!mPlaying || Owner == null)
        {
            return;
        }

        mTime += Time.deltaTime * Speed / mLength;
        if (mTime >= 1.0f)
        {
            mTime = 1.0f;
            mPlaying = false;
            Owner.OnRootMotionEnd();
        }
    }

    Vector3 PathPoint(float t)
    {
        float u = 1.0f - t;
        Vector3 p = mP0 * (u * u) + mP1 * (2.0f * u * t) + mP2 * (t * t);
        if (mPlayerClip && mTightWeight > 0.0f)
        {
            // towards the inside of the corner, most at the middle
            Vector3 tangent = PathTangent(t);
            Vector3 inside = Cfg.bLeftCorner ? new Vector3(-tangent.z, 0.0f, tangent.x) : new Vector3(tangent.z, 0.0f, -tangent.x);
            p += inside.normalized * (TightLineOffset * mTightWeight * Mathf.Sin(t * Mathf.PI));
        }
        return p;
    }

    Vector3 PathTangent(float t)
    {
        Vector3 tangent = (mP1 - mP0) * (2.0f * (1.0f - t)) + (mP2 - mP1) * (2.0f * t);
        if (tangent.sqrMagnitude < 0.0001f)
        {
            tangent = mP2 - mP0;
        }
        return tangent;
    }
}
