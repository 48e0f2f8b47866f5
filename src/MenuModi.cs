/*
 * Shows the three refit rows of the car selected in the garage (acceleration, max speed and gas
 * consumption, in that order per PlayEffect's note) and sends upgrade requests. RebuildWidget
 * reads the car ID from Garage's current index, its refit levels from ssVehicleData.m_VehicleList,
 * and its costs, display values and success rates from ssPlayerProfile's vehicle data. From these
 * it sets level pips, cost labels and before/after values for each row. Levels run from 0 to 4,
 * where 4 is full, and PlayEffect turns on a row's effect, which the next rebuild hides again.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;


public class MenuModi : MenuComponent<MenuModi> {
	
	public const int RefitIndexMax = 4;
	public const int RefitLevelMax = 4;
	
	public GameObject m_RefitPanel;//Regular refit interface
	public GameObject m_RefitRatePanel;//Show refit probability of success
	public UILabel[] m_Gold; // Upgrade gold
	public UILabel[] m_Km; // Value before the refit
	public UILabel[] m_Km2; //After the refit of km/x
	public GameObject[] m_Km2Arrow;
	
	public GameObject[] m_Items;
	/// <summary>
	/// Level pips of each row: entry i, counting from 1, is lit when that row's level is at least
	/// i; entry 0 is never touched here.
	/// </summary>
	public GameObject[] m_Flag1;
	public GameObject[] m_Flag2;
	public GameObject[] m_Flag3;
	/// <summary>
	/// Refit effects for rows 0 to 2; PlayEffect lights one, and each rebuild of the normal panel
	/// turns them all off.
	/// </summary>
	public GameObject[] m_EffectReift ;
	public GameObject[] m_EffectReiftMax ;
	public GameObject[] m_RefitRate;//Success rate of each refit
	
	bool m_IsShowRefitRate = false;//Whether the success rate panel is shown
	
	
	public override void RebuildWidget(){
		
		// The success-rate view replaces the refit panel, and nothing else is updated.
		if(m_IsShowRefitRate){
			m_RefitPanel.SetActiveRecursively(false);
			m_RefitRatePanel.SetActiveRecursively(true);
			
		}else{
			m_RefitPanel.SetActiveRecursively(true);
			m_RefitRatePanel.SetActiveRecursively(false);
			m_EffectReift[0].SetActiveRecursively(false);
			m_EffectReift[1].SetActiveRecursively(false);
			m_EffectReift[2].SetActiveRecursively(false);
			m_EffectReiftMax[0].SetActiveRecursively(false);
			m_EffectReiftMax[1].SetActiveRecursively(false);
			m_EffectReiftMax[2].SetActiveRecursively(false);
			m_RefitRate[0].SetActiveRecursively(false);
			m_RefitRate[1].SetActiveRecursively(false);
			m_RefitRate[2].SetActiveRecursively(false);
			
			//Select current motor
			List<uint> m_CarsTypeList =Garage.Instance.m_CurCarsTypeList;
			SSRes.VehicleParam vehicleParam = ssPlayerProfile.Instance.m_VehicleData[m_CarsTypeList[Garage.Instance.m_CurrentIndex]];
			// Rates show only for cars that enable them, and only where the row's level indexes an
			// entry; for example, level 2 shows SuccessRate[2]. Otherwise the label stays hidden
			// from the reset above.
			if(vehicleParam.bOpenRefitSuccessRate == 1){
				uint carID = m_CarsTypeList[Garage.Instance.m_CurrentIndex];
				for(int i = 0; i < 3; i++){
					// SuccessRate is per level like EnhanceGold: the chance of this row's next refit.
					int lvl = ssVehicleData.m_VehicleList.ContainsKey(carID) ? ssVehicleData.m_VehicleList[carID].EnhanceLvl[i].Value : 0;
					if(lvl < vehicleParam.SuccessRate.Length){
						m_RefitRate[i].SetActiveRecursively(true);
						m_RefitRate[i].GetComponentInChildren<UILabel>().text = vehicleParam.SuccessRate[lvl].ToString();
					}
				}
			}
			int[] enhanceLvl = new int[3];
			//Matching refit level
			if(ssVehicleData.m_VehicleList.ContainsKey(m_CarsTypeList[Garage.Instance.m_CurrentIndex])){
				ssVehicleInfo vehicleInfo = ssVehicleData.m_VehicleList[m_CarsTypeList[Garage.Instance.m_CurrentIndex]];
				enhanceLvl[0] = vehicleInfo.EnhanceLvl[0].Value;
				enhanceLvl[1] = vehicleInfo.EnhanceLvl[1].Value;
				enhanceLvl[2] = vehicleInfo.EnhanceLvl[2].Value;
			}
			else{
				// A car missing from ssVehicleData.m_VehicleList stops here, after effects and
				// rates were hidden, so pips, costs and values keep what the previous rebuild set.
				return;	
			}
			
			//Match new variable
			SSRes.VehicleParam m_ModiVehicle = ssPlayerProfile.Instance.m_VehicleData[m_CarsTypeList[Garage.Instance.m_CurrentIndex]];
			
			for(int i = 1; i < m_Flag1.Length; i++)
			{
				if(i<=enhanceLvl[0])
				{
					m_Flag1[i].active = true;
				}
				else
				{
					m_Flag1[i].active = false;
				}
			}
			
			for(int i = 1; i < m_Flag2.Length; i++)
			{
				if(i<=enhanceLvl[1])
				{
					m_Flag2[i].active = true;
				}
				else
				{
					m_Flag2[i].active = false;
				}
			}
			
			for(int i = 1; i < m_Flag3.Length; i++)
			{
				if(i<=enhanceLvl[2])
				{
					m_Flag3[i].active = true;
				}
				else
				{
					m_Flag3[i].active = false;
				}
			}
			
			// Below level 4 a row shows its next-level cost EnhanceGold[level] and its upgrade
			// button. At level 4 it shows the full-level text and the RefitFull marker, and hides
			// the after-refit value and arrow.
			for(int i = 0; i < m_Gold.Length; i++)
			{
				if (enhanceLvl[i] < 4)
				{
					m_Items[i].transform.Find("RefitFull").gameObject.active = false;
					m_Items[i].transform.Find("Button").gameObject.SetActiveRecursively(true);
					m_Gold[i].text = ssUtil.FmtNum(m_ModiVehicle.EnhanceGold[enhanceLvl[i]]);
					m_Km2[i].gameObject.active = true;
					m_Km2Arrow[i].gameObject.active = true;
				}
				else
				{
					m_Items[i].transform.Find("RefitFull").gameObject.active = true;
					m_Items[i].transform.Find("Button").gameObject.SetActiveRecursively(false);
					m_Gold[i].text = Localization.instance.Get("FullLevel");
					m_Km2[i].gameObject.active = false;
					m_Km2Arrow[i].gameObject.active = false;
				}
				
			}
			
			// Each row shows the value at its current and next level; for example, acceleration
			// level 1 shows AccelCoefShow[1] and then AccelCoefShow[2]. At level 4 both labels
			// show index 4, so each show table needs at least five entries.
			if ( enhanceLvl[0] < 4)
			{
				m_Km[0].text = m_ModiVehicle.AccelCoefShow[enhanceLvl[0]].ToString() + " Km/s";
				m_Km2[0].text = m_ModiVehicle.AccelCoefShow[enhanceLvl[0] + 1].ToString() + " Km/s";
			}
			else
			{
				m_Km[0].text = m_ModiVehicle.AccelCoefShow[enhanceLvl[0]].ToString() + " Km/s";
				m_Km2[0].text = m_ModiVehicle.AccelCoefShow[enhanceLvl[0]].ToString() + " Km/s";
			}
			
			if ( enhanceLvl[1] < 4)
			{
				m_Km[1].text = m_ModiVehicle.MaxSpeedShow[enhanceLvl[1]].ToString() + " Km/h";
				m_Km2[1].text = m_ModiVehicle.MaxSpeedShow[enhanceLvl[1] + 1].ToString() + " Km/h";
			}
			else
			{
				m_Km[1].text = m_ModiVehicle.MaxSpeedShow[enhanceLvl[1]].ToString() + " Km/h";
				m_Km2[1].text = m_ModiVehicle.MaxSpeedShow[enhanceLvl[1]].ToString() + " Km/h";
			}		
			
			if ( enhanceLvl[2] < 4)
			{
				m_Km[2].text = m_ModiVehicle.GasConsumSpeedShow[enhanceLvl[2]].ToString() + " Km";
				m_Km2[2].text = m_ModiVehicle.GasConsumSpeedShow[enhanceLvl[2] + 1].ToString() + " Km";
			}
			else
			{
				m_Km[2].text = m_ModiVehicle.GasConsumSpeedShow[enhanceLvl[2]].ToString() + " Km";
				m_Km2[2].text = m_ModiVehicle.GasConsumSpeedShow[enhanceLvl[2]].ToString() + " Km";
			}
		
		
		}
		
		
		
	}
	
	public void PlayEffect(int type, int level){//type:0 acceleration,1 max speed,2 petrol consumption per km
		// Reaching level 4 plays the max-level effect instead of the normal one.
		if(level == 4)
		{
			m_EffectReiftMax[type].SetActiveRecursively(true);
		}
		else
		{
			m_EffectReift[type].SetActiveRecursively(true);
		}
	}
	
	void OnClose(){
		MenuComponent<MenuGarage>.Instance.SwitchModi();
	}
	
	void OnUpgrade1(GameObject sender){
		// Each upgrade button sends one request for ssPlayerInfo.CurVehicleID with its row's refit
		// type; the sender is not used.
		ssVehicleData.RequestEnhanceVehicle(ssPlayerInfo.CurVehicleID, REFIT_TYPE.ERT_ACCEL);
	}
	
	void OnUpgrade2(GameObject sender){
		ssVehicleData.RequestEnhanceVehicle(ssPlayerInfo.CurVehicleID, REFIT_TYPE.ERT_SPEED);
	}
	
	void OnUpgrade3(GameObject sender){
		ssVehicleData.RequestEnhanceVehicle(ssPlayerInfo.CurVehicleID, REFIT_TYPE.ERT_GAS);
	}
	
	void HighLightFadeOut(GameObject obj){
		// Fades the object's alpha to 0 over 0.15 seconds.
		TweenAlpha.Begin(obj,0.15f,0);
	}
	
	
}
