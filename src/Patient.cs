using UnityEngine;

/// <summary>
/// The sickness DamageSick leaves on what it hits: for SickData._LifeTime seconds the target shows
/// SickEffect, loses HPSick HP a second (credited to the shooter) and a mecha moves at 1/SpeedSick
/// of its speed. A new hit starts the time again.
/// </summary>
public class Patient : MonoBehaviour
{
	public DamageType bType;

	private SickData m_sickData = null;
	private GameObject m_owner;
	private GameObject m_objEffect;
	private float m_fRestTime = 0.0f;

	public void SetSickData(SickData sickData, GameObject owner)
	{
		m_sickData = sickData;
		m_owner = owner;
		m_fRestTime = sickData._LifeTime;

		if( m_objEffect == null && sickData.SickEffect != null )
		{
			m_objEffect = Instantiate(sickData.SickEffect) as GameObject;
			m_objEffect.transform.parent = transform;
			m_objEffect.transform.localPosition = Vector3.zero;
		}

		if( m_objEffect != null )
		{
			m_objEffect.SetActiveRecursively(true);
		}

		dfMecha mecha = GetComponent<dfMecha>();
		if( mecha != null )
		{
			mecha.SpeedCoef = 1.0f / sickData.SpeedSick;
		}
	}

	void Update()
	{
		if( m_sickData == null )
		{
			return;
		}

		float fTime = Mathf.Min(Time.deltaTime, m_fRestTime);
		m_fRestTime -= Time.deltaTime;

		DamageableBehavior db = GetComponent<DamageableBehavior>();
		if( db != null )
		{
			db.ApplyDamage(m_sickData.HPSick * fTime, m_owner, bType);
		}

		if( m_fRestTime <= 0.0f )
		{
			_Heal();
		}
	}

	private void _Heal()
	{
		m_sickData = null;

		if( m_objEffect != null )
		{
			m_objEffect.SetActiveRecursively(false);
		}

		dfMecha mecha = GetComponent<dfMecha>();
		if( mecha != null )
		{
			mecha.SpeedCoef = 1.0f;
		}
	}
}
