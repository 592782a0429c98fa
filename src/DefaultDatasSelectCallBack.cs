/// <summary>
/// Parameterless void delegate type that matches any method with no arguments and no result.
/// </summary>
public delegate void DefaultDatasSelectCallBack();
