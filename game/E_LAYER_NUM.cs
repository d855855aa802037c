/// <summary>
/// The hero's layer number, the same value as E_LAYER_KIND.HERO.
/// </summary>
public enum E_LAYER_NUM
{
	HERO	= 9,
}
