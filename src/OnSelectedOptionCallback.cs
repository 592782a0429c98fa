/// <summary>
/// Takes the same parameter as LanguageChangeCallBack but is a separate delegate type, so instances
/// don't convert between the two.
/// </summary>
public delegate void OnSelectedOptionCallback(cSelectOption Option);
