/*
 * Flies an energy orb UI element from the energy bar's screen spot toward the oil-free button over
 * lifeTime seconds, then plays "AngryBig" on that button and the energy bread button and hides
 * itself. Start caches the anchor, animations and target on first activation and then deactivates
 * the object. Each later OnEnable calls ResetData to restart the flight. In the tutorial the
 * object deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class EnergyAbsorb : MonoBehaviour {

    private Vector2 barRelPos;                          //电量条的UI Relative位置
    public float lifeTime = 0.5f;
    public AnimationCurve offsetXCurve;                 //电量球沿x轴的曲线
    public AnimationCurve offsetYCurve;                 //电量球沿y轴的曲线
    public AnimationCurve lerpCurve;                    //用于lerp电量球位移的曲线
    private Vector2 desRelPos;                          //对应的UI对象期望UI Relative位置
    private UIAnchor thisAnchor;                        //当前对象UIAnchor
    private float lastTime;                             //动画结束时间
    private Animation oilFreeAnim;                      //无油面包
    private bool beFirstEnable = true;                  //是否第一次调用Enable
    private Animation BreadBigAnim;                     //集气变大
    public GameObject effectLine;                       //拖尾轨迹
    private Transform enerbarTrans;                     //电量条
    private Camera curCamera;

	Transform EnergybarTrans
	{
		get
		{
			if(enerbarTrans == null && ssPlayerVehicle.Instance.energyBar != null)
			{
				enerbarTrans = ssPlayerVehicle.Instance.energyBar.barPos;
			}

			return enerbarTrans;
		}
	}

	// Use this for initialization
	void Start () {
       if (ssGame.bTutorial)
        {
            return;
        }
        // This local shadows the field: the UI camera is used for the target, while ResetData
        // stores the world camera in the field.
        Camera curCamera = ssGame.UICamera;
        thisAnchor = gameObject.GetComponent<UIAnchor>();
        thisAnchor.uiCamera = curCamera; 

        //无油面包
        GameObject oilObj = MenuInGame.Instance.mOilFreeBtn;
        oilFreeAnim = oilObj.GetComponent<Animation>();
        
        //将水平方向油滴UI相对坐标转换为[0,1]范围
        Vector3 oilpos = oilObj.transform.position;
        Vector3 oilV = thisAnchor.uiCamera.WorldToScreenPoint(oilpos);
        desRelPos = new Vector2(oilV.x / Screen.width, oilV.y / Screen.height);

        //集气变大
        GameObject breadObj = MenuInGame.Instance.mEnergyBreadTransBtn;
        BreadBigAnim = breadObj.GetComponent<Animation>();

        ResetData();
        // Cleared only after the first ResetData, so OnEnable does not call ResetData before Start
        // has cached the anchor and animations.
        beFirstEnable = false;
        gameObject.SetActiveRecursively(false);
    }
    void OnEnable()
    {
        if (ssGame.bTutorial)
        {
            gameObject.SetActiveRecursively(false);
            return;
        }
        if (!beFirstEnable)
        {
            ResetData();
        }
    }
	// Update is called once per frame
	void Update () {
        if (ssGame.bTutorial)
        {
            gameObject.SetActiveRecursively(false);
            return;
        }
        float nowTime = Time.time;
        if (nowTime < lastTime)
        {
            // lastTime is the end time, so this runs from 0 to lifeTime; with lifeTime 0.5, 0.2
            // seconds after ResetData gives 0.2.
            float timeStrength = Time.time - lastTime + lifeTime;
            float offsetX = this.offsetXCurve.Evaluate(timeStrength);
            float offsetY = this.offsetYCurve.Evaluate(timeStrength);
            float lerpValue = this.lerpCurve.Evaluate(timeStrength);
            //线性插值更新UI Relative pos
            thisAnchor.relativeOffset = Vector2.Lerp(barRelPos, desRelPos, lerpValue) + new Vector2(offsetX, offsetY); ;
        }
        else
        {
            // Each button's animation plays only if its object is active.
            if(BreadBigAnim.gameObject.active)
                BreadBigAnim.Play("AngryBig");
            if(oilFreeAnim.gameObject.active)
                oilFreeAnim.Play("AngryBig");
            gameObject.SetActiveRecursively(false);
        }
	}

    /// <summary>
    /// 重置数据
    /// </summary>
    void ResetData()
    {
        // Placed at screen centre until the first Update moves it along the path.
        thisAnchor.relativeOffset = new Vector2(0.5f, 0.5f);
        // Stores the end of the flight, not its start.
        lastTime = Time.time + lifeTime;
        curCamera = ssGameWorld.Instance.CurCamera; 

        //将屏幕上的位置线性进行[0,1]映射
        Vector3 v;
		if( EnergybarTrans )
		{
			v = curCamera.WorldToScreenPoint(EnergybarTrans.position);
		}
        else
			v = Vector3.one / 2;
        barRelPos = new Vector2(v.x / Screen.width, v.y / Screen.height);

        //拖尾effect
        StartCoroutine(DelayActiveLine(0.05f));

        // anim 
        oilFreeAnim.transform.localScale = Vector3.one;
        BreadBigAnim.transform.localScale = Vector3.one;
    }


    /// <summary>
    /// Turns the trail off at once and back on after delay seconds.
    /// </summary>
    System.Collections.IEnumerator DelayActiveLine(float delay = 0)
    {
        effectLine.SetActiveRecursively(false);
        yield return new WaitForSeconds(delay);
        effectLine.SetActiveRecursively(true);
    }
}
