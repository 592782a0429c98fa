/// <summary>
/// Interface of a GUI widget control.
/// </summary>
public interface KGFIControl
{
    /// <summary>
    /// Draws the control.
    /// </summary>
    void Render();
    string GetName();
    bool IsVisible();
}
