using System;
using UnityEngine;

/// <summary>
/// Graphics quality. Sits on the GFX/ssGFXQuality prefab, which ssGame loads and initializes
/// without instantiating it. The level starts at the selector's choice (an ssGFXQualitySelector on
/// the same object, QL_Middle without one) and drops to QL_Low on the device models listed in
/// AndroidAdaptCfg. A higher level number is a lighter setting.
/// </summary>
public class ssGFXQuality : MonoBehaviour
{
    public enum EQualityLevel
    {
        QL_High = 0,
        QL_Middle = 1,
        QL_Low = 2,
        QL_VeryLow = 3,
    }

    [Serializable]
    public class Settings
    {
        /// <summary>
        /// Share of wreck effects (fire, debris) an NPC car shows when destroyed, 0 to 1.
        /// </summary>
        public float BoostParticleRate = 1f;

        /// <summary>
        /// Layers the main camera leaves out in a race.
        /// </summary>
        public int CulledLayers = 0;

        public Settings(float boostParticleRate, int culledLayers)
        {
            BoostParticleRate = boostParticleRate;
            CulledLayers = culledLayers;
        }
    }

    // Layer 11 holds the optional effects (see EffectOptimize).
    private const int EffectLayer = 11;

    /// <summary>
    /// The settings of each level, indexed by EQualityLevel.
    /// </summary>
    public Settings[] LevelSettings = new Settings[]
    {
        new Settings(1f, 0),
        new Settings(0.6f, 0),
        new Settings(0.3f, 1 << EffectLayer),
        new Settings(0.1f, 1 << EffectLayer),
    };

    private static ssGFXQuality mInstance = null;
    public static ssGFXQuality Instance
    {
        get { return mInstance; }
    }

    private ssGFXQualitySelector mSelector = null;
    private EQualityLevel mCurrentLevel = EQualityLevel.QL_Middle;
    private bool mInGameMode = false;

    public EQualityLevel CurrentLevel
    {
        get { return mCurrentLevel; }
    }

    public Settings CurSetting
    {
        get { return LevelSettings[Mathf.Clamp((int)mCurrentLevel, 0, LevelSettings.Length - 1)]; }
    }

    public void Initialize()
    {
        mInstance = this;
        mSelector = GetComponent<ssGFXQualitySelector>();
        if (mSelector != null)
        {
            mSelector.Initialize();
        }
        mCurrentLevel = ChooseLevel();
    }

    /// <summary>
    /// Chooses the level again, after a new AndroidAdaptCfg has come in.
    /// </summary>
    public void ReInitialize()
    {
        mCurrentLevel = ChooseLevel();
        if (mInGameMode)
        {
            ApplyLayerCullingSetting();
        }
    }

    private EQualityLevel ChooseLevel()
    {
        EQualityLevel level = (mSelector != null) ? mSelector.InitQuality : EQualityLevel.QL_Middle;
        if (ssPlayerProfile.Instance != null
            && ssPlayerProfile.Instance.GetAndroidAdaptCfg(SystemInfo.deviceModel.ToLower()) != null
            && level < EQualityLevel.QL_Low)
        {
            level = EQualityLevel.QL_Low;
        }
        return level;
    }

    /// <summary>
    /// Leaves the culled layers of the current setting out of the main camera.
    /// </summary>
    public void ApplyLayerCullingSetting()
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            cam.cullingMask &= ~CurSetting.CulledLayers;
        }
    }

    public void Tick()
    {
        if (mSelector != null)
        {
            mSelector.Tick();
        }
    }

    public void OnAppPause(bool bPause)
    {
        if (mSelector != null)
        {
            mSelector.OnAppPause(bPause);
        }
    }

    public void OnEnterGameMode()
    {
        mInGameMode = true;
        if (mSelector != null)
        {
            mSelector.OnEnterGameMode();
        }
    }

    public void OnExitGameMode()
    {
        mInGameMode = false;
        if (mSelector != null)
        {
            mSelector.OnExitGameMode(CurSetting);
        }
    }
}
