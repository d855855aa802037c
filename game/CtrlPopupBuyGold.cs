/*
 * Gold shop popup in the lobby. Each of the four buy buttons passes one entry of m_strCashItemsID
 * to MainGameManager.purchase. Closing through the exit button or Escape hides the popup instead
 * of destroying it, and Unity stops calling Update while it is hidden.
 */
using UnityEngine;

public class CtrlPopupBuyGold : MonoBehaviour 
{
    public CButton m_btnExit;
    public CButton m_btnBuyGold1000;
    public CButton m_btnBuyGold3000;
    public CButton m_btnBuyGold5000;
    public CButton m_btnBuyGold10000;

    public UILabel m_label3000;
    public UILabel m_label5000;
    public UILabel m_label10000;
    public UILabel m_label30000;

    public UILabel m_labelTitle;


	// Use this for initialization
	void Start () 
	{
        m_btnExit.m_btnFun = OnBtnExit;
        m_btnBuyGold1000.m_btnFun = OnBtnBuyGold1000;
        m_btnBuyGold3000.m_btnFun = OnBtnBuyGold3000;
        m_btnBuyGold5000.m_btnFun = OnBtnBuyGold5000;
        m_btnBuyGold10000.m_btnFun = OnBtnBuyGold10000;

        m_labelTitle.text = StringManager.GetClass().GetString(33);

        // Only for the "ko" language are the four price labels replaced with comma-formatted
        // amounts. Other languages keep the text the labels have in the scene.
        if(StringManager.GetClass().m_language == "ko")
        {
            m_label3000.text = "3,000";
            m_label5000.text = "5,000";
            m_label10000.text = "10,000";
            m_label30000.text = "30,000";
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            OnBtnExit();
        }
	}

    public void OnBtnExit()
    {
        SetActiveEx(false);
    }

    public void SetActiveEx(bool value)
    {
        gameObject.SetActive(value);
        // Keeps the lobby's running-popup flag in step with this popup's visibility.
        LobbyUIManager.GetClass().m_bRunningPopup = value;
    }

    /// <summary>
    /// Filled in the inspector. The buttons use indexes 0 to 3 in order, so it needs four entries.
    /// </summary>
    public string[] m_strCashItemsID;

    public void OnBtnBuyGold1000()
    {
        MainGameManager.GetClass().purchase(m_strCashItemsID[0]);
    }

    public void OnBtnBuyGold3000()
    {
        MainGameManager.GetClass().purchase(m_strCashItemsID[1]);
    }

    public void OnBtnBuyGold5000()
    {
        MainGameManager.GetClass().purchase(m_strCashItemsID[2]);
    }

    public void OnBtnBuyGold10000()
    {
        MainGameManager.GetClass().purchase(m_strCashItemsID[3]);
    }
}
