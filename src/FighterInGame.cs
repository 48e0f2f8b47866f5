/*
 * Mirrors distance, score and HP pushed in from gameplay onto UI widgets, caching the last value
 * of each so a widget is rewritten only when its value changes.
 */
using UnityEngine;

public class FighterInGame : MenuComponent<FighterInGame> {

	public UILabel distance;
	public UILabel score;
	public UIFilledSprite m_HpProgressBar;

	private int nDistance ;
	private int nScore;
	private int nCurrentHP;

	void Awake()
	{
		nDistance = 0;
		nScore = 0;
		nCurrentHP = 0;
		
		distance.text = ssUtil.FmtNum( nDistance );
		score.text = ssUtil.FmtNum( nScore );
	}


    public override void RebuildWidget()
    {
        
    }

	public void UpdateScore ( int iScore )
	{
		if( iScore != nScore )
		{
			nScore = iScore;
			score.text = nScore.ToString();
		}
	}
	public void UpdateDistance( int iDistance )
	{
		if( iDistance != nDistance )
		{
			nDistance = iDistance;
			distance.text = nDistance.ToString();
		}
	}
	public void UpdateHP( int iCurrentHP, int iTotalHP )
	{
		if( iCurrentHP != nCurrentHP && iTotalHP > 0 )
		{
			nCurrentHP = iCurrentHP;

			// Fill is the HP fraction clamped to 0..1: 30 of 120 gives 0.25 and 150 of 120 gives
			// 1, while a total of 0 or less was already skipped above, before any division.
			float vv = Mathf.Clamp01( ((float)nCurrentHP) / (float)iTotalHP );
			m_HpProgressBar.fillAmount = vv;
		}
	}
}
