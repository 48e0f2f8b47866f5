/*
 * Defines four message bodies that move between public fields and a byte stream through
 * TdrWriteBuf and TdrReadBuf, each with construct, pack and unpack. pack and unpack walk the
 * fields in one fixed order and return at the first error code that is not TDR_NO_ERROR. Each
 * optional field is included or skipped by comparing its VERSION_ constant with the cut version
 * cutVer. Variable-length arrays are allocated at their maximum size in the constructor, and only
 * the first count elements, where the count is a preceding byte, go on the wire. CSReqEndGamePara
 * writes its effective cut version into its first four bytes and unpack takes the version from
 * there, while the other three types write no version, so both ends must pass matching cutVer
 * values.
 */
using tsf4g_tdr_csharp;
namespace Protocol
{
/// <summary>
/// Request body whose serialized form starts with a 32-bit cut version, so a reader can tell which
/// optional tail fields follow.
/// </summary>
public class CSReqEndGamePara
{
    /// <summary>
    /// Allocates both item arrays at their full 50 slots and fills every slot, so construct, pack
    /// and unpack can index any position below the count without meeting a null element.
    /// </summary>
    public CSReqEndGamePara() {
        astGameItemUseInfo = new GameItemUseInfo[(int)(50)];
        for (int i0=0;i0<50;++i0)
        {
            astGameItemUseInfo[i0] = new GameItemUseInfo();
        }
        stEndGameData = new EndGameData();
        astDFModeGameItemUseInfo = new DFModeGameItemUseInfo[(int)(50)];
        for (int i0=0;i0<50;++i0)
        {
            astDFModeGameItemUseInfo[i0] = new DFModeGameItemUseInfo();
        }
    }

   	/// <summary>
   	/// BASEVERSION and CURRVERSION bound the accepted cut versions, and each VERSION_ constant is
   	/// the lowest cut version at which that field is serialized.
   	/// </summary>
   	public const uint BASEVERSION = 1;
	public const uint CURRVERSION = 136;
	public const uint VERSION_bHasTreasureBox = 77;
	public const uint VERSION_bDFModeUsedGameItemNum = 78;
	public const uint VERSION_astDFModeGameItemUseInfo = 85;
 
    /// <summary>
    /// Zeroes the scalar fields and reinitializes all 50 entries of each array plus the nested
    /// end-game data, stopping at the first nested error. It relies on the constructor having
    /// already filled the arrays.
    /// </summary>
    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

        dwVersion = 0;
		bEndGameReason = 0;
		bUsedGameItemNum = 0;
		for( int c=0; c<50; ++c)
		{
			iRet = astGameItemUseInfo[c].construct();
			if(iRet != TdrError.ErrorType.TDR_NO_ERROR)
        	{
            	return iRet;
        	}
		}

		bHasEndGameData = 0;
        iRet = stEndGameData.construct();
        if(iRet != TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
		dwClientTime = 0;
		bSceneID = 0;
		bHasTreasureBox = 0;
		bDFModeUsedGameItemNum = 0;
		for( int c=0; c<50; ++c)
		{
			iRet = astDFModeGameItemUseInfo[c].construct();
			if(iRet != TdrError.ErrorType.TDR_NO_ERROR)
        	{
            	return iRet;
        	}
		}

        return iRet;
    }

    	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        // A cutVer of 0, or one above 136, means newest, so it becomes 136; for example pack(buf,
        // 200) packs as version 136.
        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_CONFILICT;
        }

        // Remembers where this message starts so the version slot written next can be overwritten
        // once the final cutVer is known.
        int iPackPreSize = destBuf.getUsedSize();
		// These four bytes hold dwVersion only as a placeholder; the last write at iPackPreSize
		// replaces them with the cut version actually used.
		iRet = destBuf.writeUInt32(this.dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bEndGameReason);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bUsedGameItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		
		// The count byte is already written. Bounding it by 50 before the loop keeps the index
		// inside the preallocated array, and only the first bUsedGameItemNum entries are packed,
		// so a count of 3 writes entries 0 to 2.
		if (50 < this.bUsedGameItemNum)
		{
		    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i1=0; i1<this.bUsedGameItemNum; ++i1)
		{
		iRet = this.astGameItemUseInfo[i1].pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		} /* end for (int i1=0; i1<this.bUsedGameItemNum; ++i1) */

