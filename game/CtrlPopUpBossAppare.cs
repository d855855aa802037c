/*
 * Shows a popup for two seconds, then destroys it and removes it from the in-game UI manager's
 * popup list.
 */
using UnityEngine;

public class CtrlPopUpBossAppare : MonoBehaviour
{
    void Start()
    {
		Destroy(gameObject, 2.0f);
    }

    void Update()
    {

        
    }


    void OnDestroy()
    {
        InGameUIManager.GetClass().RemovePopupObj(gameObject);
        
    }
}
