namespace GameFramework
{
	public delegate void MessageListener(Message message);

	/// <summary>
	/// SendAsynMessage may be called from any thread; the queued messages reach their listeners
	/// on the game thread, at the next Update.
	/// </summary>
	public interface IMessageService
	{
		void RegisterListener(ENUM_MessageID id, MessageListener listener);
		void SendAsynMessage(Message message);
		void Update();
	}
}
