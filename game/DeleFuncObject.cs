/// <summary>
/// A callback that takes a single value of any type as object.
/// </summary>
public delegate void DeleFuncObject( object value );