		iRet = destBuf.writeUInt8(this.bHasEndGameData);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		
		// Only the exact value 1 emits the nested data; 0 or any other value writes nothing here,
		// and unpack applies the same test to the byte it reads.
		if (1 == this.bHasEndGameData)
		{
		iRet = this.stEndGameData.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		} /* end if (1 == this.bHasEndGameData) */

		iRet = destBuf.writeUInt32(this.dwClientTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bSceneID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		// A version-gated field is written only once cutVer reaches its constant. For example,
		// cutVer 80 writes bHasTreasureBox (77) and bDFModeUsedGameItemNum (78) but skips the DF
		// array (85).
		if( VERSION_bHasTreasureBox <= cutVer)
		{
			iRet = destBuf.writeUInt8(this.bHasTreasureBox);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		if( VERSION_bDFModeUsedGameItemNum <= cutVer)
		{
			iRet = destBuf.writeUInt8(this.bDFModeUsedGameItemNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		if( VERSION_astDFModeGameItemUseInfo <= cutVer)
		{
		if (50 < this.bDFModeUsedGameItemNum)
		{
		    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i1=0; i1<this.bDFModeUsedGameItemNum; ++i1)
		{
		iRet = this.astDFModeGameItemUseInfo[i1].pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		} /* end for (int i1=0; i1<this.bDFModeUsedGameItemNum; ++i1) */
		}
		// Overwrites the placeholder at the message start with the effective cutVer, which unpack
		// reads back as srcVersion. This write must stay last and must target iPackPreSize.
		iRet = destBuf.writeUInt32(cutVer, iPackPreSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		return iRet;
	}
	
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        uint srcVersion = 0;
        // Reads the leading version at the current offset through the positioned overload. The
        // caller's cutVer is then replaced by this value, so the version the sender wrote decides
        // which fields are read.
        iRet = srcBuf.readUInt32(ref srcVersion, srcBuf.getUsedSize());
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        // Rejects a stream version outside 1 to 136; for example 0 or 137 gives
        // TDR_ERR_NET_CUTVER_INVALID before any field is stored.
        if (BASEVERSION > srcVersion || srcVersion > CURRVERSION)
        {
            return TdrError.ErrorType.TDR_ERR_NET_CUTVER_INVALID;
        }
        if (BASEVERSION > srcVersion)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_CONFILICT;
        }
        else
        {
            cutVer = srcVersion;
        }
	// dwVersion receives the first sequentially read 32-bit value. In a stream produced by pack,
	// that value is the cut-version slot rather than the dwVersion the sender had set.
	iRet = srcBuf.readUInt32(ref this.dwVersion);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bEndGameReason);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bUsedGameItemNum);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
    	// Uses the same 50 bound as pack, so a corrupt count above 50 returns an error instead of
    	// indexing past the array.
    	if (50 < this.bUsedGameItemNum)
    	{
        	return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
   	} 
	for (int i1=0; i1<this.bUsedGameItemNum; ++i1)
	{
	iRet = this.astGameItemUseInfo[i1].unpack(ref srcBuf, cutVer);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	} /* end for (int i1=0; i1<this.bUsedGameItemNum; ++i1) */
	
	iRet = srcBuf.readUInt8(ref this.bHasEndGameData);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	if (1 == this.bHasEndGameData)
	{
	iRet = this.stEndGameData.unpack(ref srcBuf, cutVer);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	} /* end if (1 == this.bHasEndGameData) */
	
	iRet = srcBuf.readUInt32(ref this.dwClientTime);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bSceneID);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
		// A field the sender's version predates is set to 0, so a value left from an earlier
		// unpack into this object does not survive.
		if( VERSION_bHasTreasureBox <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref this.bHasTreasureBox);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		else
		{
			this.bHasTreasureBox = 0;
		}
		if( VERSION_bDFModeUsedGameItemNum <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref this.bDFModeUsedGameItemNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		else
		{
			this.bDFModeUsedGameItemNum = 0;
		}
		// From version 85 the DF entries are read from the stream, and below it entries 0 to
		// count-1 are reset with construct instead. Only versions 78 to 84 reach that reset loop
		// with a non-zero count, because below 78 the count was just forced to 0.
		if( VERSION_astDFModeGameItemUseInfo <= cutVer)
		{
		if (50 < this.bDFModeUsedGameItemNum)
	    	{
	        	return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
	   	} 
		for (int i1=0; i1<this.bDFModeUsedGameItemNum; ++i1)
		{
		iRet = this.astDFModeGameItemUseInfo[i1].unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		} /* end for (int i1=0; i1<this.bDFModeUsedGameItemNum; ++i1) */
		}
		else
		{
			if (50 < this.bDFModeUsedGameItemNum)
			{
			    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
		    	for (int i1=0; i1<this.bDFModeUsedGameItemNum; ++i1)
		    	{
		    		iRet = this.astDFModeGameItemUseInfo[i1].construct();
		    		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	            		{
	                		return iRet;
	            		}
		    	}
		}
        return iRet;
    }


    public uint dwVersion;
    public byte bEndGameReason;
    /// <summary>
    /// Number of leading astGameItemUseInfo entries in use, 0 to 50.
    /// </summary>
    public byte bUsedGameItemNum;
    public GameItemUseInfo[] astGameItemUseInfo;
    /// <summary>
    /// A value of 1 means stEndGameData is present on the wire.
    /// </summary>
    public byte bHasEndGameData;
    public EndGameData stEndGameData;
    public uint dwClientTime;
    public byte bSceneID;
    public byte bHasTreasureBox;
    /// <summary>
    /// Number of leading astDFModeGameItemUseInfo entries in use, 0 to 50; on the wire from version
    /// 78.
    /// </summary>
    public byte bDFModeUsedGameItemNum;
    public DFModeGameItemUseInfo[] astDFModeGameItemUseInfo;
}

/// <summary>
/// Fixed 13-byte record (4 + 1 + 4 + 4) with a single version, so cutVer only passes through the
/// range checks.
/// </summary>
public class FriendChallengeResult
{
    public FriendChallengeResult() {
    }

