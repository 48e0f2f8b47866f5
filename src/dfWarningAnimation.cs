using System;
using UnityEngine;

/// <summary>
/// The warning a weapon shows before it fires: the warning object is put at the weapon's warning
/// position and shown for warningTime seconds.
/// </summary>
[Serializable]
public class dfWarningAnimation
{
    public GameObject warningObj = null;
    public float warningTime = 1.0f;

    [NonSerialized]
    private float playTime = -1.0f;

    public bool IsPlaying
    {
        get { return playTime >= 0.0f; }
    }

    public void Play(Vector3 pos)
    {
        playTime = 0.0f;
        if (warningObj != null)
        {
            warningObj.transform.position = pos;
            warningObj.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Returns true while the warning is still showing.
    /// </summary>
    public bool Update()
    {
        if (!IsPlaying)
        {
            return false;
        }
        playTime += Time.deltaTime;
        if (playTime >= warningTime)
        {
            Stop();
        }
        return IsPlaying;
    }

    public void Stop()
    {
        playTime = -1.0f;
        if (warningObj != null)
        {
            warningObj.SetActiveRecursively(false);
        }
    }
}
