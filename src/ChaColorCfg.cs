/*
 * Holds per-combo top and bottom colour pairs in an inspector array that ChaScoreAnim reads to
 * colour the combo label.
 */
using UnityEngine;

[System.Serializable]
public class GradientColor
{
    /// <summary>
    /// 上方颜色
    /// </summary>
    public Color upColor = Color.white;
    /// <summary>
    /// 下方颜色
    /// </summary>
    public Color downColor = Color.white;
}

public class ChaColorCfg : MonoBehaviour
{
    public GradientColor[] chaColors;
}
