/// <summary>
/// Layer numbers compared with GameObject.layer to tell hero colliders from monster colliders.
/// </summary>
public enum E_LAYER_KIND
{
	HERO	= 9,
	MONSTER	= 10,
}
