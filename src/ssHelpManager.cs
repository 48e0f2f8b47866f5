/*
 * Builds the tutorial help UI only when the PlayerPrefs key "HelpFinished" exists and is 0. It
 * then clones the root template and, outside tutorial mode, loads an inactive prefab under the
 * root for each configured help name whose own key is 0. The number of loaded items is handed to
 * HelpRoot. Other code reaches the root through the static HelpRootCom, which is null when help is
 * not running. ResetHelp writes all the help flags that these checks read.
 */
using UnityEngine;

public class ssHelpManager : MonoBehaviour
{
	public HelpCfg helpCfg;
	Transform thisTrans;
	public GameObject helpRootTemplate;
	GameObject helpRoot;
	HelpRoot helpRootCom;
	
	int helpCount;
	public bool ignoreHelp = true;
	
	
	public static ssHelpManager Instance
	{
		get
		{
			return ssGameWorld.Instance.HelpMgr;
		}
	}
	
	public static HelpRoot HelpRootCom
	{
		get
		{
			if(Instance)
			{
				return Instance.helpRootCom; 
			}
			return null;
		}
	}
	
	public Transform rootTrans()
	{
		if(helpRootCom != null)
		{
			return helpRootCom.transform;
		}
		return null;
	}

	void Start () 
	{
		// A missing key counts as finished, so no help root is created.
		if(PlayerPrefs.HasKey("HelpFinished") && PlayerPrefs.GetInt("HelpFinished")  == 0)
		{
			helpRoot = GameObject.Instantiate(helpRootTemplate, Vector3.zero, Quaternion.identity) as GameObject;
			helpRoot.name = "HelpRoot";
			helpRoot.layer = 8;
			thisTrans = transform;
			
			if(!ssGame.bTutorial)
			{
				CreatHelpItem();
			}
		
			helpRootCom = helpRoot.GetComponent<HelpRoot>();
			helpRootCom.HelpCount = helpCount;
		}
		else
		{
			helpRootCom = null;
		}
	}
	
	void CreatHelpItem()
	{
		string key;
		for(int i = 0, len = helpCfg.helpNames.Length; i < len; i ++)
		{
			key = helpCfg.helpNames[i];

			if(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 0)
			{
				// Items load from Resources at "UI/HelpItem/" plus the key, start inactive, and
				// sit at local z -10 under the root.
				GameObject tmp  = GameObject.Instantiate(Resources.Load("UI/HelpItem/"+key), Vector3.zero, thisTrans.rotation) as GameObject;
				tmp.transform.parent = helpRoot.transform;
				tmp.SetActiveRecursively(false);
				tmp.name = key;
				tmp.transform.localScale = new Vector3(1,1,1);
				
				tmp.transform.localPosition = new Vector3(0,0,-10);

				helpCount ++;
			}
		}
		
		// When no item was created, "HelpFinished" is set to 1 so later starts skip help, though
		// this run still builds the root.
		if(helpCount == 0)
		{
			PlayerPrefs.SetInt("HelpFinished", 1);
		}
	}

	/// <summary>
	/// Keys written as mark get 0 when resetHelp is false, which makes their help items eligible
	/// again. With true they get 1, and the other keys always get 1.
	/// </summary>
	public void ResetHelp(bool resetHelp)
	{
		int mark = 1;
		if(resetHelp)
		{
			mark=1;
		}
		else
		{
			mark = 0;
		}
		
		PlayerPrefs.SetInt("HelpFinished", 	mark);
		PlayerPrefs.SetInt("LeftButton", 	1);
		PlayerPrefs.SetInt("RightButton", 	1);
		PlayerPrefs.SetInt("ChangeView", 	mark);
		PlayerPrefs.SetInt("EST_PASS", 		1);
		PlayerPrefs.SetInt("EST_CHA",	 	mark);
		PlayerPrefs.SetInt("EST_SIDEDESTROY", 1);
		PlayerPrefs.SetInt("EST_GETCOIN", 1);
		PlayerPrefs.SetInt("EBT_DRIFT", 1);
		PlayerPrefs.SetInt("EBT_SPECIAL_MINIBOOST", 1);
		PlayerPrefs.SetInt("NoJump", 1);
		PlayerPrefs.SetInt("EBT_BIGBOOST", 1);
		PlayerPrefs.SetInt("EBT_ANTICOLLISION", 1);
		PlayerPrefs.SetInt("EBT_MAGNITUDE", 1);
		PlayerPrefs.SetInt("EBT_GHOST", 1);
		PlayerPrefs.SetInt("EBT_LAND_MINIBOOST", 1);
		PlayerPrefs.SetInt("EST_TOPDESTROY", 1);
		PlayerPrefs.SetInt("GetMissile", 1);
		PlayerPrefs.SetInt("EST_GASSTATION", 	mark);
		PlayerPrefs.SetInt("EAT_CAPTURE", 	mark);
		PlayerPrefs.SetInt("GameEnd", 		mark);
        PlayerPrefs.SetInt("GasRemind", 	mark);
	}
}
