/*
 * Samples ValueCurve over time. Update advances a timer and GetValue returns the curve at that
 * timer, so time 0 is when Reset last ran or the component started.
 */
using UnityEngine;

public class CurveCfg : MonoBehaviour
{
    public AnimationCurve ValueCurve;

    float Value = 0;
    float ValueTimer = 0;

    public void Reset()
    {
        ValueTimer = 0;

        // This value holds only until the next Update, which samples the curve at the reset timer.
        Value = ValueCurve.Evaluate(Time.time);
    }

    public float GetValue()
    {
        return Value;
    }

	void Start ()
    {
	
	}
	
	void Update ()
    {
        ValueTimer += Time.deltaTime;
        Value = ValueCurve.Evaluate(ValueTimer);
	}
}
