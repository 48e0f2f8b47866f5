using System;
using UnityEngine;

/// <summary>
/// The entrance of a star mecha: it drops from startHeight above its place onto the track within
/// animTime seconds. ENABLE stays true while it falls.
/// </summary>
[Serializable]
public class dfStarAnimation
{
    public float animTime = 1.0f;
    public float startHeight = 20.0f;

    [NonSerialized]
    private dfMecha owner = null;
    [NonSerialized]
    private float groundY = 0.0f;
    [NonSerialized]
    private float playTime = 0.0f;
    [NonSerialized]
    private bool bEnable = false;

    public bool ENABLE
    {
        get { return bEnable; }
    }

    /// <summary>
    /// localPos is the mecha's place on the track; the fall ends at its height.
    /// </summary>
    public void Init(dfMecha _owner, Vector3 localPos)
    {
        owner = _owner;
        groundY = localPos.y;
        playTime = 0.0f;
        bEnable = (owner != null && animTime > 0.0f);
        if (bEnable)
        {
            SetHeight(startHeight);
        }
    }

    public void Update()
    {
        if (!bEnable)
        {
            return;
        }
        playTime += Time.deltaTime;
        float t = Mathf.Clamp01(playTime / animTime);
        SetHeight(Mathf.Lerp(startHeight, 0.0f, t));
        if (t >= 1.0f)
        {
            bEnable = false;
        }
    }

    void SetHeight(float height)
    {
        Vector3 pos = owner.CachedTM.localPosition;
        pos.y = groundY + height;
        owner.CachedTM.localPosition = pos;
    }
}
