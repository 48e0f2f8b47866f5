/*
 * Spawns pooled on-screen markers for in-game buffs under one parent object and runs the
 * ghost-buff countdown. Awake creates that parent from rootTemplate and collects each bufferSign
 * entry's runtime pool into bufferSignPools, so the slot numbers OnAddBuffer uses follow the order
 * of bufferSign. OnAddBuffer maps a buff type to one or two slots, allocates and positions the
 * markers under the parent, and fills in type-specific labels. Starting a ghost buff sets ghostOn,
 * and Update counts ghostTime down to end it. Clear, which OnDestroy also calls, force-clears the
 * pools and destroys the parent.
 */
using UnityEngine;

public class BufferAdded : MonoBehaviour
{
    public GameObject[] bufferSign;
    /// <summary>
    /// Parallel to bufferSign: slot i is bufferSign[i]'s runtime pool, so reordering bufferSign
    /// changes which marker each buff type shows.
    /// </summary>
    protected ssObjectPool[] bufferSignPools;

    public GameObject rootTemplate;
    /// <summary>
    /// Seconds left on the ghost countdown; OnAddBuffer resets it to 11 when a ghost buff starts,
    /// and Update decrements it only while ghostOn is true.
    /// </summary>
    private float ghostTime = 11f;
    public GameObject bufferParent;
    /// <summary>
    /// Set by OnAddBuffer when a ghost buff starts and cleared by Update once ghostTime reaches
    /// zero.
    /// </summary>
    private bool ghostOn = false;
    bool isGhost;
    public bool IsGhost // 幽灵散落状态，用于解决：幽灵状态时，服务器档位为下一档，导致最后几个道具无法提取
    {
        get { return isGhost; }
        set { isGhost = value; }
    }

    bool ghRemindAct;
    public bool GhRemindAct
    {
        get { return ghRemindAct; }
        set { ghRemindAct = value; }
    }

    bool bigBoostAct;
    public bool BigBoostAct
    {
        get { return bigBoostAct; }
        set { bigBoostAct = value; }
    }


	void Awake() 
    {
        // Every marker allocated in OnAddBuffer is reparented under this copy of rootTemplate, and
        // Clear destroys it.
        bufferParent = Instantiate(rootTemplate, transform.position, Quaternion.identity) as GameObject;
        bufferParent.layer = 8;
        
        // With no start-game data the flag stays 0, so the extra-gas check fails and slot 4 keeps
        // its default sprite.
        ulong ullbufferFlag = 0;
        if (ssPlayerInfo.Instance.StartGameDataParam != null)
        {
            ullbufferFlag = ssPlayerInfo.Instance.StartGameDataParam.ullBufferFlag;
        }
        bool ExtraGasFlag = false;
        if (ssUtil.HasBuffer(ullbufferFlag, EBufferType.EBT_EXTRA_GAS_GIFT))
        {
            ExtraGasFlag = true;
        }

        bufferSignPools = new ssObjectPool[bufferSign.Length];
        for (int i = 0; i < bufferSignPools.Length; i++)
        {
            bufferSignPools[i] = bufferSign[i].GetComponent<ssObjectPool>().RuntimePool;
            
            // Slot 4 is the gas-station marker (EBT_GASSTATION in OnAddBuffer); with the extra-gas
            // gift buff and a non-null pool, its UISprite switches to the alternate sprite name.
            if (( ExtraGasFlag ) && (i == 4) && (bufferSignPools[i] != null))
            {
                UISprite sp = bufferSign[i].GetComponent<UISprite>();
                if (sp != null)
                {
                    sp.spriteName = "ItemIcon14Ex";
                }
            }
        }
	}

	// Use this for initialization
	void Start () 
    {
	}

    /// <summary>
    /// The null check makes a second call skip the pool loop, so calling Clear and then letting
    /// OnDestroy call it again only repeats the parent destroy.
    /// </summary>
    public void Clear()
    {
        if (bufferSignPools != null)
        {
            for (int i = 0; i < bufferSignPools.Length; i++)
            {
                bufferSignPools[i].ForceClear();
                bufferSignPools[i] = null;
            }
            bufferSignPools = null;
        }

        NGUITools.Destroy(bufferParent);
    }
	
