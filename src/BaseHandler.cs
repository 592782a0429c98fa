using System;
using GameFramework;

/// <summary>
/// Base of the packet handlers. The constructor calls initServerHandler, where a handler ties
/// each packet id to its payload type and its receiving method.
/// </summary>
public class BaseHandler
{
	protected NetGameApplication gameApplication;

	public BaseHandler(NetGameApplication gameApplication)
	{
		this.gameApplication = gameApplication;
		initServerHandler();
	}

	protected virtual void initServerHandler()
	{
	}

	protected void registerServerListener(PacketID id, Type type, VeldavelServerService.ReceivedDataDelegate handler)
	{
		gameApplication.serverSevice.registerListener(id, type, handler);
	}

	protected void registerServerListener(int id, Type type, VeldavelServerService.ReceivedDataDelegate handler)
	{
		registerServerListener((PacketID)id, type, handler);
	}
}
