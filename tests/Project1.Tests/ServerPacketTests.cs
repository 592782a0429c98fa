/*
 * Builds a bare network application with one recording handler, pushes raw JSON packets in from a
 * separate thread, and steps the engine loop by hand to see when and on which thread the handler
 * runs.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;
using GameFramework;
using UnityEngine;
using Xunit;

// Packets from the game server: the connection thread queues the bytes, the game thread's frame
// hands them to VeldavelServerService, which picks the handler registered for the packet's PKID.
public class ServerPacketTests
{
	class App : NetGameApplication
	{
		/// <summary>
		/// Created in initialize after the base setup, so the handler exists once the application
		/// is set up.
		/// </summary>
		public PingSlot Slot;
		protected override void initialize()
		{
			base.initialize();
			Slot = new PingSlot(this);
		}
	}

	class PingSlot : BaseHandler
	{
		/// <summary>
		/// Got and Threads grow together, one entry per delivered ping, so index 0 of each
		/// describes the same packet.
		/// </summary>
		public List<JSONPG_StoC_Ping> Got = new List<JSONPG_StoC_Ping>();
		public List<int> Threads = new List<int>();
		public PingSlot(NetGameApplication app) : base(app) { }
		protected override void initServerHandler()
		{
			registerServerListener(PacketID.ENUM_JSONPG_StoC_Ping, typeof(JSONPG_StoC_Ping), data =>
			{
				Got.Add((JSONPG_StoC_Ping)data);
				Threads.Add(Thread.CurrentThread.ManagedThreadId);
			});
		}
	}

	static void FromConnectionThread(App app, params string[] packets)
	{
		Thread t = new Thread(() =>
		{
			foreach (string p in packets)
				app.messageService.SendAsynMessage(new ServerMessage(ENUM_MessageID.GAMESERVER_RECEIVED_DATA_EVENT, null, Encoding.UTF8.GetBytes(p)));
		});
		t.Start();
		// Joining means every packet is queued before the caller goes on, yet none is handled
		// until a frame runs.
		t.Join();
	}

	static void Run(System.Action<App> body)
	{
		// Quit sits in finally, so the loop is shut down even when the body's assertions throw.
		try
		{
			App app = new GameObject("app").AddComponent<App>();
			// One frame runs before the body so the application is set up before any packet is
			// sent.
			EngineLoop.RunFrame(0.02f);
			body(app);
		}
		finally { EngineLoop.Quit(); }
	}

	[Fact]
	public void APacketReachesItsHandlerOnTheGameThreadAtTheNextFrame()
	{
		Run(app =>
		{
			FromConnectionThread(app, "{\"AuthCode\":\"a1\",\"ServerName\":\"GameServer\",\"PKID\":30}");
			// Nothing arrives before the frame, which shows that delivery waits for the game
			// thread.
			Assert.Empty(app.Slot.Got);
			EngineLoop.RunFrame(0.02f);
			Assert.Single(app.Slot.Got);
			Assert.Equal("a1", app.Slot.Got[0].AuthCode);
			Assert.Equal("GameServer", app.Slot.Got[0].ServerName);
			// The handler ran on the thread that steps the frames, not on the sending thread.
			Assert.Equal(Thread.CurrentThread.ManagedThreadId, app.Slot.Threads[0]);
		});
	}

	[Fact]
	public void APacketWithNoHandlerIsDroppedAndLaterPacketsStillArrive()
	{
		Run(app =>
		{
			// The unknown PKID 33333 goes first, and the ping after it must still arrive within
			// the same frame.
			FromConnectionThread(app, "{\"AuthCode\":\"x\",\"PKID\":33333}", "{\"AuthCode\":\"b2\",\"ServerName\":\"ChatServer\",\"PKID\":30}");
			EngineLoop.RunFrame(0.02f);
			Assert.Single(app.Slot.Got);
			Assert.Equal("b2", app.Slot.Got[0].AuthCode);
		});
	}
}
