using System;
using System.Collections.Generic;

namespace norririo.resources
{
	/// <summary>
	/// This argument type holds the heatgroup or the heatgroup collection that has changed
	/// </summary>
	public class HeatgroupChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Exactly one of the two is set, depending on which constructor was used.
		/// </summary>
		public virtual EntityBase Heatgroup { get; private set; }
		public virtual IEnumerable<EntityBase> HeatgroupCollection { get; private set; }

		public HeatgroupChangedEventArgs(IEnumerable<EntityBase> heatgroupCollection)
		{ HeatgroupCollection = heatgroupCollection; }

		public HeatgroupChangedEventArgs(EntityBase heatgroup)
		{ Heatgroup = heatgroup; }
	}
}
