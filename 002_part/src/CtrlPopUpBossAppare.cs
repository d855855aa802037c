using UnityEngine;

public class CtrlPopUpBossAppare : MonoBehaviour
{
    void Start()
    {
		
    }

    void Update()
    {

        
    }


    void OnDestroy()
    {
        InGameUIManager.GetClass().RemovePopupObj(gameObject);
        
    }
}
