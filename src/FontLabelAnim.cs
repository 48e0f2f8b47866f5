/*
 * Scales and moves a pooled label along curves from StartOffset toward EndOffset for lifeTime
 * seconds, then recycles it through its own ssObjectPool. It relies on lastTime, lifeTime,
 * scaleStrength, labelTrans and originalScale from LabelScoreAnim.
 */
using UnityEngine;

public class FontLabelAnim : LabelScoreAnim {

    public AnimationCurve offsetX;
    public AnimationCurve offsetY;
    public AnimationCurve lerpValue;

    private UIAnchor thisAnchor;
    private Vector2 startOffset = new Vector2(0, 0);
    private Vector2 endOffset = new Vector2(1, 1);
    public Vector2 StartOffset
    {
        get { return startOffset; }
        set { startOffset = value; }
    }
    /// <summary>
    /// Typed as Vector3 over a Vector2 field: the getter returns z as 0 and the setter drops z.
    /// </summary>
    public Vector3 EndOffset
    {
        get { return endOffset; }
        set { endOffset = value; }
    }
    protected override void Awake()
    {
        base.Awake();
        thisAnchor = gameObject.GetComponent<UIAnchor>();
    }
    protected override void Update()
    {
        if (Time.time < lastTime + lifeTime)
        {
            // This local shadows the field: it holds elapsed seconds.
            float lifeTime = Time.time - lastTime;
            float f_scaleStrength = scaleStrength.Evaluate(lifeTime);
            float f_offsetX = offsetX.Evaluate(lifeTime);
            float f_offsetY = offsetY.Evaluate(lifeTime);
            float f_lerpValue = lerpValue.Evaluate(lifeTime);

            labelTrans.localScale = Vector3.Scale(new Vector3(f_scaleStrength, f_scaleStrength, f_scaleStrength), originalScale);
            // With start (0,0), end (1,1), a lerp value of 0.5 and zero curve offsets the label
            // sits at (0.5, 0.5).
            thisAnchor.relativeOffset = Vector2.Lerp(startOffset, endOffset, f_lerpValue) + new Vector2(f_offsetX, f_offsetY);
        }
        else
        {
			// Requires an ssObjectPool on the same object.
			transform.GetComponent<ssObjectPool>().Recycle();
        }
    }
}
