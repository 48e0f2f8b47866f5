/*
 * Base animation for pooled score labels. Update scales the label by scaleStrength, evaluated at
 * the seconds since lastTime, and sends it back to its pool once lifeTime has passed. Reset
 * restarts the clock and restores scale and alpha, so a reused label starts fresh.
 */
using UnityEngine;

public class LabelScoreAnim : MonoBehaviour {
    protected Vector3 originalScale;
    protected Transform labelTrans;
    protected UILabel label;
    protected float lastTime;
	public AnimationCurve scaleStrength;
	public float lifeTime = 5f;
    protected virtual void Awake()
    {
        labelTrans = transform;
        originalScale = labelTrans.localScale;
        label = transform.GetComponent<UILabel>();
        lastTime = Time.time;
    }
    
    protected virtual void Update()
    {
        // The curve clock starts at Awake and restarts at each Reset.
        float scale = scaleStrength.Evaluate(Time.time - lastTime);
        
        labelTrans.localScale = Vector3.Scale(new Vector3(scale, scale, scale), originalScale);
        
        if (Time.time > lastTime + lifeTime)
        {
            transform.GetComponent<ssObjectPool>().Recycle();
        }
    }
    
    public virtual void Reset()
    {
        lastTime = Time.time;
        
        labelTrans.localScale = originalScale;
        label.alpha = 1f;
    }
}
