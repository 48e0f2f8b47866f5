/*
 * Abstract base for graphics quality selectors: each hook is a virtual no-op that subclasses
 * override, and the default initial level is QL_Middle.
 */
using UnityEngine;

public abstract class ssGFXQualitySelector : MonoBehaviour
{
    public virtual ssGFXQuality.EQualityLevel InitQuality
    { get { return ssGFXQuality.EQualityLevel.QL_Middle; } }

    public virtual void Initialize() { }      //检测当前系统类型和配置，初始化质量等级

    public virtual void Tick() { }
    public virtual void OnAppPause(bool bPause) { }
    public virtual void OnEnterGameMode() { }
    /// <summary>
    /// Receives the settings in effect when game mode is left.
    /// </summary>
    public virtual void OnExitGameMode(ssGFXQuality.Settings curSettings) { }
}
