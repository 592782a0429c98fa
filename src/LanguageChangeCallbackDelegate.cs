/// <summary>
/// Callback receiving a cSelectOption; the type is declared as LanguageChangeCallBack, which
/// differs from its file name.
/// </summary>
public delegate void LanguageChangeCallBack(cSelectOption pOption);
