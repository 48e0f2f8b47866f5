/*
 * Spawns pooled floating score and text labels at screen positions, under a root object created
 * from rootTemplate. Each ScoreType value indexes passedLabel and the pools taken from it in
 * Awake. OnAddScore and OnAddFont allocate a label, reset its animation, parent it under the root
 * and set its UIAnchor offset as a screen fraction. limLabelCount caps how many calls per frame
 * may show a label and is zeroed in LateUpdate. Clear force-clears the pools and destroys the
 * root.
 */
using UnityEngine;
using Protocol;

public class ScoreAdded : MonoBehaviour {
    public GameObject[] passedLabel;
    protected ssObjectPool[] passedLabelPools = null;

    public Camera thisCam;
    public GameObject rootTemplate;
    GameObject scoreRoot;
    UIAnchor thisUIAnchor;
    /// <summary>
    /// Counts calls made this frame, whether or not they showed a label.
    /// </summary>
    int limLabelCount;
    Transform fontDesTrans;
    bool isNO2 = false;
    bool isMainCam = false;

    public bool IsNO2
    {
        get { return isNO2; }
        set { isNO2 = value; }
    }

    public bool IsMainCam
    {
        get { return isMainCam; }
        set
        {
            isMainCam = value;
        }
    }

    public Transform FontDesTrans
    {
        get
        {
            return fontDesTrans;
        }
    }
    void Awake()
    {
        // > create scorelabel root
        scoreRoot = (GameObject)Object.Instantiate(rootTemplate, transform.position, Quaternion.identity);
        // Any nonzero main camera id counts as the main camera; this changes only the random y
        // range in the IsNO2 layout.
        if(ssGame.MainCameraID!=0) 
        {
            IsMainCam = true;
        }
        else
        {
            IsMainCam = false;
        }
        
        scoreRoot.layer = 8; // ui layer

        // > get object pool depend on score types;
        passedLabelPools = new ssObjectPool[passedLabel.Length];
        // A pool slot stays null where passedLabel has no template, and that score type then shows
        // nothing.
        for (int i = 0; i < passedLabelPools.Length; i++)
        {
            if (passedLabel[i] != null)
            {
                passedLabelPools[i] = passedLabel[i].GetComponent<ssObjectPool>().RuntimePool;
            }
        }
    }

    public void Clear()
    {
        if (passedLabelPools != null)
        {
            for (int i = 0; i < passedLabelPools.Length; i++)
            {
                if (passedLabelPools[i] != null)
                {
                    passedLabelPools[i].ForceClear();
                }
                passedLabelPools[i] = null;
            }
            passedLabelPools = null;
        }

        NGUITools.Destroy(scoreRoot);
    }
    
    void LateUpdate()
    {
        limLabelCount = 0;
    }
    
