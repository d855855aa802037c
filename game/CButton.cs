/*
 * Forwards an NGUI OnClick to m_btnFun only while the component and any collider are enabled;
 * SetActiveButton switches both and can also hide the object.
 */
using UnityEngine;

public class CButton : MonoBehaviour
{
	public DeleFuncBtn m_btnFun;

	void OnClick()
	{
		if( !enabled )
			return;

		Collider col = GetComponent<Collider>();
		if( col != null && !col.enabled )
			return;

		if( m_btnFun != null )
			m_btnFun();
	}

	public void SetActiveButton( bool bActive, bool bShowHide )
	{
		enabled = bActive;

		Collider col = GetComponent<Collider>();
		if( col != null )
			col.enabled = bActive;

		if( bShowHide )
			gameObject.SetActive( bActive );
	}
}
