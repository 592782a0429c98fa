/// <summary>
/// A message from a server connection; data is the received bytes or the connection's text.
/// </summary>
public class ServerMessage : GameFramework.Message
{
	public ServerMessage(ENUM_MessageID id, object sender, object data) : base(id, sender)
	{
		this.data = data;
	}

	public object data { get; private set; }
}
