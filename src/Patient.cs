using UnityEngine;

/// <summary>
/// Poison on a target hit by a sick bullet (added by DamageSick): for the sick life time the
/// target loses HPSick a second and a mecha moves SpeedSick times slower; the sick effect shows
/// on it meanwhile. A new infection starts the time again.
/// </summary>
public class Patient : MonoBehaviour
{
    public DamageType bType = DamageType.NONE;

    private SickData mSickData = null;
    private GameObject mKiller = null;
    private float mLifeTime = 0.0f;
    private GameObject mEffect = null;
    private DamageableBehavior mTarget = null;
    private dfMecha mMecha = null;
    private float mSpeedCoef = 1.0f;

    public void SetSickData(SickData sickData, GameObject killer)
    {
        mSickData = sickData;
        mKiller = killer;
        mLifeTime = sickData._LifeTime;
        mTarget = GetComponent<DamageableBehavior>();

        if (mMecha == null)
        {
            mMecha = GetComponent<dfMecha>();
            if (mMecha != null && sickData.SpeedSick > 0.0f)
            {
                mSpeedCoef = 1.0f / sickData.SpeedSick;
                mMecha.SpeedCoef *= mSpeedCoef;
            }
        }

        if (mEffect == null && sickData.SickEffect != null)
        {
            mEffect = Instantiate(sickData.SickEffect) as GameObject;
            mEffect.transform.parent = transform;
            mEffect.transform.localPosition = Vector3.zero;
        }
        enabled = true;
    }

    void Update()
    {
        if (mSickData == null)
        {
            return;
        }

        mLifeTime -= Time.deltaTime;
        if (mTarget != null && mTarget.IsActivated())
        {
            mTarget.ApplyDamage(mSickData.HPSick * Time.deltaTime, mKiller, bType);
        }

        if (mLifeTime <= 0.0f || mTarget == null || !mTarget.IsActivated())
        {
            Cure();
        }
    }

    void OnDisable()
    {
        Cure();
    }

    void Cure()
    {
        if (mMecha != null)
        {
            mMecha.SpeedCoef /= mSpeedCoef;
            mMecha = null;
        }
        mSpeedCoef = 1.0f;
        if (mEffect != null)
        {
            Destroy(mEffect);
            mEffect = null;
        }
        mSickData = null;
        enabled = false;
    }
}
