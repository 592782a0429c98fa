/// <summary>
/// Void delegate type that receives a single float difference value.
/// </summary>
public delegate void ChangeRoleCB(float DiffValue);
