/*
 * Animates a pooled UI sprite that moves in screen-fraction space from a HUD element, chosen by
 * gasType, toward the oil-station spot on the in-game menu. Start converts both menu transforms to
 * screen fractions once. LateUpdate then drives the anchor offset, scale and alpha from the
 * inherited curves, using the seconds since lastTime. After effectTime the first child is switched
 * on once, and after lifeTime the object returns to its pool. Reset restores scale, alpha, clock
 * and effect for the next use.
 */
using UnityEngine;

public class GasSpriteAnim : BufferSpriteAnim {
    public bool isEmergentGas = false;
    public bool isRacerTalent = false;
    /// <summary>
    /// Hidden in Start and in Reset, then shown once per lifetime from LateUpdate.
    /// </summary>
    GameObject childEffect;
    bool effectOn = false;
    public GasSpriteAnim.EGasType gasType;
    UISprite sprite;
    /// <summary>
    /// Both points are UIAnchor relative offsets as fractions of the screen; these defaults hold
    /// only until Start computes the real ones.
    /// </summary>
    Vector2 startPoint = new Vector2(1, 1);
    Vector2 endPoint = new Vector2(.5f, .1f);
    public float effectTime = 1.1f;
    /// <summary>
    /// Sets up the inherited fields here itself rather than through base.Awake.
    /// </summary>
    protected override void Awake()
    {
        bufferTrans = transform;
        originalScale = bufferTrans.localScale;
        
        newUIAnchor = transform.GetComponent<UIAnchor>();
        newUIAnchor.uiCamera = ssGameWorld.Instance.uiCamera;
        lastTime = Time.time;
        
        sprite = GetComponentInChildren<UISprite>();
        // GetChild(0) throws if this object has no children.
        childEffect = transform.GetChild(0).gameObject;
    }
    void Start()
    {
        bufferTrans.localPosition = new Vector3(bufferTrans.localPosition.x, bufferTrans.localPosition.y, -3f);
        childEffect.SetActiveRecursively(false);
        
        GetGasStationCount(gasType);
    }
    protected override void LateUpdate()
    {
        float passedTime = Time.time - lastTime;
        float offX = offsetX.Evaluate(passedTime);
        float offY = offsetY.Evaluate(passedTime);
        float scale = scaleStrength.Evaluate(passedTime);
        float alpha = chaBufferAlpha.Evaluate(passedTime);
        
        // Example: startPoint (0.2, 0.9), endPoint (0.5, 0.1), offY 0.5 and offX 0.05 give (0.35,
        // 0.5) + (0.05, 0) = (0.4, 0.5).
        newUIAnchor.relativeOffset = Vector2.Lerp(startPoint, endPoint, offY) + new Vector2(offX, 0);
        // Z is pinned to -3 again every frame, as it is in Start and Reset.
        bufferTrans.localPosition = new Vector3(bufferTrans.localPosition.x, bufferTrans.localPosition.y, -3f);
        bufferTrans.localScale = originalScale * scale;
        
        sprite.color = new Color(1, 1, 1, alpha);
        // effectOn stops the child from being re-activated on later frames until Reset clears it.
        if (Time.time > lastTime + effectTime && !effectOn)
        {
            childEffect.SetActiveRecursively(true);
            effectOn = true;
        }
        if (Time.time > lastTime + lifeTime)
        {
            transform.GetComponent<ssObjectPool>().Recycle();   
        }
    }
    
    /// <summary>
    /// Only Start calls this, passing gasType, and Reset does not recompute the points, so a reused
    /// object keeps them. Pixels are divided by screen size; for example, x 480 on a 960-wide
    /// screen gives 0.5.
    /// </summary>
    void GetGasStationCount(GasSpriteAnim.EGasType type = GasSpriteAnim.EGasType.EGT_Station)
    {
        MenuInGame menu = MenuComponent<MenuInGame>.Instance;
        Transform uiCamera = ssGame.UICamera.transform;
        switch (type)
        {
        case GasSpriteAnim.EGasType.EGT_Station:
            Transform stationNum = menu.m_TranStationCount;
            Vector3 screenPos = uiCamera.GetComponent<Camera>().WorldToScreenPoint(stationNum.position);
            startPoint = new Vector2(screenPos.x / Screen.width, screenPos.y / Screen.height);
            break;
        case GasSpriteAnim.EGasType.EGT_Emergent:
            Transform emergent = menu.m_TranEmergent;
            Vector3 screenPos1 = uiCamera.GetComponent<Camera>().WorldToScreenPoint(emergent.position);
            startPoint = new Vector2(screenPos1.x / Screen.width, screenPos1.y / Screen.height);
            break;
        case GasSpriteAnim.EGasType.EGT_Racer:
            Transform racer = menu.m_TranRacer;
            Vector3 screenPos2 = uiCamera.GetComponent<Camera>().WorldToScreenPoint(racer.position);
            // The racer source is shifted by fixed pixel amounts before it is normalized, so its
            // start fraction varies with resolution.
            startPoint = new Vector2((screenPos2.x + 690) / Screen.width, (screenPos2.y - 100) / Screen.height);
            break;
        case GasSpriteAnim.EGasType.EGT_SkillOil:
            Transform skillOil = menu.m_TranSkillOil;
            Vector3 screenPos3 = uiCamera.GetComponent<Camera>().WorldToScreenPoint(skillOil.position);
            startPoint = new Vector2(screenPos3.x / Screen.width, screenPos3.y / Screen.height);
            break;
        }
        Transform oilStation = menu.m_TranOilStationSpot;
        Vector3 uiPosition = uiCamera.GetComponent<Camera>().WorldToScreenPoint(oilStation.position);
        endPoint = new Vector2(uiPosition.x / Screen.width, uiPosition.y / Screen.height);
    }
    
    /// <summary>
    /// Depth-first search that overwrites result on every match, so the last match in traversal
    /// order wins; with no match, result keeps the value passed in.
    /// </summary>
    void GetChildByName(Transform parent, string childName, ref Transform result)
    {        
        if (parent.name == childName)
        {
            result = parent;
        }
        if (parent.childCount > 0)
        {
            foreach (Transform tran in parent)
            {
                GetChildByName(tran, childName, ref result);
            }
        }
    }
    public override void Reset()
    {
        lastTime = Time.time;        
        transform.localScale = originalScale;
        sprite.alpha = 1;
        
        // Sent to the origin; the anchor offset moves it again on the next LateUpdate.
        transform.localPosition = ssUtil.ZeroVect;
        
        childEffect.SetActiveRecursively(false);
        effectOn = false;
        bufferTrans.localPosition = new Vector3(bufferTrans.localPosition.x, bufferTrans.localPosition.y, -3f);
    }
    public enum EGasType
    {
        EGT_Station,
        EGT_Emergent,
        EGT_Racer,
        EGT_SkillOil,
    }
}
