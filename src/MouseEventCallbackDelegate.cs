/// <summary>
/// Callback signature taking a single NGUIButton and returning nothing.
/// </summary>
public delegate void MouseEventCallbackDelegate(NGUIButton btn);
