/*
 * Component that only holds an AnimationCurve assigned in the inspector.
 */
using UnityEngine;
public class ssCameraCurveContainer : MonoBehaviour
{
    public AnimationCurve lerpCurve = null;
}
