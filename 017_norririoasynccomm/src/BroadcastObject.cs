using System.Collections.Generic;
using norririo.resources;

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
	}
}
