using System.Collections.Generic;
using norririo.resources;
using SocketServerLib.Message;
using SocketServerLib.SocketHandler;

namespace norririo.asynccomm
{
	/// <summary>
	/// Holds a single entity and an entity list together with their change handling type.
	/// </summary>
	public class BroadcastObject
	{
		public EntityBase Entity;
		public List<EntityBase> EntityList;
		public NetworkChangeHandleType HandlerType;
		// Received message and the connection it came from (server side), so answers skip or target it.
		public AbstractMessage Message;
		public AbstractTcpSocketClientHandler ExceptHandler;
	}
}
