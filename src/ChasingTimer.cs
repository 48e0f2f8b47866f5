using UnityEngine;

/// <summary>
/// The in-game countdown of a provocative car's chase: ResetTimer starts it when the car appears,
/// ClearTimer hides it when the chase is decided. The chase itself is judged by ProvocativeVehicle.
/// </summary>
public class ChasingTimer : MonoBehaviour
{
	private static ChasingTimer ms_instance = null;

	public static ChasingTimer Instance
	{
		get { return ms_instance; }
	}

	public UILabel m_labelTime;

	private float m_fRestTime = 0.0f;

	void Awake()
	{
		ms_instance = this;
		m_labelTime.gameObject.SetActiveRecursively(false);
	}

	void OnDestroy()
	{
		if( ms_instance == this )
		{
			ms_instance = null;
		}
	}

	public void ResetTimer(float fTime)
	{
		m_fRestTime = fTime;
		m_labelTime.gameObject.SetActiveRecursively(true);
		_ShowRestTime();
	}

	public void ClearTimer()
	{
		m_fRestTime = 0.0f;
		m_labelTime.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Hides a countdown that has run out.
	/// </summary>
	public void ClearTimerIfNotLive()
	{
		if( m_fRestTime <= 0.0f )
		{
			ClearTimer();
		}
	}

	void Update()
	{
		if( m_fRestTime > 0.0f )
		{
			m_fRestTime = Mathf.Max(0.0f, m_fRestTime - Time.deltaTime);
			_ShowRestTime();
		}
	}

	private void _ShowRestTime()
	{
		m_labelTime.text = ((int)System.Math.Ceiling(m_fRestTime)).ToString();
	}
}
