/*
 * Animates a pooled buff marker over its lifetime and returns it to its pool when the time is up.
 * Awake caches the anchor, sprite and optional combo children; Reset, called by
 * BufferAdded.OnAddBuffer on each allocation, restarts the clock stored in lastTime. LateUpdate
 * evaluates the curves at the seconds since lastTime to scale the marker and place it through
 * UIAnchor.relativeOffset near the vehicle's screen position, fades the combo children and
 * recycles after lifeTime seconds. OnEnable schedules EffectMessage, which writes the combo count
 * and picks one of three combo effects.
 */
using UnityEngine;

public class BufferSpriteAnim : MonoBehaviour
{
    private UILabel chaNumLabel;
    private UISprite chaBufferLabel;

    protected Vector3 originalScale;
    /// <summary>
    /// Seconds after lastTime before LateUpdate recycles the marker.
    /// </summary>
    public float lifeTime = 5;
    /// <summary>
    /// When false, the marker stays at the screen point captured on its first LateUpdate after
    /// Reset and only the curve offsets move it; when true it tracks the vehicle every frame.
    /// </summary>
    public bool followPlayer = true;

    protected int carLevelNum;
    protected Transform bufferTrans;
    protected float lastTime;
    protected float lastFrameTime;
    public AnimationCurve chaNumAlpha;
    public AnimationCurve chaBufferAlpha;
    public AnimationCurve scaleStrength;
    public AnimationCurve offsetX;
    public AnimationCurve offsetY;

    public bool hasEffect;
    public GameObject[] ComboEffects;
    public GameObject ComboEffectRoot;

    protected ssGameWorld gameWorld;
    protected UISprite mSprite;
    protected UIAnchor newUIAnchor;
    /// <summary>
    /// Zero means no point captured yet; LateUpdate captures one on the next frame, and Reset
    /// zeroes it again.
    /// </summary>
    protected Vector2 originalOffset = new Vector2(0, 0);

    ssScoreMgr _scoreMgr;
    ssScoreMgr scoreMgr
    {
        get
        {
            if (_scoreMgr == null)
            {
                _scoreMgr = ssScoreMgr.Instance;
            }
            return _scoreMgr;
        }
    }

    /// <summary>
    /// Overridable; the base returns the player vehicle's transform as the point the marker tracks.
    /// </summary>
    protected virtual Transform vehicleTrans
    {
        get
        {
            return ssPlayerVehicle.Instance.selfTransform;
        }
    }

    protected virtual void Awake() 
    {
        newUIAnchor = transform.GetComponent<UIAnchor>();
        newUIAnchor.uiCamera = ssGameWorld.Instance.uiCamera; 
        mSprite = transform.GetComponent<UISprite>();
        FindCha();
        bufferTrans = transform;
        originalScale = bufferTrans.localScale;
        lastTime = Time.time;
        gameWorld = ssGameWorld.Instance;
	}

    void Start()
    {
        // Raises the local position by 1000 on Y before the first frame; Reset later puts
        // localPosition back at zero.
        transform.localPosition += new Vector3(0, 1000, 0);
    }

    protected virtual void LateUpdate()
    {
        // This local shadows the field: it is the elapsed seconds since lastTime, while
        // this.lifeTime further down is the duration.
        float lifeTime = Time.time - lastTime;

        float f_scaleStrength = scaleStrength.Evaluate(lifeTime);
        float f_offsetX = offsetX.Evaluate(lifeTime);
        float f_offsetY = offsetY.Evaluate(lifeTime);
        float curAlpha = chaBufferAlpha.Evaluate(lifeTime);
        // Scale is applied before the vehicle null check, so the marker still scales when there is
        // no vehicle.
        bufferTrans.localScale = f_scaleStrength * originalScale;


		if(vehicleTrans == null)
		{
			return;
		}

		// Pixels divided by screen size give 0..1 anchor offsets; a vehicle at (480, 270) on a
		// 960x540 screen with offsetX 0.1 and offsetY 0 gives (0.6, 0.5).
		Vector3 v = gameWorld.CurCamera.WorldToScreenPoint(vehicleTrans.position);
        
        Vector2 newRelOffset = new Vector2(v.x / Screen.width + f_offsetX, v.y / Screen.height + f_offsetY);

        Vector2 RelativeOffset = originalOffset;

        // The captured point already includes the first frame's curve offsets; later frames add
        // the current offsets to it.
        if (originalOffset.sqrMagnitude == 0)
        {
            originalOffset = newRelOffset;
            RelativeOffset = originalOffset;
        }
        else
        {
            RelativeOffset = originalOffset + new Vector2(f_offsetX, f_offsetY);
        }

        if (newUIAnchor == null)
        {
            return;
        }

        // Following markers, or any marker before a point is captured, use the fresh vehicle
        // position.
        if (!followPlayer && originalOffset.sqrMagnitude != 0)
        {
            newUIAnchor.relativeOffset = RelativeOffset;
        }
        else
        {
            newUIAnchor.relativeOffset = newRelOffset;
        }
        // Recycles through an ssObjectPool on the marker itself; the rest of this frame's update
        // still runs.
        if (Time.time > lastTime + this.lifeTime)
        {
            ssObjectPool objPool = transform.GetComponent<ssObjectPool>();

            if (objPool)
                objPool.Recycle();
        }

        if (chaNumLabel)
        {
            int chaNum_nowCount = scoreMgr.Combo;
            Color chaNumTempColor = chaNumLabel.color;
            chaNumLabel.color = new Color(chaNumTempColor.r, chaNumTempColor.g, chaNumTempColor.b, curAlpha);

            // Combo bands shrink the curve-driven scale: up to 3 gives half, 4 to 6 gives 0.62,
            // above 6 gives 0.75; a curve value of 1.2 with combo 5 ends at 0.744 of the original
            // scale.
            if (chaNum_nowCount <= 3)
            {
                bufferTrans.localScale *= 0.5f;
            }
            else if (chaNum_nowCount <= 6)
            {
                bufferTrans.localScale *= 0.62f;
            }
            else
            {
                bufferTrans.localScale *= 0.75f;
            }
        }

        if (chaBufferLabel)
        {
            Color chaNumTempColor = chaBufferLabel.color;
            chaBufferLabel.color = new Color(chaNumTempColor.r, chaNumTempColor.g, chaNumTempColor.b, curAlpha);
        }
        lastFrameTime = Time.time;
    }

