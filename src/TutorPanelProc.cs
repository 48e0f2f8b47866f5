using UnityEngine;

/// <summary>
/// The first-login tutorial's dialogs and its last panel, on the MenuTutorialStart prefab. ShowDlg
/// opens a dialog and DlgOver waits for its close button (OnDlgClose). Closing the last dialog (the
/// empty tank) ends the tutorial; the last panel then shows the gold won, and its button returns
/// to the garage.
/// </summary>
public class TutorPanelProc : MonoBehaviour
{
	private static TutorPanelProc ms_instance = null;

	public static TutorPanelProc Instance
	{
		get { return ms_instance; }
	}

	/// <summary>
	/// Indexed by the dialog number ShowDlg passes.
	/// </summary>
	public GameObject[] m_objDlgs;
	public GameObject m_objLastPanel;
	public UILabel m_labelFinalGold;

	private int m_iCurDlg = -1;
	private bool m_bLastPanelShow = false;

	void Awake()
	{
		ms_instance = this;
	}

	void OnDestroy()
	{
		if( ms_instance == this )
		{
			ms_instance = null;
		}
	}

	public void ShowDlg(int iDlg)
	{
		m_iCurDlg = iDlg;
		OnPanelRebuild();
	}

	public bool IsDlgShowing()
	{
		return m_iCurDlg >= 0;
	}

	/// <summary>
	/// Shows only the open dialog and, once shown, the last panel.
	/// </summary>
	public void OnPanelRebuild()
	{
		for( int i=0; i<m_objDlgs.Length; i++ )
		{
			m_objDlgs[i].SetActiveRecursively(i == m_iCurDlg);
		}

		m_objLastPanel.SetActiveRecursively(m_bLastPanelShow);
	}

	public void OnLastPanelShow(int iFinalGold)
	{
		m_labelFinalGold.text = iFinalGold.ToString();
		m_bLastPanelShow = true;
		OnPanelRebuild();
	}

	void OnDlgClose()
	{
		int iDlg = m_iCurDlg;
		m_iCurDlg = -1;
		OnPanelRebuild();

		if( iDlg == m_objDlgs.Length - 1 )
		{
			MenuToturialStart.Instance.OnToturEnd();
		}
	}

	void OnLastPanelClick()
	{
		m_bLastPanelShow = false;
		OnPanelRebuild();

		MenuToturialStart.Instance.OnLastPanelClick();
	}
}
