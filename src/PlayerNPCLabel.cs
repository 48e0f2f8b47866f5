/*
 * Shows a floating name and portrait over another player's vehicle. SetTarget assigns the tracked
 * transform, name and portrait. Each Update projects the target through the current game camera
 * and, while it is in front and nearer than 120 units, places the label by its UIAnchor offset,
 * using the scale and offset curves. The curve clock starts on the first frame the target is
 * visible, and the label destroys itself once the target falls behind the camera.
 */
using UnityEngine;
using Protocol;

public class PlayerNPCLabel : MonoBehaviour {
    public UIAnchor anchor;
    public UILabel nameLabel;
    public UITexture playerIcon;
    Texture defaultIcon;
    Transform targetTrans;
    Transform selfTrans;
    Vector3 originalScale;
    public AnimationCurve scaleStrength;
    public AnimationCurve offsetX;
    public AnimationCurve offsetY;
    float lastTime;
    ssGameWorld gameWorld;
    public float lifeTime = 5f;
    bool bHide = true;
    
    void Awake()
    {
        // Kept so SetTarget can put back the default icon before a portrait request replaces it.
        defaultIcon = playerIcon.mainTexture;
    }
    void Start()
    {
        gameWorld = ssGameWorld.Instance;
        selfTrans = transform;
        ShowHide(false);
        // An x offset of -1 places the anchor a full screen width to the left until Update
        // positions it.
        anchor.relativeOffset = new Vector2(-1, 0);
    }
    public void SetTarget(uint uid, string name, Transform trans)
    {
        targetTrans = trans;
        selfTrans = transform;
        nameLabel.text = name;
        playerIcon.mainTexture = defaultIcon;

        ssNetTextureMgr.Instance.GetPortraitByID(uid, ref playerIcon, true);
        selfTrans.localScale = Vector3.one;
        anchor.uiCamera = ssGameWorld.Instance.uiCamera;
        originalScale = selfTrans.localScale;
    }
    void ShowHide(bool bShow)
    {
        nameLabel.enabled = bShow;
        playerIcon.enabled = bShow;
    }
    void SetAlpha(float alpha)
    {
        nameLabel.alpha = alpha;
        playerIcon.alpha = alpha;
    }
    void Update()
    {
        if (targetTrans != null)
        {
            float passedTime = Time.time - lastTime;
            float scale = scaleStrength.Evaluate(passedTime);
            float offX = offsetX.Evaluate(passedTime);
            float offY = offsetY.Evaluate(passedTime);
            
            Vector3 screenPos = gameWorld.CurCamera.WorldToScreenPoint(targetTrans.position);
            // At depth exactly 0, or at 120 and beyond, nothing changes and the label stays as it
            // was on the last frame.
            if (screenPos.z > 0 && screenPos.z < 120)
            {
                if (bHide)
                {
                    ShowHide(true);
                    bHide = false;
                    lastTime = Time.time;
                }
                selfTrans.localScale = scale * originalScale;
                // Example: screenPos (480, 315) on a 960x640 screen, with both curve offsets at 0,
                // gives (0.5, 0.5); only y is clamped to 0..1.
                Vector2 uiPos = new Vector2(screenPos.x / Screen.width + offX, Mathf.Clamp01((screenPos.y + 5) / Screen.height + offY));

                anchor.relativeOffset = uiPos;

                ssPlayerVehicle playerVehicle = ssPlayerVehicle.Instance;
                if (playerVehicle != null)
                {
                    float dist = (playerVehicle.selfTransform.position - targetTrans.position).magnitude;
                    if (dist > 60f)
                    {
                        SetAlpha(1f);
                    }
                    else
                    {
                        // Closer than 60 units the alpha exceeds 1; for example, dist 30 sets 2.
                        SetAlpha(60f / dist);
                    }
                }
            }
            else if (screenPos.z < 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