    /// <summary>
    /// Restores scale and full alpha and zeroes originalOffset so the next LateUpdate captures a
    /// new screen point.
    /// </summary>
    public virtual void Reset()
    {
        lastTime = Time.time;
        transform.localScale = originalScale;

        //resume sprite alpha
        if (mSprite != null)
        {
            mSprite.alpha = 1f;
        }
        if (chaNumLabel != null)
        {
            chaNumLabel.alpha = 1f;
        }
        if (chaBufferLabel != null)
        {
            chaBufferLabel.alpha = 1f;

        }
        transform.localPosition = ssUtil.ZeroVect;

        originalOffset = new Vector2(0, 0);
    }

    void OnEnable()
    {
        if (hasEffect && ComboEffectRoot != null)
        {
            ComboEffectRoot.SetActiveRecursively(false);
            // All combo effects are hidden on enable; EffectMessage picks one 0.08 seconds later.
            Invoke("EffectMessage", 0.08f);
        }
    }

    /// <summary>
    /// With no score manager the combo count shown is 0.
    /// </summary>
    void EffectMessage()
    {
        int num = 0;
        if (scoreMgr != null)
        { num = scoreMgr.Combo; }
        if (chaNumLabel)
        {
            chaNumLabel.text = ssUtil.FmtNum(num);
        }
        
        // Only runs with exactly three combo effects and eye-protect mode off; it shows the root,
        // hides the two that do not match the band and leaves the matching one shown.
        if( !ssUtil.UseProtectEyeMode() && ComboEffects.Length == 3)
        {
            ComboEffectRoot.SetActiveRecursively(true);
            if (num <= 3)
            {
                ComboEffects[1].SetActiveRecursively(false);
                ComboEffects[2].SetActiveRecursively(false);
            }
            else if (num <= 6)
            {
                ComboEffects[0].SetActiveRecursively(false);
                ComboEffects[2].SetActiveRecursively(false);
            }
            else
            {
                ComboEffects[1].SetActiveRecursively(false);
                ComboEffects[0].SetActiveRecursively(false);
            }
        }		
	}

    /// <summary>
    /// Checks only direct children: the exact name "ChaNum" sets the label and any name containing
    /// "ChaBuffer" sets the sprite; with several matches the last one wins.
    /// </summary>
    void FindCha()
    {
        foreach (Transform tran in transform)
        {
            if (tran.name == "ChaNum")
            {
                chaNumLabel = tran.GetComponent<UILabel>();
            }
            else if (tran.name.Contains("ChaBuffer"))
            {
                chaBufferLabel = tran.GetComponent<UISprite>();
            }
        }
    }

    /// <summary>
    /// Maps the last decimal digit of VehicleID: 0 gives 3, 1 gives 5, 2 gives 7, any other digit
    /// gives 10.
    /// </summary>
    int getChaMax()
    {
        ssPlayerVehicle vehicle = ssPlayerVehicle.Instance;
        uint vehicleLevel = vehicle.VehicleID % 10;
        int tempChaMax = 3;
        if (vehicleLevel != (uint)0)
        {
            if (vehicleLevel == 1)
            {
                tempChaMax = 5;
            }
            else if (vehicleLevel == 2)
            {
                tempChaMax = 7;
            }
            else
            {
                tempChaMax = 10;
            }
        }
        return tempChaMax;
    }
}
