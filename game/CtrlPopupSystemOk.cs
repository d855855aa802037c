/*
 * Single-button system message popup. It sets the lobby popup flag while open in the lobby; OK or
 * Escape runs the optional callback, destroys the popup and clears the flag.
 */
using UnityEngine;



public class CtrlPopupSystemOk : MonoBehaviour {

	public CButton m_btnOk			= null;
	public UILabel m_labelCaption	= null;
	public UILabel m_labelText		= null;

	public DeleFuncVoid m_funcCall 	= null;


	void Start () {
		

		m_btnOk.m_btnFun	= OnBtnOk;
		
		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY) {
			LobbyUIManager.GetClass().m_bRunningPopup		= true;	
		}

		string strCaption	= StringManager.GetClass().GetString(27);
		m_labelCaption.text = strCaption;
	}
	
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBtnOk();
		}
	}

	public void OnBtnOk()
	{
		if (m_funcCall != null) {
			m_funcCall();	
		}
		
		Destroy (gameObject);
		
		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY) {
			LobbyUIManager.GetClass().m_bRunningPopup		= false;	
		}


	}
}