	// Update is called once per frame
	void Update () 
    {
	    // The countdown ends 11 seconds after a ghost buff starts, counted in frame deltas;
	    // clearing IsGhost here lets the next EBT_GHOST start a fresh countdown.
	    if (ghostOn)
	    {
	        ghostTime -= Time.deltaTime;
	        if (ghostTime <= 0)
	        {
                MenuComponent<MenuInGame>.Instance.remindHidePlay();
	            ghostOn = false;
                IsGhost = false;
                ghRemindAct = false;
            }
	    }
	}

    bool isMainCam;
    public bool IsMainCam
    {
        get { return isMainCam; }
        set { isMainCam = value; }
    }

    void OnDestroy()
    {
        Clear();
    }

    /// <summary>
    /// Returns the primary marker, or null when the type has no primary slot (EBT_RacerHasteFly or
    /// a type not listed) or when a gas marker is suppressed. trans becomes the marker's
    /// TaxiSpriteAnim target, score fills the ChaScore label for EBT_CHA types, and friendID
    /// selects portrait and name for EBT_TaxiFriendLaugh.
    /// </summary>
    public GameObject OnAddBuffer(EBufferType bufferType, Transform trans = null, int score = 0, uint friendID = 0)
	{
        ssObjectPool pool = null;
        ssObjectPool pool2 = null;

		switch (bufferType)
		{
            case EBufferType.EBT_BIGBOOST:
                {
                    pool = bufferSignPools[0];
                    break;
                }
            case EBufferType.EBT_GHOST:
                {
                    // A second ghost buff during a running countdown does not restart it; the
                    // marker is still shown.
                    if (!IsGhost)
                    {
                        IsGhost = true;
                        if(MenuComponent<MenuInGame>.HasInstance)
                            MenuComponent<MenuInGame>.Instance.RemindPassInOut(true);
                        ghostTime = 11;
                        ghostOn = true;
                    }
                    pool = bufferSignPools[1];
                    break;
                }
            case EBufferType.EBT_MAGNITUDE:
                {
                    pool = bufferSignPools[2];
                    break;
                }
            case EBufferType.EBT_ANTICOLLISION:
                {
                    pool = bufferSignPools[3];
                    break;
                }
            case EBufferType.EBT_GASSTATION:
                {
                    
                    // No gas-station marker in the tutorial or in the FRIEND_RELAY and GHOST_RIDER
                    // timeline states; the method then returns null.
                    if (ssGame.bTutorial || (ssGameWorld.Instance != null && (ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.FRIEND_RELAY || ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.GHOST_RIDER )))
                    {
                        pool = null;
                    }
                    else
                    {
                        pool = bufferSignPools[4];
                    }
                    break;
                }
            case EBufferType.EBT_CHA:
                {
                    pool = bufferSignPools[6];
                    break;
                }
            case EBufferType.EBT_CHA_RIGHT:
                {
                    pool = bufferSignPools[5];
                    break;
                }
            case EBufferType.EBT_EMERGENT_GAS:
                {
                    if (ssGame.bTutorial)
                    {
                        pool = null;
                    }
                    else
                    {
                        pool = bufferSignPools[7];
                    }
                    break;
                }
            case EBufferType.EBT_TaxiLaugh:
                {
                    pool = bufferSignPools[8];
                    break;
                }
            case EBufferType.EBT_ACCUM_BOOST:
                {
                    pool = bufferSignPools[9];
                    break;
                }
            case EBufferType.EBT_ENERGY_BOMB:
                {
                    pool = bufferSignPools[10];
                    break;
                }
            case EBufferType.EBT_TaxiFriendLaugh:
                {
                    pool = bufferSignPools[11];
                    break;
                }
            case EBufferType.EBT_RacerSkillStart:
                {
                    // Racer skill types also take a secondary marker from pool2; slot 12 is the
                    // primary for both EBT_RacerSkillStart and EBT_RacerAddBossBattleHp.
                    pool = bufferSignPools[12];
                    pool2 = bufferSignPools[13];
                    break;
                }
            case EBufferType.EBT_SkillOil:
                {
                    pool = bufferSignPools[14];
                    break;
                }
            case EBufferType.EBT_RacerAddBossBattleHp:
                {
                    pool = bufferSignPools[12];
                    pool2 = bufferSignPools[15];
                    break;
                }
            case EBufferType.EBT_RacerHasteFly:
                {
                    // Only a secondary marker here, so pool stays null and the method returns null
                    // even though a marker appears.
                    pool2 = bufferSignPools[16];
                    break;
                }
		}
        
        GameObject result = null;

        if( pool != null)
        {
            // Reset restarts the marker's BufferSpriteAnim clock and clears its stored anchor
            // offset, so a recycled marker does not resume its previous animation.
            result = pool.Alloc();
            UIAnchor anchor = result.GetComponent<UIAnchor>();
            if (anchor != null)
            {
                anchor.uiCamera = ssGameWorld.Instance.uiCamera;
            }
            result.transform.position = ssUtil.ZeroVect;
            result.transform.rotation = bufferParent.transform.rotation;
            result.transform.parent = bufferParent.transform;
            result.GetComponent<BufferSpriteAnim>().Reset();
        }
        if (result)
        {
		if(bufferType == EBufferType.EBT_CHA_RIGHT || bufferType == EBufferType.EBT_CHA)
		{
			// A score of zero or less blanks the label instead of showing "+0".
			if(score>0)
            {
				result.transform.FindChild("ChaScore").GetComponent<UILabel>().text = "+" + score.ToString();

				
            }
            else
            {
				result.transform.FindChild("ChaScore").GetComponent<UILabel>().text = string.Empty;
            }

		}
		else if(bufferType == EBufferType.EBT_TaxiFriendLaugh)
		{
			TaxiSpriteAnim bsa = result.GetComponent<TaxiSpriteAnim>();
			bsa.SetDefaultPortrait();
			// The default portrait is set first, then the texture manager is asked to load
			// friendID's portrait into bsa.Portrait by reference.
			ssNetTextureMgr.Instance.GetPortraitByID(friendID, ref bsa.Portrait, true);
			UILabel nameLabel = result.transform.FindChild("PlayerName").GetComponent<UILabel>();
			// friendID is used directly as the key into m_FriendList.
			nameLabel.text = StringUtility.UTF8BytesToString(ref ssFriendData.m_FriendList[friendID].szName);
			
		}
		}
        // The range test depends on enum declaration order: it covers every type declared from
        // EBT_RacerSkillStart through EBT_RacerHasteFly. The secondary marker is set up like the
        // primary but is not returned.
        if (bufferType >= EBufferType.EBT_RacerSkillStart &&
            bufferType <= EBufferType.EBT_RacerHasteFly)
        {
            if (pool2 != null)
            {
                GameObject tempResult = pool2.Alloc();
                UIAnchor anchor = tempResult.GetComponent<UIAnchor>();
                if (anchor != null)
                {
                    anchor.uiCamera = ssGameWorld.Instance.uiCamera;
                }
                tempResult.transform.position = ssUtil.ZeroVect;
                tempResult.transform.rotation = bufferParent.transform.rotation;
                tempResult.transform.parent = bufferParent.transform;
                tempResult.GetComponent<BufferSpriteAnim>().Reset();
            }
        }

        // When trans is given, the primary marker must carry a TaxiSpriteAnim.
        if(trans != null && result )
        {
            result.GetComponent<TaxiSpriteAnim>().TaxiTras = trans;
        }

		return result;
    }

    ssScoreMgr _scoreMgr;
    ssScoreMgr scoreMgr
    {
        get
        {
            if (_scoreMgr == null)
            {
                _scoreMgr = ssScoreMgr.Instance;
            }
            return _scoreMgr;
        }
    }
}
