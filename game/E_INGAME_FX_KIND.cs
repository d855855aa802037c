/// <summary>
/// Effect kinds with explicit values, so each keeps its number whatever the order.
/// </summary>
public enum E_INGAME_FX_KIND
{
	HERO_ATTACK		= 20,
	ITEM_LOOT		= 6,
	LOOT			= 16,
}