   	public const uint BASEVERSION = 1;
	public const uint CURRVERSION = 1;
 
    /// <summary>
    /// Resets nothing; every field keeps its current value.
    /// </summary>
    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

        return iRet;
    }

    	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        // cutVer always ends up as 1 here, because 0 and anything above 1 are clamped to
        // CURRVERSION.
        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

		// Field order here must match unpack exactly, since no lengths or tags are written.
		iRet = destBuf.writeUInt32(this.dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bWin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwMyAwardGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwFriendAwardGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		return iRet;
	}
	
	/// <summary>
	/// Reads the same four fields in pack's order, so the reader must consume exactly 13 bytes in
	/// step with the writer.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

	iRet = srcBuf.readUInt32(ref this.dwFriendUID);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bWin);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwMyAwardGold);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwFriendAwardGold);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
        return iRet;
    }


    public uint dwFriendUID;
    public byte bWin;
    public uint dwMyAwardGold;
    public uint dwFriendAwardGold;
}

/// <summary>
/// Response body with no version header: pack and unpack both use the caller's cutVer, so the two
/// ends must agree on it for the optional tail fields to line up.
/// </summary>
public class CSResEndGamePara
{
    /// <summary>
    /// Sizes the arrays to the bounds checked in pack and unpack, 5 and 19, and creates the nested
    /// objects at once so any flag or version branch can use them.
    /// </summary>
    public CSResEndGamePara() {
        stResultInfo = new PromptInfo();
        stFriendChallengeResult = new FriendChallengeResult();
        astLevelUpAward = new AwardInfo[(int)(5)];
        for (int i0=0;i0<5;++i0)
        {
            astLevelUpAward[i0] = new AwardInfo();
        }
        astUpdatedTaskInfo = new TaskInfo[(int)(19)];
        for (int i0=0;i0<19;++i0)
        {
            astUpdatedTaskInfo[i0] = new TaskInfo();
        }
        stUpdatedAchievement = new AchievementArray();
        stPVPMatchVersion = new DataVersion();
        stTreasureBoxAward = new AwardInfo();
    }

   	/// <summary>
   	/// Fields that share a VERSION_ value appear together: the four award bytes from version 7 and
   	/// the two rank fields from version 132.
   	/// </summary>
   	public const uint BASEVERSION = 1;
	public const uint CURRVERSION = 132;
	public const uint VERSION_bVipExpAward = 7;
	public const uint VERSION_bVipGoldAward = 7;
	public const uint VERSION_bVipScoreAward = 7;
	public const uint VERSION_bWXCUUExpAward = 7;
	public const uint VERSION_dwMatchID = 26;
	public const uint VERSION_stPVPMatchVersion = 49;
	public const uint VERSION_bHasTreasureBoxAward = 77;
	public const uint VERSION_stTreasureBoxAward = 77;
	public const uint VERSION_wLatestUnlockedStationID = 120;
	public const uint VERSION_bRankScoreType = 132;
	public const uint VERSION_dwRankScore = 132;
 
