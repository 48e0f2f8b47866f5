/*
 * Draws a level-select map that is split into blocks of four stations and lets the player page
 * between blocks by swiping or pressing arrows. Two map roots take turns: odd blocks are drawn on
 * m_MapRoot1 and even blocks on m_MapRoot2, so one root can slide in while the other slides out.
 * RebuildWidget does a full redraw after the station configuration arrives. OnMapMove does the
 * same work for one block and then starts the slide tweens. Arrows linking stations are kept in
 * m_NewArrowList while on screen and in m_OldArrowList until the outgoing slide ends. The block
 * last viewed is saved in PlayerPrefs under a key for each player.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;

public class MenuSelectLevel : MenuComponent<MenuSelectLevel>
{
    public GameObject m_MapRoot1;
    public GameObject m_MapRoot2;

    public GameObject m_CurBossDiffuseEffect;
    public GameObject m_CurNormalDiffuseEffect;
    public GameObject m_CurUnlockEffect;
    public GameObject m_UpgradeBossEffect;
    public GameObject m_UpgradeNormalEffect;

    public GameObject m_ButtonRacer;
    public GameObject m_ButtonArsenal;
    public GameObject m_ButtonGarage;

    public UILabel m_LevelName;
    public UILabel m_LevelNumber;
    public UILabel m_LevelTip;

    public GameObject m_LeftMapBlock;
    public GameObject m_RightMapBlock;

    /// <summary>
    /// Number of stations in one block. Station index i lies in 1-based block i / 4 + 1, so station
    /// 9 is in block 3.
    /// </summary>
    int POINTS_ONE_BLOCK = 4;
    /// <summary>
    /// Horizontal distance between the root on screen and the parked root. It is also used to shift
    /// stations from a neighbouring block into this root's coordinates for the arrows that cross a
    /// block edge.
    /// </summary>
    int BLOCK_WIDTH = 1136;
    /// <summary>
    /// Set by CalMapBlock to the station count divided by four, rounded up, so 10 stations give 3
    /// blocks.
    /// </summary>
    int MAX_MAP_BLOCK;
    
    /// <summary>
    /// 1-based block on screen. Its parity picks the root: odd uses m_MapRoot1 and even uses
    /// m_MapRoot2.
    /// </summary>
    int m_CurrentMapBlock = 1;

    /// <summary>
    /// Direction of the last page move. MOVE_LEFT means the content slides left and the block
    /// number grows. RebuildLevelArrow uses this to decide which edge arrow it keeps.
    /// </summary>
    MoveDirection m_direction = MoveDirection.MOVE_LEFT;

    /// <summary>
    /// The root that is currently shown. The next OnMapMove tweens it off screen.
    /// </summary>
    GameObject m_OldMapRoot = null;

    public GameObject m_CountPoint;

    /// <summary>
    /// Highlight created in Awake and placed over the dot of the current block by
    /// RefreshCountPoint.
    /// </summary>
    GameObject m_CountPointMask;

    /// <summary>
    /// One dot for each map block, rebuilt only when the block count changes.
    /// </summary>
    List<GameObject> m_CountPointList = new List<GameObject>();

    /// <summary>
    /// Arrows drawn for the block on screen. The first entry is treated as the left edge arrow and
    /// the last entry as the right edge arrow.
    /// </summary>
    List<GameObject> m_NewArrowList = new List<GameObject>();
    /// <summary>
    /// Arrows of the previous block, destroyed once the slide-out tween finishes.
    /// </summary>
    List<GameObject> m_OldArrowList = new List<GameObject>();
    /// <summary>
    /// Pointer position saved in OnStart, so OnEnd can work out the swipe.
    /// </summary>
    Vector3 m_StartPos = Vector3.zero;

    /// <summary>
    /// Reference aspect ratio of 1020:640. Station X positions are stretched relative to it.
    /// </summary>
    int BASE_SCREEN_WIDTH = 1020;
    int BASE_SCREEN_HEIGHT = 640;

    /// <summary>
    /// Added to station Y values so an arrow starts above the station's origin.
    /// </summary>
    int deltaY = 30;

    /// <summary>
    /// Offset of the current-station effect from the station position.
    /// </summary>
    int diffuseEffectDeltaX = 58;
    int diffuseEffectDeltaY = 99;
    int diffuseEffectZ = -62;
    
    public enum MoveDirection
    {
        MOVE_RIGHT,
        MOVE_LEFT
    };

	void Awake ()
    {
        // RebuildWidget draws nothing until ssLevelData.m_EnableRefresh is true, so the
        // configuration is requested as early as possible.
        ssLevelData.ReqGetStationCfg();
        m_CountPointMask = Instantiate(Resources.Load("UI/Normal/CountPointMask")) as GameObject;
        m_CountPointMask.transform.parent = m_CountPoint.transform;

        UISprite sprite = m_CountPointMask.GetComponent<UISprite>();
        // The scale is set to the sprite's outer pixel size so the mask renders at native size,
        // the same as the dots built in RefreshCountPoint.
        m_CountPointMask.transform.localScale = new Vector3(sprite.sprite.outer.width, sprite.sprite.outer.height, 1);

        foreach (GameObject obj in m_NewArrowList)
        {
            Destroy(obj);
        }
        m_NewArrowList.Clear();

        foreach (GameObject obj in m_OldArrowList)
        {
            Destroy(obj);
        }
        m_OldArrowList.Clear();
    }
    
    /// <summary>
    /// Each dialogue is shown once on a device, because the PlayerPrefs keys are not tied to a
    /// player ID. The key is written before the dialogue opens. Dialogue 2 waits until every level
    /// has been passed.
    /// </summary>
    protected override void AfterVisible()
    {
        if (false == PlayerPrefs.HasKey("Talks1HasShow"))
        {
            PlayerPrefs.SetInt("Talks1HasShow", 1);
            MenuTalks.Instance.ShowTalks(1);
        }

        if (ssLevelData.IsAllLevelPassed() && false == PlayerPrefs.HasKey("Talks2HasShow"))
        {
            PlayerPrefs.SetInt("Talks2HasShow", 1);
            MenuTalks.Instance.ShowTalks(2);
        }
    }

    public override void RebuildWidget()
    {
        // The whole object is hidden and the configuration requested again. The method returns
        // before any map state is touched.
        if (false == ssLevelData.m_EnableRefresh)
        {
            gameObject.SetActiveRecursively(false);
            
            ssLevelData.ReqGetStationCfg();
            return;
        }

        // Every arrow from an earlier build is destroyed, because a full rebuild may land on a
        // different block.
        foreach (GameObject obj in m_NewArrowList)
        {
            Destroy(obj);
        }
        m_NewArrowList.Clear();

        foreach (GameObject obj in m_OldArrowList)
        {
            Destroy(obj);
        }
        m_OldArrowList.Clear();

        // Forces the MOVE_LEFT branch of RebuildLevelArrow, which draws the inner arrows and the
        // right edge arrow. The left edge arrow is built separately below.
        m_direction = MoveDirection.MOVE_LEFT;

      

        // Station X positions are stretched once per loaded configuration, and the flag stops
        // repeated rebuilds from compounding the change. Example at 1136x640: 1.775 / 1.59375 is
        // about 1.1137, so iPosX 500 becomes 556 after the int cast.
        if (false == ssLevelData.m_bScaled)
        {
            float fScreenRatio = (float) Screen.width / (float) Screen.height;
            float fRatio = fScreenRatio / ((float)BASE_SCREEN_WIDTH / BASE_SCREEN_HEIGHT);

            

            for (int i = 0; i < ssLevelData.m_LevelCfg.Count; ++i)
            {
                SingleStationCfg cfg = ssLevelData.GetLevelCfg((uint)i);
                if (cfg != null)
                {
                    cfg.iPosX = (int)((float)cfg.iPosX * fRatio);
                }
            }
            ssLevelData.m_bScaled = true;
        }
        
        // All effects start hidden. ShowPlayingLevelEffect turns the matching one back on.
        m_CurBossDiffuseEffect.SetActiveRecursively(false);
        m_CurNormalDiffuseEffect.SetActiveRecursively(false);
        m_CurUnlockEffect.SetActiveRecursively(false);
        m_UpgradeBossEffect.SetActiveRecursively(false);
        m_UpgradeNormalEffect.SetActiveRecursively(false);

        // CalMapBlock must run first, because it sets MAX_MAP_BLOCK and restores
        // m_CurrentMapBlock, which every later step reads.
        CalMapBlock();
        RebuildMapBlock();

        RefreshCountPoint();

        // For block 3 this links station 7, the last one of block 2, to station 8, the first one
        // on screen.
        if (m_CurrentMapBlock > 1)//build the first area
        {
            GameObject theMapRoot = m_CurrentMapBlock % 2 == 0 ? m_MapRoot2 : m_MapRoot1;
            var attachPoint = theMapRoot.transform.Find("Line");

            int theLeftStationIndex = (m_CurrentMapBlock - 1) * POINTS_ONE_BLOCK;
            int theLeftLeftStationIndex = theLeftStationIndex - 1;
            BuildTheLeftLevelArrow(theLeftStationIndex, theLeftLeftStationIndex, attachPoint);
        }

        RebuildLevelArrow();

        HideUnshowedRoot();

        // The effect is shown only when the block on screen holds the latest unlocked station.
        if (IsInFarestBlock())
        {
            ShowPlayingLevelEffect(true);
        }
        else
        {
            ShowPlayingLevelEffect(false);
        }
        ShowLevelInfo();

        ShowPassCommonStarTip();

        HideBlockArrow();


        // The button icons follow the current racer, weapon and car IDs. MakePixelPerfect resizes
        // each sprite to its native size.
        UISprite uiRacer = m_ButtonRacer.transform.Find("Racer").GetComponent<UISprite>();
        uiRacer.spriteName = "QuickRacer" + ssPlayerInfo.CurRacerID.ToString();
        uiRacer.MakePixelPerfect();


        UISprite uiArsenal = m_ButtonArsenal.transform.Find("Weapon").GetComponent<UISprite>();
        uiArsenal.spriteName = ssPlayerInfo.CurWeaponID.ToString();
        uiArsenal.MakePixelPerfect();


        UISprite uiGarage = m_ButtonGarage.transform.Find("Car").GetComponent<UISprite>();
        uiGarage.spriteName = Garage.Instance.m_CurrentSelectedHasCarID.ToString();
        uiGarage.MakePixelPerfect();
    }

    /// <summary>
    /// Two map blocks make one chapter. Blocks 1 and 2 show LevelName0 and number 1, and block 3
    /// shows LevelName1 and number 2.
    /// </summary>
    public void ShowLevelInfo()
    {
        string theStringID = "LevelName" + ((m_CurrentMapBlock-1) / 2);
        m_LevelName.text = Localization.instance.Get(theStringID);
        m_LevelNumber.text = (((m_CurrentMapBlock - 1) / 2) + 1).ToString();
        m_LevelTip.text = Localization.instance.Get("SelectLevel_LevelTip");
    }

    /// <summary>
    /// The popup appears once per player, and only when the last end-game result has the
    /// first-win-rate flag, the selected level is 0 and level 0's rate record is passed. After the
    /// popup, the stored value stops it from appearing again.
    /// </summary>
    public void ShowPassCommonStarTip()
    {
        int iValue = GetPassCommonValue();
        if (0 == iValue)
        {
            CSResEndGamePara para = ssGameData.m_SingleEndGameResult;
            if (null != para)
            {
                uint theFlag = para.dwFlag;
                bool bIsFirstWinRate = ssUtil.HasCertainInfo(theFlag, ENMENDGAMEFLAG.EEGF_FIRST_WIN_RATE);

                
                if (bIsFirstWinRate && 0 == ssLevelData.m_SelectedLevelID && ssLevelData.IsRateRecordPassed(0, 0))
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, Localization.instance.Get("LevelSelect_PassTip"));
                    SetPassCommonValue();
                }
            }
        }
    }

    public void RefreshCountPoint()
    {
        // The dots are recreated only when their count differs from the block count. After that,
        // only colours and the mask position change.
        if (m_CountPointList.Count != MAX_MAP_BLOCK)
        {
            foreach (GameObject obj in m_CountPointList)
            {
                Destroy(obj);
            }
            m_CountPointList.Clear();

            int deltaX = 20;
            // Centres the row. With 5 blocks, 5 / 2 * 20 = 40, so the dots sit at -40, -20, 0, 20
            // and 40.
            int initCenter = -(MAX_MAP_BLOCK / 2 * deltaX);
            for (int i = 0; i < MAX_MAP_BLOCK; ++i)
            {
                GameObject obj = Instantiate(Resources.Load("UI/Normal/CountPoint")) as GameObject;
                obj.transform.parent = m_CountPoint.transform;
                obj.transform.localPosition = new Vector3(initCenter + deltaX * i, 0, 0);

                UISprite sprite = obj.GetComponent<UISprite>();
                obj.transform.localScale = new Vector3(sprite.sprite.outer.width, sprite.sprite.outer.height, 1);

                m_CountPointList.Add(obj);
            }
        }

        // The 0-based block of the farthest passed level, clamped to the last dot. If the farthest
        // level is 9, dots 0 to 2 turn white and the rest turn grey.
        int passAreaIndex = Mathf.Min(ssLevelData.GetTheFarestPassedLevel() / POINTS_ONE_BLOCK, m_CountPointList.Count - 1);

        for (int i = 0; i <= passAreaIndex; ++i)
        {
            UISprite sprite = m_CountPointList[i].GetComponent<UISprite>();
            sprite.color = Color.white;
        }

        for (int i = passAreaIndex + 1; i < m_CountPointList.Count; ++i)
        {
            UISprite sprite = m_CountPointList[i].GetComponent<UISprite>();
            sprite.color = Color.grey;
        }

        // The mask moves only when the current block has a dot.
        if (m_CurrentMapBlock - 1 >= 0 && m_CurrentMapBlock - 1 < m_CountPointList.Count)
        {
            m_CountPointMask.transform.localPosition = m_CountPointList[m_CurrentMapBlock - 1].transform.localPosition;
        }
    }

    /// <summary>
    /// Rounds the block count up, so a final partial block still gets its own page. A saved block
    /// of 1 or more replaces the current one.
    /// </summary>
    void CalMapBlock()
    {
        if (ssLevelData.m_LevelCfg.Count % POINTS_ONE_BLOCK > 0)
        {
            MAX_MAP_BLOCK = ssLevelData.m_LevelCfg.Count / POINTS_ONE_BLOCK + 1;
        }
        else
        {
            MAX_MAP_BLOCK = ssLevelData.m_LevelCfg.Count / POINTS_ONE_BLOCK;
        }

        //Recover the saved mapblock
        int theSavedID = GetMapBlockID();
        if (theSavedID >= 1)
        {
            m_CurrentMapBlock = theSavedID;
        }
    }

    /// <summary>
    /// The current root goes to X 0 and the other root waits one block width to the right. The
    /// current root is then recorded as m_OldMapRoot, so the next move slides it out.
    /// </summary>
    void RebuildMapBlock()
    {
	    if (m_CurrentMapBlock % 2 == 0)
	    { 
		    m_MapRoot2.transform.localPosition = new Vector3(0, 0, 0);
		    m_MapRoot1.transform.localPosition = new Vector3(BLOCK_WIDTH, 0, 0);
    	}
	    else
	    { 
		    m_MapRoot1.transform.localPosition = new Vector3(0, 0, 0);
		    m_MapRoot2.transform.localPosition = new Vector3(BLOCK_WIDTH, 0, 0);
    	}
	
	    GameObject theMapRoot = m_CurrentMapBlock % 2 == 0 ? m_MapRoot2 : m_MapRoot1;

	    AttachMapPoint(theMapRoot);
	    
	    m_OldMapRoot = theMapRoot;
    }

    void AttachMapPoint(GameObject mapRoot )
    {
    	// Visits the four station indices of the current block. Block 2 covers i from 4 to 7,
    	// which map to the children Level1 through Level4.
    	for (int i = (m_CurrentMapBlock - 1) * POINTS_ONE_BLOCK; i < m_CurrentMapBlock * POINTS_ONE_BLOCK; ++i)
    	{
            //find the map point
            var itemPoint = mapRoot.transform.Find("Level");

            if (null != itemPoint)
            {
                string thePointName = "Level" + ((i % POINTS_ONE_BLOCK) + 1);
                var itemPointToSet = itemPoint.Find(thePointName);

                if (null != itemPointToSet)
                {
                    SingleStationCfg theCfg = ssLevelData.GetLevelCfg((uint)(i));
                    if (null != theCfg)
                    {
                        itemPointToSet.localScale = Vector3.one;
                        //restore the scale change
                        itemPointToSet.localPosition = new Vector3(theCfg.iPosX, theCfg.iPosY, 0);

                        // ItemLevelMap keeps the configuration data. OnSelectLevel later reads
                        // dwStationID and m_bNeedKey from it.
                        itemPointToSet.gameObject.GetComponent<ItemLevelMap>().Init(theCfg);
                    }
                    else
                    {
                        // Slots with no configuration are hidden, for example past the last
                        // station in a partial block.
                        itemPointToSet.gameObject.SetActiveRecursively(false);
                    }
                }
            }

            
    	}
    }

    /// <summary>
    /// After a move, the previous block's arrows are queued for destruction. The exception is the
    /// arrow that crosses the shared edge, which stays on and is reused.
    /// </summary>
    void RebuildLevelArrow()
    {
        if (m_direction == MoveDirection.MOVE_LEFT)
        {
            GameObject theTheRightArrow = GetTheRightArrow();

            // The kept right edge arrow becomes the only entry, at index 0. A later move back
            // therefore finds it with GetTheLeftArrow.
            foreach(GameObject obj in m_NewArrowList)
            {
                if (obj != theTheRightArrow)
                {
                    m_OldArrowList.Add(obj);
                }
            }
            m_NewArrowList.Clear();
            if (null != theTheRightArrow)
            {
                m_NewArrowList.Add(theTheRightArrow);
            }
          

            GameObject theMapRoot = m_CurrentMapBlock % 2 == 0 ? m_MapRoot2 : m_MapRoot1;

            var attachPoint = theMapRoot.transform.Find("Line");

            // Links each pair of neighbouring stations in the block, which gives three arrows for
            // a full block. BuildOneLevelArrow skips a pair when either configuration is null.
            for (int i = (m_CurrentMapBlock - 1) * POINTS_ONE_BLOCK; i < m_CurrentMapBlock * POINTS_ONE_BLOCK - 1; ++i)
            {
                SingleStationCfg curStationCfg = ssLevelData.GetLevelCfg((uint)(i));
                SingleStationCfg nextStationCfg = ssLevelData.GetLevelCfg((uint)(i+1));

                BuildOneLevelArrow(curStationCfg, nextStationCfg, attachPoint);
            }

            // For block 2 this links station 7 to station 8 in the next block.
            int theRightStationIndex = m_CurrentMapBlock * POINTS_ONE_BLOCK - 1;
            int theRightRightStationIndex = theRightStationIndex + 1;
                

            BuildTheRightLevelArrow(theRightStationIndex, theRightRightStationIndex, attachPoint);

        }
        else if (m_direction == MoveDirection.MOVE_RIGHT)
        {
            GameObject theLeftArrow = GetTheLeftArrow();

            foreach (GameObject obj in m_NewArrowList)
            {
                if (obj != theLeftArrow)
                {
                    m_OldArrowList.Add(obj);
                }
            }
            m_NewArrowList.Clear();

            GameObject theMapRoot = m_CurrentMapBlock % 2 == 0 ? m_MapRoot2 : m_MapRoot1;
            var attachPoint = theMapRoot.transform.Find("Line");       

            // The left edge arrow is built first so it sits at index 0. The kept arrow is added
            // last, so GetTheRightArrow returns it.
            int theLeftStationIndex = (m_CurrentMapBlock - 1) * POINTS_ONE_BLOCK;
            int theLeftLeftStationIndex = theLeftStationIndex - 1;
            BuildTheLeftLevelArrow(theLeftStationIndex, theLeftLeftStationIndex, attachPoint);

            for (int i = (m_CurrentMapBlock - 1) * POINTS_ONE_BLOCK; i < m_CurrentMapBlock * POINTS_ONE_BLOCK - 1; ++i)
            {
                SingleStationCfg curStationCfg = ssLevelData.GetLevelCfg((uint)(i));
                SingleStationCfg nextStationCfg = ssLevelData.GetLevelCfg((uint)(i + 1));

                BuildOneLevelArrow(curStationCfg, nextStationCfg, attachPoint);
            }

            if (null != theLeftArrow)
            {
                m_NewArrowList.Add(theLeftArrow);
            }
        }
    }

    /// <summary>
    /// The previous block's last station belongs to the other root. A temporary configuration
    /// shifts it left by BLOCK_WIDTH so the arrow starts off screen to the left of this root.
    /// Nothing is drawn when either configuration is null.
    /// </summary>
    void BuildTheLeftLevelArrow(int theLeftStationIndex, int theLeftLeftStationIndex, Transform transAttachPoint)
    {
        SingleStationCfg theLeftStationCfg = ssLevelData.GetLevelCfg((uint)theLeftStationIndex);
        SingleStationCfg theLeftLeftStationCfg = ssLevelData.GetLevelCfg((uint)theLeftLeftStationIndex);

        if (theLeftLeftStationCfg != null && theLeftStationCfg != null)
        {

            SingleStationCfg curStationCfg = new SingleStationCfg();
            curStationCfg.iPosX = theLeftLeftStationCfg.iPosX - BLOCK_WIDTH;
            curStationCfg.iPosY = theLeftLeftStationCfg.iPosY;

            BuildOneLevelArrow(curStationCfg, theLeftStationCfg, transAttachPoint);
        }
    }

    /// <summary>
    /// The mirror of BuildTheLeftLevelArrow. The next block's first station is shifted right by
    /// BLOCK_WIDTH.
    /// </summary>
    void BuildTheRightLevelArrow(int theRightStationIndex, int theRightRightStationIndex, Transform transAttachPoint)
    {
        SingleStationCfg theRightStationCfg = ssLevelData.GetLevelCfg((uint)theRightStationIndex);
        SingleStationCfg theRightRightStationCfg = ssLevelData.GetLevelCfg((uint)theRightRightStationIndex);

        if (null != theRightStationCfg && null != theRightRightStationCfg)
        {
           
            SingleStationCfg nextStationCfg = new SingleStationCfg();
            nextStationCfg.iPosX = theRightRightStationCfg.iPosX + BLOCK_WIDTH;
            nextStationCfg.iPosY = theRightRightStationCfg.iPosY;

            BuildOneLevelArrow(theRightStationCfg, nextStationCfg, transAttachPoint);
        }

    }

    /// <summary>
    /// Returns the first entry of m_NewArrowList, or null when the list is empty, as it is after a
    /// full rebuild.
    /// </summary>
    GameObject GetTheLeftArrow()
    {
        if (m_NewArrowList.Count > 0)
        {
            return m_NewArrowList[0];
        }
        return null;
    }

    GameObject GetTheRightArrow()
    {
        if (m_NewArrowList.Count > 0)
        {
            return m_NewArrowList[m_NewArrowList.Count - 1];
        }
        return null;
    }

    /// <summary>
    /// The arrow is placed at the raised current station with z -1, stretched along X to the
    /// station distance and rotated by asin(dy / length). From (0,0) to (300,400) the length is 500
    /// and the angle is asin(0.8), about 53.13 degrees.
    /// </summary>
    void BuildOneLevelArrow(SingleStationCfg currentStationCfg, SingleStationCfg nextStationCfg, Transform attchPoint)
    {
        if (null != currentStationCfg && null != nextStationCfg)
        {
            int curPosY = currentStationCfg.iPosY + deltaY;
            int nextPosY = nextStationCfg.iPosY + deltaY;
            GameObject itemLeftLevelArrow = Instantiate(Resources.Load("UI/Normal/ItemLevelArrow")) as GameObject;
            itemLeftLevelArrow.transform.parent = attchPoint.transform;
            itemLeftLevelArrow.transform.localScale = Vector3.one;
            itemLeftLevelArrow.transform.localPosition = new Vector3(currentStationCfg.iPosX, curPosY, -1);


            float fDis = Mathf.Pow((float)(nextStationCfg.iPosX - currentStationCfg.iPosX), 2) + Mathf.Pow((float)(nextPosY - curPosY), 2);

            float fLen = Mathf.Sqrt(fDis);

            Transform transArrow = itemLeftLevelArrow.transform.Find("Arrow");
            transArrow.localScale = new Vector3(fLen, transArrow.localScale.y, 1);
            // Skips the division when both points coincide. Asin keeps the angle between -90 and
            // 90 degrees, so the arrow leans up or down from the +X direction.
            if (fLen > 0)
            {
                float fSin = Mathf.Asin((nextPosY - curPosY) / fLen);
                float fAngle = fSin * 57.29578f; // 180.0f / PI = 57.29578f

                transArrow.localRotation = Quaternion.Euler(0, 0, fAngle);
            }

            // Registering the arrow lets edge-arrow reuse and later destruction find it.
            m_NewArrowList.Add(itemLeftLevelArrow);
        }
    }

    void OnSelectLevel(GameObject sender)
    {
        uint dwStationID = sender.transform.GetComponent<ItemLevelMap>().dwStationID;
        bool bNeedKey = sender.transform.GetComponent<ItemLevelMap>().m_bNeedKey;

        // A level that is not open is ignored unless it can be unlocked with keys.
        if (false == ssLevelData.IsLevelOpened(dwStationID) && false == bNeedKey)
        {
            return;
        }

        ssLevelData.m_SelectedLevelID = dwStationID;

        SingleStationCfg theCfg = ssLevelData.GetLevelCfg(dwStationID);

        // Asks the player to confirm the key cost. Choosing OK calls OnUnlockLevel for the level
        // just stored in m_SelectedLevelID.
        if (bNeedKey)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, OnUnlockLevel, null, string.Format(Localization.instance.Get("SelectLevel_ChargeKey"), theCfg.wKeyNum));
        }
        else
	    {
            // The intro dialogue plays only while the level has no rate record of 1 or more and
            // has a dialogue ID. EnterLevel then runs when the dialogue finishes.
            if (ssLevelData.GetRateRecord(ssLevelData.m_SelectedLevelID) < 1 && theCfg.wDialogID != 0)
            {
                MenuTalks.Instance.onFinished = new MenuTalks.OnFinished(EnterLevel);
                MenuTalks.Instance.ShowTalks(theCfg.wDialogID);
            }
            else
            {
                EnterLevel();
            }
	    }
    }

    private void EnterLevel()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.LEVEL_INFO);
    }

    private void OnGotoRacer()
    {
        // Records the state to return to before switching the view, and clears the racer button's
        // red point.
        MenuTopNav.m_StateFrom = ViewGarage.m_CurrentUIState;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.RACER);
        RedPoint.Touch("RacerButton", false);
    }

    private void OnGotoGarage()
    {
        MenuTopNav.m_StateFrom = ViewGarage.m_CurrentUIState;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
    }

    private void OnGotoArsenal()
    {
        MenuArsenalTopNav.m_StateFrom = ViewGarage.m_CurrentUIState;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.ARSENAL);
    }

    /// <summary>
    /// Reads the configuration again from the stored selection. The unlock request is sent only if
    /// the key cost can be afforded.
    /// </summary>
    private void OnUnlockLevel()
    {
        SingleStationCfg theCfg = ssLevelData.GetLevelCfg(ssLevelData.m_SelectedLevelID);
        if (ssItemData.CanAffordKeyCost(theCfg.wKeyNum))
        {
            ssLevelData.ReqUnlockStation(ssLevelData.m_SelectedLevelID);
  
        }
    }

    /// <summary>
    /// A left move shows the next block, and a right move shows the previous block.
    /// </summary>
    void OnMapMoveLeft()
    {
        m_direction = MoveDirection.MOVE_LEFT;
        OnMapMove(1);
    }

    void OnMapMoveRight()
    {
        m_direction = MoveDirection.MOVE_RIGHT;
        OnMapMove(-1);
    }

    /// <summary>
    /// Redraws the incoming block, then slides the old root one block width out in the move
    /// direction and the new root in from the other side, both over 0.1 seconds. Only the outgoing
    /// tween calls OnMapMoveFinished.
    /// </summary>
    void OnMapMove(int dir)
    {
        m_CurrentMapBlock += dir;

        // OnEnd already checks these bounds before calling a move.
        if (m_CurrentMapBlock < 1 || m_CurrentMapBlock > MAX_MAP_BLOCK)
            return;

        // Saved here so the next RebuildWidget reopens this block through CalMapBlock.
        SetMapBlockID(m_CurrentMapBlock);

        RefreshCountPoint();

        GameObject theMapRoot = m_CurrentMapBlock % 2 == 0 ? m_MapRoot2 : m_MapRoot1;

        // HideUnshowedRoot may have disabled this root's children, so it is reactivated before its
        // points are attached.
        theMapRoot.SetActiveRecursively(true);
        AttachMapPoint(theMapRoot);

        RebuildLevelArrow();

        if (IsInFarestBlock())
        {
            ShowPlayingLevelEffect(true);
        }
        else
        {
            ShowPlayingLevelEffect(false);
        }
        ShowLevelInfo();

        HideBlockArrow();

	    if (null != m_OldMapRoot)
	    {
            if (m_direction == MoveDirection.MOVE_LEFT)
            {
                TweenPosition twp = TweenPosition.Begin(m_OldMapRoot, 0.1f, new Vector3(-BLOCK_WIDTH, 0, 0));
                twp.method = UITweener.Method.EaseOut;
                twp.onFinished = OnMapMoveFinished;
            }
            else if(m_direction == MoveDirection.MOVE_RIGHT)
            {
                TweenPosition twp = TweenPosition.Begin(m_OldMapRoot, 0.1f, new Vector3(BLOCK_WIDTH, 0, 0));
                 twp.method = UITweener.Method.EaseOut;
                 twp.onFinished = OnMapMoveFinished;
            }
	    }

        // The incoming root is placed just off screen on the side it enters from. For a left move
        // it starts at +BLOCK_WIDTH and tweens to 0.
        if (m_direction == MoveDirection.MOVE_LEFT)
        {
            theMapRoot.transform.localPosition = new Vector3(BLOCK_WIDTH, 0, 0);
        }
        else if (m_direction == MoveDirection.MOVE_RIGHT)
	    {
            theMapRoot.transform.localPosition = new Vector3(-BLOCK_WIDTH, 0, 0);
	    }

         TweenPosition twpNew = TweenPosition.Begin(theMapRoot, 0.1f, new Vector3(0, 0, 0));
         twpNew.method = UITweener.Method.EaseOut;

        m_OldMapRoot = theMapRoot;
    }

    /// <summary>
    /// Runs after the outgoing slide. It destroys the previous block's arrows and hides the Level
    /// and MapBG children of the root that is no longer shown.
    /// </summary>
    void OnMapMoveFinished(UITweener tween)
    {
        foreach(GameObject obj in m_OldArrowList)
        {
            Destroy(obj);
        }
        m_OldArrowList.Clear();
        HideUnshowedRoot();
    }

    void OnStart()
    {
        m_StartPos = Input.mousePosition;
    }

    void OnEnd()
    {
        Vector3 vCurPos = Input.mousePosition;

        float deltaX = Mathf.Abs(vCurPos.x - m_StartPos.x);
        float deltaY = Mathf.Abs(vCurPos.y - m_StartPos.y);

        // A swipe counts only when it is more horizontal than vertical and longer than 3 pixels. A
        // rightward drag shows the previous block and a leftward drag shows the next.
        if (deltaX > deltaY && deltaX > 3)
        {
            if (vCurPos.x > m_StartPos.x && m_CurrentMapBlock > 1)
            {
                OnMapMoveRight();
            }
            else if (vCurPos.x < m_StartPos.x && m_CurrentMapBlock < MAX_MAP_BLOCK)
            {
                OnMapMoveLeft();
            }
        }
    }

    void OnSelectFriend(GameObject sender)
    {
        MenuFriendPlayLevel.Create(sender);
    }

    void HideUnshowedRoot()
    {
        // Picks the root with the opposite parity to the current block.
        GameObject theMapRoot = (m_CurrentMapBlock % 2 == 1) ? m_MapRoot2 : m_MapRoot1;

        theMapRoot.transform.Find("Level").gameObject.SetActiveRecursively(false);
        theMapRoot.transform.Find("MapBG").gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// The effect is placed at the latest unlocked station plus the fixed offset. A station with a
    /// boss ID above 0 gets the boss variant. The position is set even when the effect is hidden.
    /// </summary>
    void ShowPlayingLevelEffect(bool bShow)
    {
        //The top station is the playing station.
        SingleStationCfg mapPoint = ssLevelData.GetLevelCfg(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwLatestUnlockedStationID);
        if (null != mapPoint)
        {
            if (mapPoint.dwBossID > 0)
            {
                m_CurBossDiffuseEffect.SetActiveRecursively(bShow);
                m_CurBossDiffuseEffect.transform.localPosition = new Vector3(mapPoint.iPosX + diffuseEffectDeltaX, mapPoint.iPosY + diffuseEffectDeltaY, diffuseEffectZ);
            }
            else
            {
                m_CurNormalDiffuseEffect.SetActiveRecursively(bShow);
                m_CurNormalDiffuseEffect.transform.localPosition = new Vector3(mapPoint.iPosX + diffuseEffectDeltaX, mapPoint.iPosY + diffuseEffectDeltaY, diffuseEffectZ);
            }
        }
    }

    bool IsInFarestBlock()
    {
        // A latest unlocked station of 9 gives 9 / 4 + 1 = 3, so this is true only on block 3.
        int theFarestPlayingBlack = (int)ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwLatestUnlockedStationID / POINTS_ONE_BLOCK + 1;
        return theFarestPlayingBlack == m_CurrentMapBlock;
    }

    void SetMapBlockID(int mapBlock)
    {
        // The key holds the player ID, so each account keeps its own last block.
        string theKey = "MapBlockID" + ssPlayerInfo.ID.ToString();
        PlayerPrefs.SetInt(theKey, mapBlock);
    }
    /// <summary>
    /// Returns 1 when nothing has been saved yet.
    /// </summary>
    int GetMapBlockID()
    {
        string theKey = "MapBlockID" + ssPlayerInfo.ID.ToString();
        if (PlayerPrefs.HasKey(theKey))
        {
            return PlayerPrefs.GetInt(theKey);
        }
        return 1;
    }

    void SetPassCommonValue()
    {
        string theKey = "PassCommon" + ssPlayerInfo.ID.ToString();
        PlayerPrefs.SetInt(theKey, 1);
    }

    /// <summary>
    /// Returns 0 until SetPassCommonValue has run for this player.
    /// </summary>
    int GetPassCommonValue()
    {
        string theKey = "PassCommon" + ssPlayerInfo.ID.ToString();
        if (PlayerPrefs.HasKey(theKey))
        {
            return PlayerPrefs.GetInt(theKey);
        }
        return 0;
    }

    /// <summary>
    /// Both page arrows are turned on, then the one at an end is hidden. With only one block, the
    /// first branch wins and only the left arrow is hidden.
    /// </summary>
    void HideBlockArrow()
    {
        m_RightMapBlock.SetActiveRecursively(true);
        m_LeftMapBlock.SetActiveRecursively(true);
        if (m_CurrentMapBlock == 1)
        {
            m_LeftMapBlock.SetActiveRecursively(false);
        }
        else if (MAX_MAP_BLOCK == m_CurrentMapBlock)
        {
            m_RightMapBlock.SetActiveRecursively(false);
        }
    }
}
