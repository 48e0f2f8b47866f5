/*
 * Runs a cooldown for one tire slot and shows its progress in a UIFilledSprite. It calls one
 * callback every frame and another once when the time is full. Init must run before BeginCD
 * because Init caches the sprite.
 */
using System;
using UnityEngine;
public class TireController : MonoBehaviour
{
    public int Index = 0;

    public delegate void NotifyIntegral( int tireIndex );
    public delegate void NotifyUpdateCDTime(float time);
    protected NotifyIntegral delegateNotifyIntegral;
    protected NotifyUpdateCDTime delegateNotifyUpdateCDTime;
    protected float mCurCDTime = 0;
    protected bool mbStartCD = false;
    protected float mMaxCDTime = 600;
    protected UIFilledSprite fillSprite;
    public void Init(int index, NotifyIntegral delegateFunc, NotifyUpdateCDTime deleUpdateCD, float MaxCDTime, bool bIntegral)
    {
        Index = index;
        delegateNotifyIntegral = delegateFunc;
        delegateNotifyUpdateCDTime = deleUpdateCD;
        mMaxCDTime = MaxCDTime;
        fillSprite = GetComponent<UIFilledSprite>();
        if(bIntegral==true)
        {
            fillSprite.fillAmount = 1;
        }else
        {
            fillSprite.fillAmount = 0;
        }
        mCurCDTime = 0;
    }

    public void BeginCD(float CurCDTime=0)
    {
        mCurCDTime = CurCDTime;
        mbStartCD = true;
        // Fill is elapsed time over the maximum: BeginCD(150) with a maximum of 600 starts the
        // fill at 0.25.
        fillSprite.fillAmount = mCurCDTime / mMaxCDTime;
    }
    
    private void LateUpdate()
    {
        if (mbStartCD == true)
        {
            mCurCDTime += Time.deltaTime;
            if(delegateNotifyUpdateCDTime!= null)
            {
                delegateNotifyUpdateCDTime(mCurCDTime);
            }
            fillSprite.fillAmount = mCurCDTime / mMaxCDTime;
            // When the maximum is reached the timer stops, the fill is set to 1, and the integral
            // callback receives this slot's Index once.
            if (mCurCDTime >= mMaxCDTime)
            {
                mbStartCD = false;
                fillSprite.fillAmount = 1;
                if (delegateNotifyIntegral != null)
                {
                    delegateNotifyIntegral(Index);
                }
            }
        }
    }
}
