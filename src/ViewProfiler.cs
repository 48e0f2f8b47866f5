/*
 * Measures real time between Update calls and adds it to mTotalFPS, clearing the sum every
 * mFPSCalInterval frames once ssPlayerInfo.Instance is available. Awake publishes the component
 * through the static m_View and records the starting timestamp, so the first delta in Update
 * counts from Awake. Each Update also sets ssNPCVehicle.UpdateCount to zero.
 */
using UnityEngine;

public class ViewProfiler : MonoBehaviour
{
    public static ViewProfiler m_View;
    public UILabel FPS;
    public UILabel Token;
    private float mTotalFPS;
    /// <summary>
    /// Used as the divisor in Update, so it must be nonzero; with 10, the sum clears on frames 10,
    /// 20 and 30.
    /// </summary>
    public int mFPSCalInterval = 10;
    private float LastExecuteScriptTime;


    private string setText = string.Empty;
	public static ViewProfiler Instance{ get { return m_View; } }


	private void Awake()
	{
		m_View = this;
        LastExecuteScriptTime = Time.realtimeSinceStartup; 
	}
    public void SetText(string s)
    {
        setText = s;
    }
    private void Start()
    {
    }
    ssPlayerInfo _playerInfo;
    ssPlayerInfo playerInfo
    {
        get
        {
            // The singleton is cached once it is non-null; while it is null, each access queries
            // Instance again.
            if (_playerInfo == null)
            {
                _playerInfo = ssPlayerInfo.Instance;
            }
            return _playerInfo;
        }
    }
    ssGFXQuality _gfxQuality;
    ssGFXQuality gfxQuality
    {
        get
        {
            if (_gfxQuality == null)
            {
                _gfxQuality = ssGFXQuality.Instance;
            }
            return _gfxQuality;
        }
    }
    void Update()
    {
        float realTime = Time.realtimeSinceStartup;
        float deltaTime = realTime - LastExecuteScriptTime;
        LastExecuteScriptTime = realTime;

        if (deltaTime <= 0)
        {
            return;
        }

        mTotalFPS += deltaTime;

        if (Time.frameCount % mFPSCalInterval == 0)
        {
            if (playerInfo != null)
            {
                WorldSvrManager inst = WorldSvrManager.Instance;

                mTotalFPS = 0;
            }
        }
        ssNPCVehicle.UpdateCount = 0;
    }


}
