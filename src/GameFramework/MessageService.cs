/*
 * Keeps listeners per message ID and a queue of posted messages; SendAsynMessage only queues, and
 * Update delivers the queue in posting order. The queue is locked, but listeners run outside the
 * lock on a snapshot, and each listener list is copied too, so a listener may post or register
 * while being called.
 */
using System.Collections.Generic;

namespace GameFramework
{
	public class MessageService : IMessageService
	{
		Dictionary<ENUM_MessageID, List<MessageListener>> m_Listeners = new Dictionary<ENUM_MessageID, List<MessageListener>>();
		List<Message> m_Queue = new List<Message>();

		public void RegisterListener(ENUM_MessageID id, MessageListener listener)
		{
			List<MessageListener> list;
			if (!m_Listeners.TryGetValue(id, out list))
			{
				list = new List<MessageListener>();
				m_Listeners.Add(id, list);
			}
			// The same listener added twice is called twice.
			list.Add(listener);
		}

		public void SendAsynMessage(Message message)
		{
			lock (m_Queue)
			{
				m_Queue.Add(message);
			}
		}

		// Messages queued while these are handled wait for the next Update.
		public void Update()
		{
			Message[] messages;
			lock (m_Queue)
			{
				if (m_Queue.Count == 0) return;
				messages = m_Queue.ToArray();
				m_Queue.Clear();
			}

			foreach (Message message in messages)
			{
				List<MessageListener> list;
				// Messages nobody listens for are dropped.
				if (!m_Listeners.TryGetValue(message.id, out list)) continue;
				foreach (MessageListener listener in list.ToArray())
				{
					listener(message);
				}
			}
		}
	}
}
