/// <summary>
/// A parameterless callback that a CButton invokes when clicked.
/// </summary>
public delegate void DeleFuncBtn();
