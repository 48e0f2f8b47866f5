using UnityEngine;

/// <summary>
/// The "perfect dodge" score that pops up in the race for m_ShowTime seconds, then hides itself.
/// </summary>
public class GameUIPerfectDodge : MonoBehaviour
{
	public UILabel m_DodgeScore;
	public float m_ShowTime = 1.5f;

	float m_HideTime = 0f;

	/// <summary>
	/// True while the score is shown.
	/// </summary>
	public bool IsPlaying
	{
		get { return gameObject.active && Time.time < m_HideTime; }
	}

	/// <summary>
	/// A new dodge while one is shown starts the time again with the new score.
	/// </summary>
	public void ShowPerfectDodgeScore(int score)
	{
		gameObject.SetActiveRecursively(true);
		m_DodgeScore.text = "+" + score.ToString();
		m_HideTime = Time.time + m_ShowTime;
	}

	void Update()
	{
		if (Time.time >= m_HideTime)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
