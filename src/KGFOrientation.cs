/// <summary>
/// One orientation enum and two alignment enums; both alignment enums give Middle the value 1.
/// </summary>
public enum KGFOrientation
{
    Horizontal,
    Vertical
}

public enum KGFAlignmentVertical
{
    Top,
    Middle,
    Bottom
}

public enum KGFAlignmentHorizontal
{
    Left,
    Middle,
    Right
}