    /// <summary>
    /// Leaves every field and nested object unchanged.
    /// </summary>
    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

        return iRet;
    }

    	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        // cutVer is not written into the stream. For example, a caller passing 0 packs at 132, and
        // a reader passing 120 would stop before the final 5 bytes of rank fields.
        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

		// Nested structures get the same cutVer, so their own version gates follow this message's
		// version.
		iRet = this.stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bHasFriendChallengeResult);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		
		// The nested result is present only when the flag is exactly 1.
		if (1 == this.bHasFriendChallengeResult)
		{
		iRet = this.stFriendChallengeResult.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		} /* end if (1 == this.bHasFriendChallengeResult) */

		iRet = destBuf.writeUInt32(this.dwFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bLevelUpAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		
		// Bounded by the 5-slot array; a count of 0 writes no awards.
		if (5 < this.bLevelUpAwardNum)
		{
		    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i1=0; i1<this.bLevelUpAwardNum; ++i1)
		{
		iRet = this.astLevelUpAward[i1].pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		} /* end for (int i1=0; i1<this.bLevelUpAwardNum; ++i1) */

		iRet = destBuf.writeUInt32(this.dwConsumedGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bUpdatedTaskNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		
		// Bounded by the 19-slot task array; a count of 0 writes no tasks.
		if (19 < this.bUpdatedTaskNum)
		{
		    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i1=0; i1<this.bUpdatedTaskNum; ++i1)
		{
		iRet = this.astUpdatedTaskInfo[i1].pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }
		} /* end for (int i1=0; i1<this.bUpdatedTaskNum; ++i1) */

		iRet = destBuf.writeUInt64(this.ullPreExp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt64(this.ullCurExp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwSingleGameTaskBonusGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bSingleGameTaskBonusScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bSingleGameTaskBonusExpRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bNextSingleGameBonusTaskType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwNextSingleGameBonusTaskThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwNextSingleGameBonusTaskAwardGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bNextSingleGameBonusTaskScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bNextSingleGameBonusTaskExpRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwFinalScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwFinalGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		// No count byte precedes the achievement array; its own pack decides what it writes.
		iRet = this.stUpdatedAchievement.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt64(this.ullBaseExp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwBaseScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwBaseGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt8(this.bQQVipExpAward);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		// The four one-byte award fields all start at version 7, so below it all four are omitted
		// together.
		if( VERSION_bVipExpAward <= cutVer)
		{
			iRet = destBuf.writeUInt8(this.bVipExpAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		if( VERSION_bVipGoldAward <= cutVer)
		{
			iRet = destBuf.writeUInt8(this.bVipGoldAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		if( VERSION_bVipScoreAward <= cutVer)
		{
			iRet = destBuf.writeUInt8(this.bVipScoreAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		if( VERSION_bWXCUUExpAward <= cutVer)
		{
			iRet = destBuf.writeUInt8(this.bWXCUUExpAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		if( VERSION_dwMatchID <= cutVer)
		{
			iRet = destBuf.writeUInt32(this.dwMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		// The nested version block is written from version 49 on; unpack resets it with construct
		// when the version is lower.
		if( VERSION_stPVPMatchVersion <= cutVer)
		{
			iRet = this.stPVPMatchVersion.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		if( VERSION_bHasTreasureBoxAward <= cutVer)
		{
			iRet = destBuf.writeUInt8(this.bHasTreasureBoxAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		// From version 77 the flag byte is written, and the award follows only when the flag is 1;
		// at cutVer 76 neither is written.
		if( VERSION_stTreasureBoxAward <= cutVer )
		{
		if ( 1 == this.bHasTreasureBoxAward)
		    {
		    	iRet = this.stTreasureBoxAward.pack(ref destBuf, cutVer);
		    if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	            {
	        	return iRet;
	        }
	        }
		}
		if( VERSION_wLatestUnlockedStationID <= cutVer)
		{
			iRet = destBuf.writeUInt16(this.wLatestUnlockedStationID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		// Below version 132 both rank fields are omitted, which is 5 bytes (1 + 4).
		if( VERSION_bRankScoreType <= cutVer)
		{
			iRet = destBuf.writeUInt8(this.bRankScoreType);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		if( VERSION_dwRankScore <= cutVer)
		{
			iRet = destBuf.writeUInt32(this.dwRankScore);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		return iRet;
	}
	
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        // Normalizes the caller's cutVer the same way as pack; the result must equal the version
        // the sender packed with.
        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

	iRet = this.stResultInfo.unpack(ref srcBuf, cutVer);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bHasFriendChallengeResult);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	if (1 == this.bHasFriendChallengeResult)
	{
	iRet = this.stFriendChallengeResult.unpack(ref srcBuf, cutVer);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	} /* end if (1 == this.bHasFriendChallengeResult) */
	
	iRet = srcBuf.readUInt32(ref this.dwFlag);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bLevelUpAwardNum);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
    	// Checks the count right after reading it, so a count above 5 fails before any award is
    	// unpacked.
    	if (5 < this.bLevelUpAwardNum)
    	{
        	return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
   	} 
	for (int i1=0; i1<this.bLevelUpAwardNum; ++i1)
	{
	iRet = this.astLevelUpAward[i1].unpack(ref srcBuf, cutVer);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	} /* end for (int i1=0; i1<this.bLevelUpAwardNum; ++i1) */
	
	iRet = srcBuf.readUInt32(ref this.dwConsumedGold);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwCurGold);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bUpdatedTaskNum);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
    	// A task count above 19 fails here rather than indexing past the task array.
    	if (19 < this.bUpdatedTaskNum)
    	{
        	return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
   	} 
	for (int i1=0; i1<this.bUpdatedTaskNum; ++i1)
	{
	iRet = this.astUpdatedTaskInfo[i1].unpack(ref srcBuf, cutVer);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	} /* end for (int i1=0; i1<this.bUpdatedTaskNum; ++i1) */
	
	iRet = srcBuf.readUInt64(ref this.ullPreExp);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt64(ref this.ullCurExp);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwSingleGameTaskBonusGold);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bSingleGameTaskBonusScoreRatio);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bSingleGameTaskBonusExpRatio);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bNextSingleGameBonusTaskType);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwNextSingleGameBonusTaskThreshold);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwNextSingleGameBonusTaskAwardGold);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bNextSingleGameBonusTaskScoreRatio);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bNextSingleGameBonusTaskExpRatio);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwFinalScore);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwFinalGold);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = this.stUpdatedAchievement.unpack(ref srcBuf, cutVer);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt64(ref this.ullBaseExp);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwBaseScore);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwBaseGold);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt8(ref this.bQQVipExpAward);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
		// Each optional field is set to 0 when the version predates it, so a reused object does
		// not keep stale values.
		if( VERSION_bVipExpAward <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref this.bVipExpAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.bVipExpAward = 0;
		}
		if( VERSION_bVipGoldAward <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref this.bVipGoldAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.bVipGoldAward = 0;
		}
		if( VERSION_bVipScoreAward <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref this.bVipScoreAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.bVipScoreAward = 0;
		}
		if( VERSION_bWXCUUExpAward <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref this.bWXCUUExpAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.bWXCUUExpAward = 0;
		}
		if( VERSION_dwMatchID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref this.dwMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.dwMatchID = 0;
		}
		if( VERSION_stPVPMatchVersion <= cutVer)
		{
			iRet = this.stPVPMatchVersion.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        	return iRet;
	        	}
		}
		else
		{
			// When the version predates the block, it is reset through construct instead of
			// keeping earlier contents.
			iRet = this.stPVPMatchVersion.construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	            		return iRet;
	       		}
		}
		if( VERSION_bHasTreasureBoxAward <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref this.bHasTreasureBoxAward);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.bHasTreasureBoxAward = 0;
		}

		// The award is read only at version 77 or above and only when the flag equals 1.
		if( VERSION_stTreasureBoxAward <= cutVer )
		{
		    	if (1 == this.bHasTreasureBoxAward)
		    	{
		    		iRet = this.stTreasureBoxAward.unpack(ref srcBuf, cutVer);
		    		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	            		{
	                		return iRet;
	            		}
	        	}
		}
		else
		{
		    if (1 == this.bHasTreasureBoxAward)
		    	{
		    		iRet = this.stTreasureBoxAward.construct();
		    		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	            		{
	                		return iRet;
	            		}
	        	}
		}
		if( VERSION_wLatestUnlockedStationID <= cutVer)
		{
			iRet = srcBuf.readUInt16(ref this.wLatestUnlockedStationID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.wLatestUnlockedStationID = 0;
		}
		if( VERSION_bRankScoreType <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref this.bRankScoreType);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.bRankScoreType = 0;
		}
		if( VERSION_dwRankScore <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref this.dwRankScore);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.dwRankScore = 0;
		}
        return iRet;
    }


    public PromptInfo stResultInfo;
    /// <summary>
    /// A value of 1 means stFriendChallengeResult is serialized.
    /// </summary>
    public byte bHasFriendChallengeResult;
    public FriendChallengeResult stFriendChallengeResult;
    public uint dwFlag;
    /// <summary>
    /// Number of leading astLevelUpAward entries in use, 0 to 5.
    /// </summary>
    public byte bLevelUpAwardNum;
    public AwardInfo[] astLevelUpAward;
    public uint dwConsumedGold;
    public uint dwCurGold;
    /// <summary>
    /// Number of leading astUpdatedTaskInfo entries in use, 0 to 19.
    /// </summary>
    public byte bUpdatedTaskNum;
    public TaskInfo[] astUpdatedTaskInfo;
    public ulong ullPreExp;
    public ulong ullCurExp;
    public uint dwSingleGameTaskBonusGold;
    public byte bSingleGameTaskBonusScoreRatio;
    public byte bSingleGameTaskBonusExpRatio;
    public byte bNextSingleGameBonusTaskType;
    public uint dwNextSingleGameBonusTaskThreshold;
    public uint dwNextSingleGameBonusTaskAwardGold;
    public byte bNextSingleGameBonusTaskScoreRatio;
    public byte bNextSingleGameBonusTaskExpRatio;
    public uint dwFinalScore;
    public uint dwFinalGold;
    public AchievementArray stUpdatedAchievement;
    public ulong ullBaseExp;
    public uint dwBaseScore;
    public uint dwBaseGold;
    public byte bQQVipExpAward;
    public byte bVipExpAward;
    public byte bVipGoldAward;
    public byte bVipScoreAward;
    public byte bWXCUUExpAward;
    public uint dwMatchID;
    public DataVersion stPVPMatchVersion;
    /// <summary>
    /// A value of 1 means stTreasureBoxAward follows on the wire, from version 77.
    /// </summary>
    public byte bHasTreasureBoxAward;
    public AwardInfo stTreasureBoxAward;
    public ushort wLatestUnlockedStationID;
    public byte bRankScoreType;
    public uint dwRankScore;
}

