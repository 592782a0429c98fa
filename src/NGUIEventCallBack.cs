/// <summary>
/// Callback passing an NGUIElement plus an untyped UserData object that the handler must cast.
/// </summary>
public delegate void NGUIEventCallBack(NGUIElement Element, object UserData);
