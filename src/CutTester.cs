using System;
using UnityEngine;

/// <summary>
/// Judges a cut-in on an NPC car: the test starts when the player sweeps into the car's cut-in
/// region from behind, and it counts when the player gets in front of the car in its lane within
/// MaxTestTime seconds and MaxTestDistance metres; the player then gets its cut-in (OnCutIn). A
/// side hit stops the test. A car is cut in on once until Reset. EnableSurpass off (a car that
/// runs away from the player) turns the test off.
/// </summary>
public class CutTester : MonoBehaviour
{
    public bool EnableSurpass = true;
    public float MaxTestTime = 2f;
    public float MaxTestDistance = 60f;

    private Func<int> mGetChannel = null;
    private Func<Vector3> mGetPosition = null;

    private bool mTesting = false;
    private bool mDone = false;
    private float mStartTime = 0f;
    private Vector3 mStartPosition = Vector3.zero;

    /// <summary>
    /// The car's position on the track.
    /// </summary>
    public Vector3 Position
    {
        get { return (mGetPosition != null) ? mGetPosition() : transform.localPosition; }
    }

    private int Channel
    {
        get { return (mGetChannel != null) ? mGetChannel() : Mathf.RoundToInt(Position.x / 5.0f); }
    }

    public void InitCutTest(Func<int> getChannel, Func<Vector3> getPosition)
    {
        mGetChannel = getChannel;
        mGetPosition = getPosition;
    }

    public void Reset()
    {
        mTesting = false;
        mDone = false;
    }

    public void StartTestCutIn(Vector3 playerPosition)
    {
        if (!EnableSurpass || mTesting || mDone)
        {
            return;
        }
        mTesting = true;
        mStartTime = Time.time;
        mStartPosition = playerPosition;
    }

    public void StopTestCutIn()
    {
        mTesting = false;
    }

    public void CheckCutTestByTimeAndDistance()
    {
        if (!mTesting)
        {
            return;
        }
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (player == null)
        {
            mTesting = false;
            return;
        }

        if (player.Position.z > Position.z && player.GetChannel() == Channel)
        {
            mTesting = false;
            mDone = true;
            player.OnCutIn(player.selfTransform.position);
        }
        else if (Time.time - mStartTime > MaxTestTime
            || Vector3.Distance(player.selfTransform.position, mStartPosition) > MaxTestDistance)
        {
            mTesting = false;
        }
    }
}
