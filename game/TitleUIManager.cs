/*
 * Runs the title screen: the start button fades to the lobby, the login button calls
 * MainGameManager's connect when the network is reachable, and Escape asks whether to quit. Start
 * chooses which hero and boss views to show from the save's selected hero and cleared-stage index.
 * Popups are built from Inspector-assigned prefabs under the centre anchor.
 */
using UnityEngine;

public class TitleUIManager : MonoBehaviour
{
	private static TitleUIManager		s_instance;
	
	public CButton 						m_btnGameStart;
	public CButton 						m_btnLogin;

	public bool							m_bEnd; 
	
	public Object 						m_objPopupSystemOk;
	public Object 						m_objPopupSystemYesNo;
	
	public UIAnchor						m_anchorCenter;

	public GameObject[]					m_objHeroViews;

	public GameObject					m_objAllClearFx;
	public GameObject[]					m_objBossViews;
	
	public static TitleUIManager GetClass()
	{
		if (s_instance == null)
		{
			// If GetClass is called before Awake, it finds the scene's instance by search and
			// caches it.
			s_instance = FindObjectOfType(typeof(TitleUIManager)) as TitleUIManager;
		}
		
		return s_instance;
	}
	
	// Use this for initialization
	void Awake()
	{
		s_instance = this;
		// Only the call itself matters here; its result is discarded.
		MainGameManager.GetClass();
	}
	
	// Use this for initialization
	void Start ()
	{
		if( m_btnGameStart != null )
		{
			m_btnGameStart.m_btnFun = new DeleFuncBtn( OnBtnGameStart );
		}

		m_btnLogin.m_btnFun = new DeleFuncBtn( OnBtnLogin );

		int nHeroType = (int)MainGameManager.GetClass().m_playInfo.m_nowSelectHero;
		m_objHeroViews[nHeroType].SetActive( true );

		// A cleared-stage index of 39 or more also turns on the all-clear effect.
		if( MainGameManager.GetClass().m_playInfo.m_nStageClearIndex >= 39 )
		{
			m_objAllClearFx.SetActive( true );
		}

		// One boss view per band of five cleared stages: an index of 12 falls under 15 and shows
		// view 2, and 35 or more shows view 7.
		if( MainGameManager.GetClass().m_playInfo.m_nStageClearIndex < 5 )
		{
			m_objBossViews[0].SetActive( true );
		}
		else if( MainGameManager.GetClass().m_playInfo.m_nStageClearIndex < 10 )
		{
			m_objBossViews[1].SetActive( true );
		}
		else if( MainGameManager.GetClass().m_playInfo.m_nStageClearIndex < 15 )
		{
			m_objBossViews[2].SetActive( true );
		}
		else if( MainGameManager.GetClass().m_playInfo.m_nStageClearIndex < 20 )
		{
			m_objBossViews[3].SetActive( true );
		}
		else if( MainGameManager.GetClass().m_playInfo.m_nStageClearIndex < 25 )
		{
			m_objBossViews[4].SetActive( true );
		}
		else if( MainGameManager.GetClass().m_playInfo.m_nStageClearIndex < 30 )
		{
			m_objBossViews[5].SetActive( true );
		}
		else if( MainGameManager.GetClass().m_playInfo.m_nStageClearIndex < 35 )
		{
			m_objBossViews[6].SetActive( true );
		}
		else
		{
			m_objBossViews[7].SetActive( true );
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Outside the editor, the login button is reset every frame from CheckConnect: a
		// connection turns it off and no connection turns it on.
		if( !Application.isEditor )
		{
			if( MainGameManager.GetClass().CheckConnect() )
			{
				m_btnLogin.SetActiveButton( false, true );
			}
			else
			{
				m_btnLogin.SetActiveButton( true, true );
			}
		}

		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			RunPopupSystemYesNo( StringManager.GetClass().GetString( 25 ), new DeleFuncVoid( OnAppExit ), null );
		}
	}

	public void OnBtnGameStart()
	{
		m_btnGameStart.enabled = false;

		MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.LOBBY, "lobby" );
	}

	public void OnBtnLogin()
	{
		// With no network reachability, no login is attempted and localized string 26 is shown
		// instead.
		if( Application.internetReachability != NetworkReachability.NotReachable )
			MainGameManager.GetClass().ConncetButtonPress();
		else
			RunPopupSystemOk( StringManager.GetClass().GetString( 26 ), null );
	}

	void OnGUI()
	{
	}

	public void RunPopupSystemOk( string strText, DeleFuncVoid funcOk )
	{
		GameObject objPop = Instantiate( m_objPopupSystemOk ) as GameObject;
		CtrlPopupSystemOk ctrl = objPop.GetComponent<CtrlPopupSystemOk>();
		ctrl.transform.parent = m_anchorCenter.gameObject.transform;
		// Title popups sit under the centre anchor at local z -200, and the controller receives
		// the callback and text.
		ctrl.transform.localPosition = new Vector3( 0, 0, -200 );
		ctrl.transform.localScale = new Vector3( 1, 1, 1 );
		ctrl.m_funcCall = funcOk;
		ctrl.m_labelText.text = strText;
	}

	public void RunPopupSystemYesNo( string strText, DeleFuncVoid funcYes, DeleFuncVoid funcNo )
	{
		GameObject objPop = Instantiate( m_objPopupSystemYesNo ) as GameObject;
		CtrlPopupSystemYesNo ctrl = objPop.GetComponent<CtrlPopupSystemYesNo>();
		ctrl.transform.parent = m_anchorCenter.gameObject.transform;
		ctrl.transform.localPosition = new Vector3( 0, 0, -200 );
		ctrl.transform.localScale = new Vector3( 1, 1, 1 );
		ctrl.m_funcCallYes = funcYes;
		ctrl.m_funcCallNo = funcNo;
		ctrl.m_labelText.text = strText;
	}

	public void OnAppExit()
	{
		Application.Quit();
	}
}