/// <summary>
/// Request body of 9 bytes (1 + 4 + 4), plus 2 bytes for wSequence from version 13.
/// </summary>
public class CSReqBuyEmergencyGasPara
{
    public CSReqBuyEmergencyGasPara() {
    }

   	public const uint BASEVERSION = 1;
	public const uint CURRVERSION = 13;
	public const uint VERSION_wSequence = 13;
 
    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

        return iRet;
    }

    	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        // CURRVERSION equals VERSION_wSequence, so a cutVer of 0 packs the sequence field, while a
        // caller passing 12 gets the shorter 9-byte form.
        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

		iRet = destBuf.writeUInt8(this.bPayType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwCurMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		iRet = destBuf.writeUInt32(this.dwCurScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
        	return iRet;
        }

		if( VERSION_wSequence <= cutVer)
		{
			iRet = destBuf.writeUInt16(this.wSequence);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        {
	        	return iRet;
	        }
		}
		return iRet;
	}
	
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

	iRet = srcBuf.readUInt8(ref this.bPayType);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwCurMilage);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
	iRet = srcBuf.readUInt32(ref this.dwCurScore);
	if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	{
		return iRet;
	}
	
		// With cutVer below 13, the reader sets wSequence to 0 and does not consume the 2 bytes,
		// so it must match a writer that also used a version below 13.
		if( VERSION_wSequence <= cutVer)
		{
			iRet = srcBuf.readUInt16(ref this.wSequence);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
	        	{
	        		return iRet;
	        	}
		}
		else
		{
			this.wSequence = 0;
		}
        return iRet;
    }


    public byte bPayType;
    public uint dwCurMilage;
    public uint dwCurScore;
    public ushort wSequence;
}
}
