using UnityEngine;

/// <summary>
/// The racer skill button in the race: SetDisplayState fades it in when the skill can be used and
/// out when it cannot. FadeInOut tells whether it is faded out or still fading, when a tap must not
/// trigger the skill.
/// </summary>
public class GameUISkillCD : MonoBehaviour
{
	public float m_FadeTime = 0.3f;

	bool m_Show = true;
	bool m_Fading = false;

	public bool FadeInOut
	{
		get { return m_Fading || !m_Show; }
	}

	public void SetDisplayState(bool enable)
	{
		if (enable == m_Show)
		{
			return;
		}
		m_Show = enable;
		m_Fading = true;
		MultiTweenAlpha.Begin(gameObject, m_FadeTime, enable ? 1f : 0f, -1f).onFinished = OnFadeFinished;
	}

	void OnFadeFinished(UITweener tween)
	{
		m_Fading = false;
	}
}
