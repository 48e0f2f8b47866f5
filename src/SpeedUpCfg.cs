using UnityEngine;

/// <summary>
/// An acceleration curve asset (under Resources/Curves): speed, scaled so top speed is 110, to an acceleration factor.
/// </summary>
public class SpeedUpCfg : MonoBehaviour
{
    public AnimationCurve speedUpCurves;
}
