/*
 * Stage-select popup that pages through four pages of stage slots. Awake marks slots up to the
 * player's cleared index as open and flags them cleared when they hold any stars. Start jumps to
 * the page holding the selected stage, at ten stages per page. SetPage scrolls every page object
 * by the page difference times m_fScrollGap, refusing moves outside 0..3 or while any page is
 * still scrolling. It then updates the arrow buttons and the "n / 4" label. SetActiveEx shows or
 * hides the popup and mirrors that state into the lobby's popup flag.
 */
using UnityEngine;

public class CtrlPopupStageSelect : MonoBehaviour {

	//! exit 
	public CButton m_btnExit	= null;
	public CButton m_btnLeft	= null;
	public CButton m_btnRight	= null;

	public CtrlStageSlot[]	m_ctrlStageSlots;

	public GameObject[] m_objPages;

	public GameObject	m_objRoot;

	public UILabel m_labelStageInfo;

	// 현재 페이지
	public int m_nNowPage			= -1;
	/// <summary>
	/// Horizontal distance in local units between pages; moving two pages right shifts every page
	/// by -1740.
	/// </summary>
	public float m_fScrollGap 		= 870.0f;

	// Use this for initialization
	void Awake () {
		 
		if (m_btnExit != null) {
			m_btnExit.m_btnFun 	= OnBtnExit;
		}
		
		m_btnLeft.m_btnFun 			= OnBtnLeft;
		m_btnRight.m_btnFun 		= OnBtnRight;

		if (m_ctrlStageSlots != null) {
			PlayerInfo playInfo 	= MainGameManager.GetClass().m_playInfo;			
			for (int i=0; i<m_ctrlStageSlots.Length; ++i) {
				// A clear index of 5 opens slots 0 to 5; slots beyond it keep their existing
				// flags.
				if(playInfo.m_nStageClearIndex >= i)
				{
					m_ctrlStageSlots[i].m_bOpen 	= true;

					if(playInfo.m_nStageClearStars[i] == 0) {
						m_ctrlStageSlots[i].m_bClear	= false;
					}else {
						m_ctrlStageSlots[i].m_bClear	= true;
					}
				}			
			}
		}
	}

	void Start () {
		int nStageIndex		= MainGameManager.GetClass().m_nNowSelectStageIndex;

		if(nStageIndex < 10)
		{
			SetPage(0);
		}else
		if(nStageIndex < 20)
		{
			SetPage(1);
		}else
		if(nStageIndex < 30)
		{
			SetPage(2);
		}else
		{
			SetPage(3);
		}
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBtnExit();
		}
	}


	//! Btn
	public void OnBtnExit()
	{
		SetActiveEx (false);
	}
	//! Btn
	public void OnBtnLeft()
	{
		SetPage (m_nNowPage-1);
	}
	//! Btn
	public void OnBtnRight()
	{
		SetPage (m_nNowPage+1);
	}
	//! 페이지 이동
	public void SetPage(int nPage)
	{
		// 좌측 페이지 최초 세팅
		if (m_nNowPage == -1) {
			// On the very first call the left arrow is hidden before any range check.
			m_btnLeft.SetActiveButton(false,false);
		}

		if (nPage < 0) {
			return;
		}
		
		if (nPage > 3) {
			return;
		}
		
		if (nPage == m_nNowPage) {
			return;
		}
		
		// If any page is still moving the call is dropped rather than queued, so rapid presses are
		// ignored.
		foreach(GameObject pageObj in m_objPages)
		{
			if(pageObj.GetComponent<CtrlStagePage>().m_bMoveing)
			{
				return;
			}
		}
		
		// The first call treats the current page as 0, so Start with page 2 scrolls by 2 * 870 =
		// 1740 to the left.
		if (m_nNowPage == -1) {
			m_nNowPage = 0;
		}
		
		int nGap 		= nPage - m_nNowPage;
		float fScrollX 	= nGap * m_fScrollGap;
		
		foreach(GameObject pageObj in m_objPages)
		{
			Vector3 vPos 			= pageObj.transform.localPosition;
			vPos.x					+= fScrollX * -1.0f;
			pageObj.GetComponent<CtrlStagePage>().RunScroll(vPos.x);
		}
		
		
		if (nPage == 0) {
			m_btnLeft.SetActiveButton(false,false);
		} else {
			m_btnLeft.SetActiveButton(true,false);
		}
		
		if (nPage == 3) {
			m_btnRight.SetActiveButton(false,false);			
		} else {
			m_btnRight.SetActiveButton(true,false);						
		}
		
		m_nNowPage = nPage;		

		m_labelStageInfo.text = (m_nNowPage + 1).ToString() + " / 4";
	}

	/// <summary>
	/// Re-showing only reopens slots from the current clear index; m_bClear is not refreshed here.
	/// </summary>
	public void SetActiveEx(bool value)
	{
		gameObject.SetActive (value);
		
		if (m_ctrlStageSlots != null) {
			PlayerInfo playInfo 	= MainGameManager.GetClass().m_playInfo;		
			for (int i=0; i<m_ctrlStageSlots.Length; ++i) {
				if(playInfo.m_nStageClearIndex >= i)
				{
					m_ctrlStageSlots[i].m_bOpen 	= true;
				}	
			}
		}

		LobbyUIManager.GetClass().m_bRunningPopup = value;
	}
}
