/*
 * Resolves a cross pair of a Class and an Event, in that order, to the EventsClasses entry linking
 * them. It returns null when either input is missing or wrongly typed, when the class has no
 * links, or when no link names that event. With duplicates, the first match is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Statistica.Datamodel;
using norririo.resources.Controls.MultiSelectGrid;

namespace Statistica.Converter
{
	public class EvclCrossResolver : ICrossObjectResolver
	{
		public object CrossResolve(object[] cross)
		{
			Class cl = cross[0] as Class;
			Event evt = cross[1] as Event;

			if ( cl == null || evt == null )
				return null;
			if ( cl.EventsClasses == null )
				return null;

			List<EventsClasses> evcls = cl.EventsClasses.Where(ec => ec.Event == evt).ToList();
			EventsClasses evcl = evcls.FirstOrDefault();
			if ( evcl != null )
				return evcl;
			return null;
		}
	}
}
