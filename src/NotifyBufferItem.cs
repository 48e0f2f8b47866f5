/*
 * Shows one buff notification card and provides static helpers that show or hide any UI object,
 * either at once or by fading every NGUI widget under it. NotifyBufferMgr fills the cards through
 * SetData, fades them with ShowObjEx and slides them away with LerpGo.
 */
using UnityEngine;

public class NotifyBufferItem : MonoBehaviour
{
    public UISprite m_objIcon;
    public GameObject m_objStr;

    public void SetData(EBufferType type)
    {
        // Each handled buffer type sets a fixed icon sprite and a localized label; any other type
        // leaves the card unchanged.
        if (type == EBufferType.EBT_RADAR)
        {
            m_objIcon.spriteName = "Big17";
            m_objStr.GetComponent<UILabel>().text = Localization.instance.Get("NotifyBuffer_RADAR");
        }
        else if (type == EBufferType.EBT_SCORE_ENHANCER)
        {
            m_objIcon.spriteName = "Big18";
            m_objStr.GetComponent<UILabel>().text = Localization.instance.Get("NotifyBuffer_SCORE_ENHANCER");
        }
        else if (type == EBufferType.EBT_MASS_ENLARGER)
        {
            m_objIcon.spriteName = "Big16";
            m_objStr.GetComponent<UILabel>().text = Localization.instance.Get("NotifyBuffer_MASS_ENLARGER");
        }
        else if (type == EBufferType.EBT_EFFICIENT_GAS)
        {
            m_objIcon.spriteName = "Big19";
            m_objStr.GetComponent<UILabel>().text = Localization.instance.Get("NotifyBuffer_EFFICIENT_GAS");
        }
    }

    private static void OnHideOver(UITweener tween)
    {
        // The bool conversion is Unity's check that the object still exists, since it may be
        // destroyed while the fade runs.
        if ((bool)tween.gameObject)
        {
            tween.gameObject.SetActiveRecursively(false);
        }
    }

    static public void ShowObjEx(GameObject obj, bool bShow, bool bLerpProc = false, float fLerpPara = 0.5f)
    {
        // [en] 特效的显示则独立
        if (!bLerpProc)
        {
            obj.SetActiveRecursively(bShow);
        }
        else
        {
            // Fading in activates the object first and forces alpha to 0 so the tween starts from
            // invisible. Fading out starts from full alpha, and the object is deactivated only in
            // OnHideOver once the tween finishes.
            if (bShow)
            {
                obj.SetActiveRecursively(true);
                SetAlphaImm(obj, 0.0f);

                MultiTweenAlpha tween = MultiTweenAlpha.Begin(obj, fLerpPara, 1.0f, -1.0f);
            }
            else
            {
                SetAlphaImm(obj, 1.0f);

                MultiTweenAlpha tween = MultiTweenAlpha.Begin(obj, fLerpPara, 0.0f, 1.0f);
                tween.onFinished = OnHideOver;
            }

        }
    }

    static public void SetAlphaImm(GameObject objSet, float fAlpha)
    {
        UIWidget widget = objSet.GetComponent<UIWidget>();
        if( widget != null )
        {
            widget.alpha = fAlpha;
        }
        // GetComponentsInChildren also returns the object's own widget, so every widget in the
        // hierarchy gets the alpha.
        UIWidget[] contents = objSet.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in contents)
        {
            w.alpha = fAlpha;
        }
    }

    public void LerpGo()
    {
        //彩东西用不上Notifiy Active的Animation直接用函数移动算了  : )
        TweenPosition tween = TweenPosition.Begin(this.gameObject, 0.5f, this.gameObject.transform.localPosition + new Vector3(1000, 0, 0) );
        tween.method = UITweener.Method.EaseInOut;
    }
}
