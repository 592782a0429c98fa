namespace GameFramework
{
	/// <summary>
	/// A message handed through IMessageService: what happened (id) and who sent it.
	/// </summary>
	public class Message
	{
		public Message(ENUM_MessageID id, object sender)
		{
			this.id = id;
			this.sender = sender;
		}

		public ENUM_MessageID id { get; private set; }
		public object sender { get; private set; }
	}
}
