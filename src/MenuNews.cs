/*
 * Builds a one-off news screen from the player's and friends' daily report data. Init picks two
 * different report types at random and stores each candidate's value for both in an STSortData
 * row. It then sorts the rows twice, once per type, and takes the top row as the star and then as
 * the RedMan. A random tip and today's date fill the rest. OnShare disables its button, clears old
 * .bin files and starts a screenshot, whose path ScreenCaptureDone later passes to
 * Share.ShareToTimeline.
 */
using UnityEngine;
using System;

public class MenuNews : MonoBehaviour {

	private enum ENews {
		EST_Star			= 0,
		EST_RedMan			= 1,
		EST_Count			= 2,
	};

	/// <summary>
	/// ERT_Count (16) is the exclusive upper bound for random picks. Each value also forms the
	/// suffix of its NewsReportStr_ localization key.
	/// </summary>
	private enum EDailyReport {
		ERT_HighestScore				= 0,
		ERT_PickGold					= 1,
		ERT_Task						= 2,
		ERT_SendHeart					= 3,
		ERT_RecvHeart					= 4,
		ERT_RefitVehicle				= 5,
		ERT_UpgradeRacer				= 6,
		ERT_DefeatFriend				= 7,
		ERT_PKFriend					= 8,
		ERT_WinFriend					= 9,
		ERT_BePK						= 10,
		ERT_PassedCar					= 11,
		ERT_DestroyCar					= 12,

		ERT_DestroyedHelicopter			= 13,
		ERT_Mileage						= 14,
		ERT_ComboMax					= 15,

		ERT_Count						= 16,
	};

	public GameObject m_objDate;
	/// <summary>
	/// Selects which m_iSortPara slot FuncSort compares, so SetSortIndex must set it before each
	/// Sort call.
	/// </summary>
	private int m_iParaIndex;

	public GameObject m_objStarName0;
	public GameObject m_objStarName1;
	public GameObject m_objStarPortrait;
	public GameObject m_objStarDetail;

	public GameObject m_objRedManName;
	public GameObject m_objRedManPortrait;
	public GameObject m_objRedManDetail;

	/// <summary>
	/// Slot 0 holds the star's report type and slot 1 the RedMan's. Init overwrites both before
	/// use, and the same order decides which m_iSortPara slot holds each value.
	/// </summary>
	private int[] m_reportTypes = new int[] {
		(int)EDailyReport.ERT_HighestScore, 			//明星
		(int)EDailyReport.ERT_PickGold,					//红人
	};

	public int m_iTipsCount = 3;
	public GameObject m_objTipsDetail;

	public struct STSortData {
		public		Protocol.PlayerVisibleBaseInfoForFriendList			playerVisInfo;
		public		uint[]			m_iSortPara;

		/// <summary>
		/// A struct's array starts null, so Init must run before m_iSortPara is written. It gives
		/// five zeroed slots, which caps how many report types one row can hold.
		/// </summary>
		public void Init() {
			playerVisInfo				= null;
			m_iSortPara					= new uint[5];

			for (int i = 0; i < 5; ++i) {
				m_iSortPara[i]			= 0;
			}
		}
	};

	/// <summary>
	/// Returns null unless LoginCount is exactly 1, so callers must handle a missing menu.
	/// Otherwise it instantiates the prefab and runs Init on its component.
	/// </summary>
	public static MenuNews Create() {
        if (ssGame.LoginCount != 1) {
            return null;
        }

        GameObject menuNews = MenuAnnouncement.CreateUIObj("UI/Normal/MenuNews");
		MenuNews c = menuNews.GetComponent<MenuNews>();
		c.Init();
		return c;
		
	}

	public void Init() {
		//获取随机报道的类型
		m_reportTypes[0]						= UnityEngine.Random.Range(0, (int)EDailyReport.ERT_Count);
		m_reportTypes[1]						= CalcRedManSortType(m_reportTypes[0]);

		System.Collections.Generic.List<STSortData> friendList = new System.Collections.Generic.List<STSortData>();
		friendList.Clear();

		//加入上面随机出来类型的数据
		FillListData(ref friendList, m_reportTypes);

		// 明星
		SetSortIndex(0);
		// List.Sort is not stable, so which player wins a tie is not
		// fixed.
		friendList.Sort(FuncSort);
		// friendList always has at least the player's own row, added last by FillListData, so
		// index 0 exists even with no friends.
		FillStar(friendList[0].playerVisInfo);

		//红人
		SetSortIndex(1);
		// Re-sorting the same list by slot 1 picks the RedMan, so the star and the RedMan can be
		// the same player.
		friendList.Sort(FuncSort);
		FillRedMan(friendList[0].playerVisInfo);

		//TIPS的随机
		FillRandTips();

		string tmpDate							= System.DateTime.Now.ToString("yyyy.MM.dd");
		m_objDate.GetComponent<UILabel>().text	= tmpDate;
	}

