using UnityEngine;

/// <summary>
/// Interface of a user-defined FoldoutContainer inside a Panel.
/// </summary>
public interface KGFICustomGUI
{
    /// <summary>
    /// GetName is used as the identifier, while GetHeaderName is the caption shown.
    /// </summary>
    string GetName();
    string GetHeaderName();
    Texture2D GetIcon();
    void Render();
}
