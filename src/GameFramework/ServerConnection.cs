using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace GameFramework
{
	/// <summary>
	/// TCP client. Each message on the wire is its body followed by END_STR ("\n\0", bytes 0x0A
	/// 0x00); Send appends it and OnReceiveServerData gets one body at a time, without it. The
	/// callbacks run on the connection's own threads.
	/// </summary>
	public class ServerConnection
	{
		public const string END_STR = "\n\0";
		static readonly byte[] END_BYTES = System.Text.Encoding.ASCII.GetBytes(END_STR);
		const int LOST_NOTICE_MS = 100;

		public Action OnConnection;
		public Action<string> OnConnectionLost;
		public Action<string> OnConnectionError;
		public Action<string> OnIOError;
		public Action<byte[]> OnReceiveServerData;
		public Action<string> OnDebugMessage;

		TcpClient m_Client;
		NetworkStream m_Stream;
		volatile bool m_bConnected;
		int m_PollDelay;

		/// <summary>
		/// Milliseconds the receive thread waits before each read; 0 reads at once.
		/// </summary>
		public void SetSocketPollDelay(int delay)
		{
			m_PollDelay = delay;
		}

		public bool IsConnected()
		{
			return m_bConnected;
		}

		public void Connect(string host, int port, bool async)
		{
			Close();
			TcpClient client = new TcpClient();
			m_Client = client;
			if (async)
			{
				Thread thread = new Thread(() => DoConnect(client, host, port));
				thread.IsBackground = true;
				thread.Start();
			}
			else
			{
				DoConnect(client, host, port);
			}
		}

		void DoConnect(TcpClient client, string host, int port)
		{
			try
			{
				client.Connect(host, port);
			}
			catch (Exception e)
			{
				client.Close();
				if (OnConnectionError != null) OnConnectionError(e.Message);
				return;
			}

			// A Disconnect or a newer Connect came first.
			if (client != m_Client)
			{
				client.Close();
				return;
			}

			m_Stream = client.GetStream();
			m_bConnected = true;
			Debug("connected to " + host + ":" + port);

			Thread thread = new Thread(() => ReceiveLoop(client, m_Stream));
			thread.IsBackground = true;
			thread.Start();

			if (OnConnection != null) OnConnection();
		}

		void ReceiveLoop(TcpClient client, NetworkStream stream)
		{
			byte[] readBuf = new byte[8192];
			List<byte> pending = new List<byte>();
			string lostReason = "connection closed by server";
			try
			{
				while (true)
				{
					if (m_PollDelay > 0) Thread.Sleep(m_PollDelay);

					int count = stream.Read(readBuf, 0, readBuf.Length);
					if (count <= 0) break;

					for (int i = 0; i < count; i++) pending.Add(readBuf[i]);
					DeliverMessages(pending);
				}
			}
			catch (Exception e)
			{
				// A local Disconnect closes the stream under the read; that is not an error.
				if (client != m_Client) return;
				lostReason = e.Message;
				if (OnIOError != null) OnIOError(e.Message);
			}

			if (client != m_Client) return;
			Close();
			if (OnConnectionLost != null) OnConnectionLost(lostReason);
		}

		void DeliverMessages(List<byte> pending)
		{
			int start = 0;
			for (int i = 0; i + 1 < pending.Count; i++)
			{
				if (pending[i] != END_BYTES[0] || pending[i + 1] != END_BYTES[1]) continue;

				byte[] body = pending.GetRange(start, i - start).ToArray();
				start = i + 2;
				i++;
				if (OnReceiveServerData != null) OnReceiveServerData(body);
			}
			pending.RemoveRange(0, start);
		}

		public void Send(byte[] bodyBuffer)
		{
			NetworkStream stream = m_Stream;
			if (!m_bConnected || stream == null)
			{
				Debug("send while not connected");
				return;
			}

			byte[] packet = new byte[bodyBuffer.Length + END_BYTES.Length];
			Buffer.BlockCopy(bodyBuffer, 0, packet, 0, bodyBuffer.Length);
			Buffer.BlockCopy(END_BYTES, 0, packet, bodyBuffer.Length, END_BYTES.Length);
			try
			{
				lock (this)
				{
					stream.Write(packet, 0, packet.Length);
				}
			}
			catch (Exception e)
			{
				if (OnIOError != null) OnIOError(e.Message);
			}
		}

		/// <summary>
		/// Closes the connection. An open one then reports OnConnectionLost from its own thread, as a socket notices its end
		/// (LOST_NOTICE_MS later, unless a newer Connect came first): a sign-out goes back to the login that way.
		/// </summary>
		public void Disconnect()
		{
			bool wasConnected = m_bConnected;
			Close();
			if (!wasConnected) return;
			Thread notice = new Thread(() =>
			{
				Thread.Sleep(LOST_NOTICE_MS);
				if (m_Client == null && OnConnectionLost != null) OnConnectionLost("closed");
			});
			notice.IsBackground = true;
			notice.Start();
		}

		void Close()
		{
			TcpClient client = m_Client;
			m_Client = null;
			m_Stream = null;
			m_bConnected = false;
			if (client != null)
			{
				client.Close();
			}
		}

		void Debug(string message)
		{
			if (OnDebugMessage != null) OnDebugMessage(message);
		}
	}
}