	/// <summary>
	/// Tries up to 20 random types in 0..15 and returns the first that differs from iExceptType. If
	/// every try hits it, it falls back to the next type, wrapping at ERT_Count. For iExceptType
	/// 15, 15 + 1 = 16 reaches the bound and 0 is returned.
	/// </summary>
	private int CalcRedManSortType(int iExceptType) {
		int retry = 0;
		while (true) {
			int random						= UnityEngine.Random.Range(0, (int)EDailyReport.ERT_Count);
			if (random != iExceptType) {
				return random;
			}
			
			retry++;
			if (retry >= 20) {//重试20次后，还没有合适的数据。则按顺序来
				break;
			}
		}

		int ret								= iExceptType + 1;
		if (ret >= (int)EDailyReport.ERT_Count) {
			ret								= 0;
		}

		return ret;
	}

	/// <summary>
	/// Maps a report type to the matching counter in the daily report data. Types outside 0..15
	/// yield 0.
	/// </summary>
	private uint GetReportPara(int iReportType, Protocol.PlayerDailyReportData dailyPara) {
		EDailyReport eReportType			= (EDailyReport)iReportType;
		switch (eReportType) {
		//明星
		case EDailyReport.ERT_HighestScore:
			return dailyPara.dwHighestScore;

		case EDailyReport.ERT_PickGold:
			return dailyPara.dwTotalPickGoldCount;

		case EDailyReport.ERT_Task:
			return dailyPara.dwFinlishTaskCount;

		case EDailyReport.ERT_SendHeart:
			return dailyPara.dwSendHeartCount;

		case EDailyReport.ERT_RecvHeart:
			return dailyPara.dwRecvHeartCount;

		case EDailyReport.ERT_RefitVehicle :
			return dailyPara.dwRefitVehicleCount;

		case EDailyReport.ERT_UpgradeRacer :
			return dailyPara.dwUpgradeRacerCount;

		//大V
		case EDailyReport.ERT_DefeatFriend :
			return dailyPara.dwDefeatFriendCount;

		case EDailyReport.ERT_PKFriend :
			return dailyPara.dwPKFriendCount;

		case EDailyReport.ERT_WinFriend :
			return dailyPara.dwWinFriendCount;

		//失败者
		case EDailyReport.ERT_BePK :
			return dailyPara.dwBePKCount;

		//小战队
		case EDailyReport.ERT_PassedCar :
			return dailyPara.dwPassedCarCount;

		case EDailyReport.ERT_DestroyCar:
			return dailyPara.dwDestroyCarCount;

		case EDailyReport.ERT_DestroyedHelicopter:
			return dailyPara.dwDestroyedHelicopterCount;

		case EDailyReport.ERT_Mileage:
			return dailyPara.dwTotalMileageCount;

		case EDailyReport.ERT_ComboMax:
			return dailyPara.dwContinueComboMaxNum;

		default:
			return 0;
		}
	}

	/// <summary>
	/// Writes the value of each requested type into the matching slot, so needRecordReports may
	/// hold at most five entries, the size of m_iSortPara.
	/// </summary>
	private void Fill1Data(ref System.Collections.Generic.List<STSortData> friendList, int[] needRecordReports, Protocol.PlayerVisibleBaseInfoForFriendList visibleInfo) {
		STSortData newSortData;
		newSortData								= new STSortData();
		newSortData.Init();

		newSortData.playerVisInfo				= visibleInfo;
		//这里只加上面随机出的类型
		for (int i = 0; i < needRecordReports.Length; ++i ) {
			newSortData.m_iSortPara[i]			= GetReportPara(needRecordReports[i], visibleInfo.stYesPlayerDailyReportData);
		}
		friendList.Add(newSortData);
	}

	/// <summary>
	/// Adds one row per entry in the friend dictionary, then one for the player. The player's
	/// visible info is first converted to the friend-list shape so both go through Fill1Data.
	/// </summary>
	private void FillListData(ref System.Collections.Generic.List<STSortData> friendList, int[] needRecordReports) {
		//好友列表里的好友
		foreach(Protocol.PlayerVisibleBaseInfoForFriendList visibleInfo in ssFriendData.m_FriendList.Values) {
			Fill1Data(ref friendList, needRecordReports, visibleInfo);
		}

		//玩家自己
		Protocol.PlayerVisibleBaseInfoForFriendList visInfo	= ssUtil.ConvertVisibleInfoToFriendInfo(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo);
		Fill1Data(ref friendList, needRecordReports, visInfo);
	}

