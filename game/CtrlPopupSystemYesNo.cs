/*
 * Yes/no system popup. It sets the lobby popup flag while open in the lobby. Each button runs its
 * optional callback, then destroys the popup and clears the flag; Escape counts as No.
 */
using UnityEngine;



public class CtrlPopupSystemYesNo : MonoBehaviour {

	public CButton m_btnYes			= null;
	public CButton m_btnNo			= null;
	public UILabel m_labelCaption	= null;
	public UILabel m_labelText		= null;

	public DeleFuncVoid m_funcCallYes 	= null;
	public DeleFuncVoid m_funcCallNo 	= null;

	void Start () {
		

		m_btnYes.m_btnFun	= OnBtnYes;
		m_btnNo.m_btnFun	= OnBtnNo;
		
		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY) {
			LobbyUIManager.GetClass().m_bRunningPopup		= true;	
		}

		string strCaption	= StringManager.GetClass().GetString(27);
		m_labelCaption.text = strCaption;
	}
	
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBtnNo();
		}
	}

	/// <summary>
	/// The callback runs before Destroy, which Unity defers to the end of the frame, so the lobby
	/// flag is cleared after the callback has run.
	/// </summary>
	public void OnBtnYes()
	{
		if (m_funcCallYes != null) {
			m_funcCallYes();	
		}
		
		Destroy (gameObject);
		
		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY) {
			LobbyUIManager.GetClass().m_bRunningPopup		= false;	
		}

	}
	public void OnBtnNo()
	{
		if (m_funcCallNo != null) {
			m_funcCallNo();	
		}
		
		Destroy (gameObject);

		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY) {
			LobbyUIManager.GetClass().m_bRunningPopup		= false;	
		}
		
	}
}
