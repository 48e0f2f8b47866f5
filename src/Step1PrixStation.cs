/*
 * Shows the rank score of the last single-game result and, on Next, sets the garage UI state to
 * prix rank, then loads the garage 0.3 seconds later through Invoke.
 */
using UnityEngine;

public class Step1PrixStation : MonoBehaviour {
    public GameObject[] m_TypeText;
    public UILabel m_Score;

    private void Refresh()
    {
        var result = ssGameData.m_SingleEndGameResult;
        byte type = result.bRankScoreType;
        uint num = result.dwRankScore;
        // Hiding happens only for a valid type index: type 1 with three texts hides 0 and 2, and
        // an out-of-range type hides none.
        if (type < m_TypeText.Length)
        {
            for (int i = 0; i < m_TypeText.Length; i++)
            {
                if( i != type && m_TypeText[i] != null)
                {
                    m_TypeText[i].SetActiveRecursively( false );
                }
            }
        }
        m_Score.text = ssUtil.FmtNum( num );

    }

    private void OnNext()
    {
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.PRIX_RANK;
        Invoke( "InvokeCallEnd", 0.3f );
        
    }

    private void InvokeCallEnd()
    {
        ssSceneLoader.LoadGarageScene( null,null );
    }
}
