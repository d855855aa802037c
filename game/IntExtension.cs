/// <summary>
/// Lets any int call UtilityEx.SetCountComma directly as an extension method, returning its string.
/// </summary>
public static class IntExtension
{
	public static string SetCountComma( this int count )
	{
		return UtilityEx.SetCountComma( count );
	}
}
