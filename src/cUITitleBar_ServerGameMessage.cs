/// <summary>
/// The title bar part for server game messages (ENUM_ServerGameMsg: lotto, pet evolution, PVP
/// results). UI_TitleBar updates it every frame; no packet handler in this client delivers such
/// messages, so there is nothing queued to show.
/// </summary>
public class cUITitleBar_ServerGameMessage
{
    public void Update()
    {
    }
}
