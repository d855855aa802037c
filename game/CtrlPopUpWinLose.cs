/*
 * Shows a win or lose banner. RunShow picks the banner and must be called before Start runs so
 * that the matching sound plays: effect 4 for a win, 5 for a loss. m_bWin otherwise defaults to a
 * win.
 */
using UnityEngine;

public class CtrlPopUpWinLose : MonoBehaviour
{
    public UISprite m_sprWin;
    public UISprite m_sprLose;
  

	// Use this for initialization
	void Start ()
	{
	    SoundBGMManager.GetClass().StopBGM();
        if(m_bWin == true)
        {
            SoundFXManager.GetClass().PlayFx(4, false);
        }
        else
        {
            SoundFXManager.GetClass().PlayFx(5, false);
        }
        Destroy(gameObject, 2.0f);
	}

    void Update()
    {
    }

    void OnDestroy()
	{
        InGameUIManager.GetClass().RemovePopupObj(gameObject);
        // Destroying the popup after its two-second display is what moves the in-game state to
        // RESULT.
        InGameManager.GetClass().SetGameState(E_INGAME_STATE.RESULT);
    }

    public void RunShow(bool bWin)
    {
        m_bWin = bWin;
        
        
        if(m_bWin == true)
        {
            m_sprWin.alpha = 1.0f;
            m_sprLose.alpha = 0.0f;
        }
        else
        {
            m_sprWin.alpha = 0.0f;
            m_sprLose.alpha = 1.0f;
        }
    }

    bool m_bWin = true;
}
