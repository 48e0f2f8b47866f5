/*
 * Floating portrait and expression sprite that follows a taxi transform on screen. It replaces the
 * inherited vehicleTrans with TaxiTras and picks a random expression on each Reset. In LateUpdate
 * it projects the taxi through the current camera, applies the inherited scale and offset curves,
 * and returns itself to the pool after lifeTime.
 */
using UnityEngine;
using System;

public class TaxiSpriteAnim : BufferSpriteAnim
{
    public UITexture Portrait;  
    protected Texture defaultPortrait;
    Transform taxiTras;
    string[] expressionName = new string[3] { "CTRacer_Happy", "CTRacer_Angry", "CTRacer_Fear" };
    public Transform TaxiTras
    {
        get
        {
            return taxiTras;
        }
        set
        {
            taxiTras = value;
        }
    }
    protected override Transform vehicleTrans
    {
        get
        {
            return taxiTras;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        if (Portrait != null)
        {
            defaultPortrait = Portrait.mainTexture;
        }
    }

    /// <summary>
    /// Restores the portrait texture captured in Awake, for example before a new portrait is
    /// loaded.
    /// </summary>
    public void SetDefaultPortrait()
    {
        if (Portrait != null)
        {
            Portrait.mainTexture = defaultPortrait;
        }
    }
    public override void Reset()
    {
        base.Reset();
        if (mSprite != null)
        {
            // Rounding a value in 0..2.4 picks index 0 for about 21% of draws, 1 for about 42% and
            // 2 for about 38%.
            mSprite.spriteName = expressionName[Mathf.RoundToInt(UnityEngine.Random.Range(0f, 2.4f))];
        }
    }

    protected override void LateUpdate()
    {
        float passedTime = Time.time - lastTime;
        float scale = scaleStrength.Evaluate(passedTime);
        float offX = offsetX.Evaluate(passedTime);
        float offY = offsetY.Evaluate(passedTime);

        bufferTrans.localScale = scale * originalScale;

        Vector3 screenPos = gameWorld.CurCamera.WorldToScreenPoint(vehicleTrans.position);
        Vector2 uiPos = Vector2.zero;
        // A nonzero main camera id halves the vertical curve offset.
        if (ssGame.MainCameraID != 0)
        {
            uiPos = new Vector2(screenPos.x / Screen.width + offX, screenPos.y / Screen.height + offY * 0.5f);
        }
        else
        {
            uiPos = new Vector2(screenPos.x / Screen.width + offX, screenPos.y / Screen.height + offY);
        }
        Vector2 offsetPos = originalOffset;
        // A zero originalOffset is treated as unset, so the first frame captures the projected
        // position.
        if (originalOffset.sqrMagnitude == 0)
        {
            originalOffset = uiPos;
            offsetPos = originalOffset;
        }
        else
        {
            if (ssGame.MainCameraID != 0)
            {
                offsetPos = originalOffset + new Vector2(offX, offY * 0.5f);
            }
            else
            {
                offsetPos = originalOffset + new Vector2(offX, offY);
            }
        }
        // Without followPlayer the sprite stays at the captured spot plus the curve offsets; with
        // it, the sprite tracks the taxi every frame.
        if (!followPlayer && originalOffset.sqrMagnitude != 0)
        {
            newUIAnchor.relativeOffset = offsetPos;
        }
        else
        {
            newUIAnchor.relativeOffset = uiPos;
        }
        if (Time.time > lastTime + lifeTime)
        {
            transform.GetComponent<ssObjectPool>().Recycle();
        }
        lastFrameTime = Time.time;
    }
}
