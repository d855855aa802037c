/*
 * Opening the pause popup sets the global pause flag. Resuming through the button or Escape
 * removes the popup from the UI list, clears the flag and destroys the popup. Exiting starts a
 * fade to the lobby scene and saves infinity mode progress when that mode is active.
 */
using UnityEngine;

public class CtrlPopUpPause : MonoBehaviour 
{
    public CButton m_btnPause;
    public CButton m_btnExit;

    void Start()
    {
        MainGameManager.GetClass().m_bPause = true;
        m_btnPause.m_btnFun = OnBtnPause;
        m_btnExit.m_btnFun = onBtnExit;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            OnBtnPause();
        }
    }

    // 일시정지 버튼 누름
    public void OnBtnPause()
    {
        // m_bExit lets only the first of resume or exit take effect, so repeated presses or Escape
        // during the scene change do nothing.
        if (m_bExit == true)
            return;
        m_bExit = true;
        
        InGameUIManager.GetClass().RemovePopupObj(gameObject);   
        MainGameManager.GetClass().m_bPause = false;
        DestroyObject(gameObject); 
    }

    // 나가기 버튼 누름
    public void onBtnExit()
    {    
        if (m_bExit == true)
            return;
        m_bExit = true;
        
        MainGameManager.GetClass().RunSceneChaneForCreateFade(E_SCENE_TYPE.LOBBY, "lobby");

        if(MainGameManager.GetClass().m_bSelectInfinityMode == true)
        {
            InGameManager.GetClass().SaveInfinityModeInfo();
        }
    }

    void OnDestroy()
    {
        InGameUIManager.GetClass().RemovePopupObj(gameObject);
    }



    bool m_bExit = false;
}