    /// <summary>
    /// Shows at most iMaxScoreShow labels per frame. Score types beyond passedLabel, null pools,
    /// EST_BOSSBONUS and failed allocations show nothing, yet every call, rejected ones included,
    /// counts toward the cap.
    /// </summary>
    public void OnAddScore(ScoreType scoreType, int addScore, Vector3 scrPos, int iMaxScoreShow = 1)
    {
        // limit :  > a score label will appear per frame, automatic recycle
        if (limLabelCount < iMaxScoreShow && (int)scoreType < passedLabel.Length)
        {
            ssObjectPool poolScore = passedLabelPools[(int)scoreType];
   
            if (scoreType == ScoreType.EST_BOSSBONUS)
            {
                poolScore = null;
            }

            if (poolScore == null)
            {
                return;
			}
			
			GameObject labelGO = poolScore.Alloc();

            if (!labelGO)
            {
                return;
            }
            // Parked far above the origin until the anchor places it.
            labelGO.transform.position = ssUtil.ZeroVect + new Vector3(0.0f, 1000f, 0.0f);
            labelGO.transform.rotation = scoreRoot.transform.rotation;

            LabelScoreAnim scoreAnim = labelGO.GetComponent<LabelScoreAnim>();
            scoreAnim.Reset();

            UILabel label = labelGO.GetComponent<UILabel>();
            
            Vector2 pos = new Vector2(0f, 0f);
            
            if (IsNO2)
            {
                if (IsMainCam)
                {
                    // Example: scrPos.y 480 of 640 gives 0.75; with a random 0.5 this yields |0.75
                    // - 0.5| * 2 = 0.5.
                    pos = new Vector2(scrPos.x / Screen.width, Mathf.Abs(scrPos.y / Screen.height - Random.Range(0.45f, 0.52f)) * 2f);
                }
                else
                {
                    pos = new Vector2(scrPos.x / Screen.width, Mathf.Abs(scrPos.y / Screen.height - Random.Range(0.3f, 0.38f)) * 2f);
                }
            }
            else
            {
                // Both camera cases subtract 0.15 from the normalized y; for example, 320 of 640
                // gives 0.35.
                if (IsMainCam)
                {
                    pos = new Vector2(scrPos.x / Screen.width, scrPos.y / Screen.height - 0.15f);
                }
                else
                {
                    pos = new Vector2(scrPos.x / Screen.width, scrPos.y / Screen.height - 0.15f);
                }
            }

            labelGO.transform.parent = scoreRoot.transform;
            thisUIAnchor = labelGO.GetComponent<UIAnchor>();
            thisUIAnchor.uiCamera = ssGameWorld.Instance.uiCamera;
            // Rock-dodge adds the 0.15 back, so outside IsNO2 it sits at the raw normalized
            // height.
            if (scoreType == ScoreType.EST_ROCK_DODGE)
            {
                thisUIAnchor.relativeOffset = pos + new Vector2(0, 0.15f);
            }
            else
            {
                thisUIAnchor.relativeOffset = pos;
            }

            // Only coin scores get a leading plus sign.
            if (scoreType == ScoreType.EST_GETCOIN)
            {
                label.text = "+" + ssUtil.FmtNum(addScore);
            }
            else
            {
                label.text = ssUtil.FmtNum(addScore);
            }
        }

        limLabelCount++;
    }

    /// <summary>
    /// Allocates a text label and gives its FontLabelAnim a start offset at scrPos and an end
    /// offset at FontDesTrans projected through the UI camera, both as screen fractions. One label
    /// per frame is allowed whatever the caller wants, and scoreType must index an existing pool
    /// slot.
    /// </summary>
    public void OnAddFont(ScoreType scoreType, string str, Vector3 scrPos)
    {
        if (limLabelCount < 1)
        {
            ssObjectPool poolScore = passedLabelPools[(int)scoreType];

            if (poolScore == null)
            {
                return;
            }

            GameObject labelGO = poolScore.Alloc();

            if (!labelGO)
            {
                return;
            }
            labelGO.transform.position = ssUtil.ZeroVect + new Vector3(0.0f, 1000f, 0.0f);
            labelGO.transform.rotation = scoreRoot.transform.rotation;

            FontLabelAnim scoreAnim = labelGO.GetComponent<FontLabelAnim>();
            scoreAnim.Reset();

            UILabel label = labelGO.GetComponent<UILabel>();
            label.text = str;

            Vector3 tmp = ssGame.UICamera.WorldToScreenPoint(FontDesTrans.position);
            Vector2 posEnd = new Vector2(tmp.x / Screen.width, tmp.y / Screen.height);
            Vector2 posStart = new Vector2(scrPos.x / Screen.width, scrPos.y / Screen.height);
            labelGO.transform.parent = scoreRoot.transform;
            thisUIAnchor = labelGO.GetComponent<UIAnchor>();
            thisUIAnchor.uiCamera = ssGameWorld.Instance.uiCamera;
            thisUIAnchor.relativeOffset = posStart;

            scoreAnim.StartOffset = posStart;
            scoreAnim.EndOffset = posEnd;
        }

        limLabelCount++;
    }
}
