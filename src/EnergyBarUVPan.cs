/*
 * Drives a two-section energy bar by scrolling each section's texture offset, together with a glow
 * ring and staged effect objects. SetBarPos maps a 0 to 1 value onto the sections. Crossing 0.3 or
 * 0.6 upward triggers animations, effects and tutorial callbacks, and falling back below 0.3
 * resets the second section. Setting EnergyFull to true freezes the bar, shows the full effects
 * and applies the full colour after 0.4 s. Start caches the materials and hides the bar until
 * ShowEnergyBar is called.
 */
using System.Collections;
using UnityEngine;public class EnergyBarUVPan : MonoBehaviour {

	/// <summary>
	/// Section 0 covers positions below this value and section 1 covers the rest.
	/// </summary>
	private const float FirstStagePos = 0.3f;
	/// <summary>
	/// Crossing this value only shows flyEffect and notifies the tutorial.
	/// </summary>
	private const float SecondStagePos = 0.6f;
	
	
	private Material[] mats;
	public Renderer[] renders;
	
	private Animation[] anims;
	
	private int sections; //分段条的段数
	
	private bool passedPositive;
	
	//光圈
	public Renderer outCircle;
	private Material circleMat;
	public Color initialColor;
	public Color finalColor;
	public Color fullColor;
	
	//特效分级
	public GameObject effect_01;
	public GameObject effect_02;
	public GameObject effect_03;
	public GameObject effect_04;
	public Transform barPos;
	
	public float delay_01 = 2;
	public float delay_02 = 2;

    // 进度条结束时的特型、序列帧
    private GameObject flyEffect;

	/// <summary>
	/// Set when energy becomes full and cleared by ClearColor. While it is set, a position of 0.01
	/// or less clears the colours.
	/// </summary>
	private bool canGiant;
	
	
	/// <summary>
	/// The previous position passed to SetBarPos, used to detect threshold crossings.
	/// </summary>
	private float curPos;
	private bool energyFull;
	
	void Start ()
	{
		IniEnergyData();
        flyEffect = MenuComponent<MenuInGame>.Instance.barEffect;
		ClearColor();
		SetBarPos(0);
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void ShowEnergyBar(bool bShow)
	{
		this.gameObject.SetActiveRecursively(bShow);
		resetScale();
		// Below the first stage the bar is cleared. Otherwise showing the bar restores the effects
		// for its state, and reassigning EnergyFull replays the full effects.
		if (curPos < FirstStagePos)
		{
			ClearColor();
		}
		else
		{
			if (bShow)
			{
				if (energyFull)
				{
					effect_01.SetActiveRecursively(false);
					effect_02.SetActiveRecursively(false);
					effect_03.SetActiveRecursively(true);
					effect_04.SetActiveRecursively(false);
				}
				else
				{
					effect_02.SetActiveRecursively(false);
					effect_03.SetActiveRecursively(false);
					effect_04.SetActiveRecursively(false);
					mats[0].SetTextureOffset("_MainTex", new Vector2(0,0));
					anims[0].Play();
					effect_01.SetActiveRecursively(true);
					
					// Coroutines cannot start on an inactive object, so the delayed hide of
					// effect_01 is skipped when the bar is hidden.
					if (this.gameObject.active)
					{
						StartCoroutine(SetObjActive(effect_01,false,delay_01));
					}
				}
				
				EnergyFull = energyFull;
			}
		}
		
		if (energyFull)
		{
			SetFullColor();
		}
	}
	
	//pos～0~1
	public void SetBarPos(float pos)
	{
		if (!energyFull)
		{
			pos = Mathf.Clamp01(pos);
			if (canGiant && pos <= 0.01f)
			{
				ClearColor();
			}
			int selectIndex;
			float offset = 0f;
			if (pos >= FirstStagePos)
			{
				selectIndex= 1;
				// Texture offset x runs from 0.5 (empty) to 0 (full). For pos 0.65, section 1 gets
				// offset (0.65 - 0.3) / 0.7 = 0.5, so x = 0.25.
				offset = (pos-FirstStagePos)/(1-FirstStagePos);
			}
			else
			{
				offset = pos/FirstStagePos;
				selectIndex = 0;
			}
			
			mats[selectIndex].SetTextureOffset("_MainTex", new Vector2(0.5f - offset/2,0));
			// On an upward crossing of 0.3, section 0 snaps full, flickers, and effect_01 shows
			// for delay_01 seconds.
			if (curPos < FirstStagePos && pos >= FirstStagePos)
			{
				passedPositive = !passedPositive;
				
				mats[0].SetTextureOffset("_MainTex", new Vector2(0,0));
				anims[0].Play();
				effect_01.SetActiveRecursively(true);
					
				if (this.gameObject.active)
				{
					StartCoroutine(SetObjActive(effect_01,false,delay_01));
				}


                MenuTutorialCombo.OnEnergy30();
			}
			if (curPos < SecondStagePos && pos >= SecondStagePos)
			{
				flyEffect.SetActiveRecursively(true);

                MenuTutorialCombo.OnEnergy60();
			}
			// On a downward crossing of 0.3, section 1 resets to empty and the ring returns to
			// initialColor.
			if (curPos >= FirstStagePos && pos < FirstStagePos)
			{
				passedPositive = !passedPositive;
				
				mats[1].SetTextureOffset("_MainTex", new Vector2(0.5f,0));
				anims[0].Play("Energy_Flick01_B");
				anims[1].Play("Energy_Flick02_B");
				
				circleMat.SetColor("_Color", initialColor);
			}
			curPos = pos;
		}
		else
        {
            // Once energy is full, positions are ignored and every call reports full energy to the
            // tutorial.
            MenuTutorialCombo.OnEnergyFull();
        }
	}
	
	//清除进度条内部的颜色
	public void ClearColor()
	{
		passedPositive = false;
		mats[1].SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		mats[1].SetColor("_Color", initialColor);
		
		mats[0].SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		mats[0].SetColor("_Color", initialColor);
		
		circleMat.SetColor("_Color", initialColor);
		
		effect_01.SetActiveRecursively(false);
		effect_02.SetActiveRecursively(false);
		effect_03.SetActiveRecursively(false);
		effect_04.SetActiveRecursively(false);
		
		canGiant = false;
	}
	
	public bool EnergyFull
	{
		// Only true triggers visuals. Assigning false just lowers the flag, and the visuals stay
		// until ClearColor runs.
		set
		{
			energyFull = value;
			if (value)
			{
				mats[1].SetTextureOffset("_MainTex", new Vector2(0,0));
				anims[0].Play("Energy_Flick01_02");
				anims[1].Play("Energy_Flick02");
				
				circleMat.SetColor("_Color", finalColor);
				
				effect_02.SetActiveRecursively(true);
				effect_03.SetActiveRecursively(true);

                if (this.gameObject.active)
                {
                    StartCoroutine(SetObjActive(effect_03,false,delay_02));
                }
				
				flyEffect.SetActiveRecursively(true);
				canGiant = true;
				
				// SetFullColor runs 0.4 s later through Invoke, so that colour is applied only
				// after this delay.
				this.Invoke("SetFullColor", 0.4f);
			}
		}
	}
	
	private void PlaySectionEffect(int index)
	{
		anims[index].Play();
	}
	
	private void IniEnergyData()
	{
		circleMat = outCircle.material;
		circleMat.SetColor("_Color", initialColor);
		
		// Keeps one material and one Animation per renderer. Renderer.material returns a
		// per-renderer instance, so colour changes affect only this bar. Later code indexes
		// sections 0 and 1.
		sections = renders.Length;
		if (sections > 0)
		{
			mats = new Material[sections];
			anims = new Animation[sections];
			
			for (int i = 0; i < sections; ++i)
			{
				mats[i] = renders[i].material;
				anims[i] = renders[i].GetComponent<Animation>();
			}
		}
	}
	
	public void OnStartGiant()
	{
		effect_02.SetActiveRecursively(false);
		effect_03.SetActiveRecursively(false);
		effect_04.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Sets the object's active state once the delay has passed.
	/// </summary>
	IEnumerator SetObjActive(GameObject obj, bool active = false, float delay = 0)
	{
		yield return new WaitForSeconds(delay);
		obj.SetActiveRecursively(active);
	}
	
	
	private void resetScale()
	{
		for (int i = 0; i < sections; i++)
		{
			renders[i].transform.localScale = Vector3.one;
		}
	}
	
	public void SetFullColor()
	{
		mats[0].SetColor("_Color", fullColor);
		mats[1].SetColor("_Color", fullColor);
	}
}