	private void SetSortIndex(int iParaIndex) {
		m_iParaIndex						= iParaIndex;
	}

	/// <summary>
	/// Descending order by the current slot: a larger value returns -1 and sorts first. Equal
	/// values return 0.
	/// </summary>
	public int FuncSort(STSortData a, STSortData b) {
		if (a.m_iSortPara[m_iParaIndex] < b.m_iSortPara[m_iParaIndex]) {
			return 1;
		} else if (a.m_iSortPara[m_iParaIndex] > b.m_iSortPara[m_iParaIndex]) {
			return -1;
		}
		return 0;
	}

	private void FillStar(Protocol.PlayerVisibleBaseInfoForFriendList playerVisInfo) {
		string name						= StringUtility.UTF8BytesToString(ref playerVisInfo.szName);
		m_objStarName0.GetComponent<UILabel>().text	= name;
		m_objStarName1.GetComponent<UILabel>().text	= name;

		UITexture texture				= m_objStarPortrait.GetComponent<UITexture>();
		ssNetTextureMgr.Instance.GetPortraitByID (playerVisInfo.dwUID, ref texture, false);

		// The shown value is read again from the winner's report data, not from the sorted row.
		// For type 3 the key is NewsReportStr_3, and the value is substituted into that template
		// through string.Format.
		int reportType					= m_reportTypes[0];
		uint para						= GetReportPara(reportType, playerVisInfo.stYesPlayerDailyReportData);
		string strPath					= "NewsReportStr_" + reportType;
		string starDetail				= string.Format(Localization.instance.Get(strPath), para);
		m_objStarDetail.GetComponent<UILabel>().text	= starDetail;
	}

	private void FillRedMan(Protocol.PlayerVisibleBaseInfoForFriendList playerVisInfo) {
		string name						= StringUtility.UTF8BytesToString(ref playerVisInfo.szName);
		m_objRedManName.GetComponent<UILabel>().text	= name;

		UITexture texture				= m_objRedManPortrait.GetComponent<UITexture>();
		ssNetTextureMgr.Instance.GetPortraitByID (playerVisInfo.dwUID, ref texture, false);

		int reportType					= m_reportTypes[1];
		uint para						= GetReportPara(reportType, playerVisInfo.stYesPlayerDailyReportData);
		string strPath					= "NewsReportStr_" + reportType;
		string starDetail				= string.Format(Localization.instance.Get(strPath), para);
		m_objRedManDetail.GetComponent<UILabel>().text	= starDetail;
	}

	private void FillRandTips() {
		//TIPS部分的TIPS内容
		int random						= UnityEngine.Random.Range(0, m_iTipsCount);
		m_objTipsDetail.GetComponent<UILabel>().text	= Localization.instance.Get("NewsTips_" + random);
	}

	private bool m_bShared;
	public GameObject m_objShareBtn;
	private void OnShare() {
		if (m_bShared) {
			return;
		}
        if (ssGame.LoginCount != 1) {
            return;
        }

		m_bShared						= true;

		// Disabling the collider stops further clicks, and the lowered alpha shows the button as
		// inactive.
		m_objShareBtn.collider.enabled	= false;
		NotifyBufferItem.SetAlphaImm(m_objShareBtn, 0.4f);

		
		mSavedFilePath					= Utility.streamingAssetsPath + "/tmp.bin";
		//一定要先删除临时文件，不然如果屏幕截图过程中出错，就会出现tmp.bin是旧文件的情况
		ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");

		// The tick count gives a new file name on each share. ScreenCaptureDone reads this field
		// once the capture completes, so it must stay unchanged until then.
		mSavedFilePath					= Utility.streamingAssetsPath + "/" + (DateTime.Now.Ticks.ToString() + ".bin");
		ScreenCapture.Instance.StartScreenShoot(new ScreenCapture.ScreenCaptureSuccessCallBack(ScreenCaptureDone), mSavedFilePath);
	}

	private string mSavedFilePath;
	/// <summary>
	/// Runs as the capture callback and shares the saved file. The title and content are those
	/// stored for the new-record tips type, whose enum value is reused as the data id.
	/// </summary>
	private void ScreenCaptureDone() {
		string screenShootText			= mSavedFilePath;
		Protocol.ENMOPENPLATTIPSTYPE tipsType	= Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD;
		uint dataID						= (uint)tipsType;
		
		string content					= ssPlayerProfile.Instance.GetShareDataContent(dataID);
		Share.ShareToTimeline(
			tipsType,
			ssPlayerProfile.Instance.GetShareDataTitle(dataID),
			content,
			screenShootText);
	}
	
	
	private void OnDoneClick() {
		UnityEngine.Object.Destroy(this.gameObject);	
	}
}
