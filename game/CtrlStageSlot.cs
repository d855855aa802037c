/*
 * Sets up one stage button on the stage map and starts that stage when pressed. Its open, clear,
 * boss and stage-index fields must be set before Start, which reads them only once. Start picks
 * the background sprites, turns off input for locked stages and lights the earned stars from the
 * saved star count. A press runs OnBtnSelect, which stores the stage index in the game manager,
 * leaves infinity mode and fades to the battle scene.
 */
using UnityEngine;

public class CtrlStageSlot : MonoBehaviour {

	public CButton	m_btn;
	public UISprite	m_sprLockIcon;
	public UISprite		m_sprBackOpen;
	public UISprite		m_sprBackClear;
	public UISprite		m_sprBackLock;
	public UILabel	m_label;
	public bool		m_bOpen = false;
	public bool		m_bClear = false;
	public int		m_nStageIndex;
	public UISprite[] m_sprStars;
	public UISprite[] m_sprStarsBack;
	public bool		m_bBoss = false;
	public CtrlStageSlot()
	{

	}
	void Awake()
	{
		// Any inspector value is replaced by the components found here, so m_btn must sit on this
		// object.
		m_btn = GetComponent<CButton>();
		m_label = GetComponentInChildren<UILabel>();
		m_btn.m_btnFun = new DeleFuncBtn(OnBtnSelect);
	}

	public void OnBtnSelect()
	{
		MainGameManager.GetClass().m_bSelectInfinityMode = false;
		MainGameManager.GetClass().m_nNowSelectStageIndex = m_nStageIndex;
		MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.BATTLE_I, "battle_map_01_n_s");

	}

	// Use this for initialization
	void Start () {

		if( m_bOpen)
		{
			if( m_bBoss)
			{

			}
			else if( m_bClear)
			{
				m_sprBackOpen.gameObject.SetActive(false);
				m_sprBackClear.gameObject.SetActive(true);
				m_sprBackLock.gameObject.SetActive(false);
				m_sprLockIcon.gameObject.SetActive(false);
				
			}
			else
			{
				m_sprBackOpen.gameObject.SetActive(true);
				m_sprBackClear.gameObject.SetActive(false);
				m_sprBackLock.gameObject.SetActive(false);
				m_sprLockIcon.gameObject.SetActive(false);
			}
		}
		else
		{
			if( m_bBoss)
			{

			}
			else
			{
				m_sprBackOpen.gameObject.SetActive(false);
				m_sprBackClear.gameObject.SetActive(false);
				m_sprBackLock.gameObject.SetActive(true);
				m_sprLockIcon.gameObject.SetActive(true);
			}
			// Off Stars.
			foreach(UISprite spr in m_sprStarsBack)
			{
				spr.gameObject.SetActive(false);
			}
			if( m_label != null)
				m_label.gameObject.SetActive(false);
			// With the collider off, a locked slot gets no presses, so OnBtnSelect can't run for
			// it.
			gameObject.GetComponent<BoxCollider>().enabled = false;

		}
		foreach( UISprite spr in m_sprStars)
			spr.gameObject.SetActive(false);

		// For example, a stored count of 2 turns on m_sprStars[0] and [1] after all stars were
		// hidden above. A count of 0 leaves them all hidden.
		int nStar = MainGameManager.GetClass().m_playInfo.m_nStageClearStars[ m_nStageIndex ];

		if( nStar > 0)
		{
			for(int i = 0; i <nStar; i++)
			{
				m_sprStars[i].gameObject.SetActive(true);
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
}
