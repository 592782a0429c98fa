/// <summary>
/// Contract for GUI drawn in 2D, with GetLayer returning its integer layer.
/// </summary>
public interface KGFIGui2D
{
    void RenderGUI();
    int GetLayer();
}
