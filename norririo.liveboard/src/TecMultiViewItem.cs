/*
 * Holds an id, heat group, result and after-try flag together as public mutable fields; the
 * constructor sets all four, replacing the field defaults.
 */
using System.Xml.Serialization;

using norririo.competition;
using norririo.resources;
using norririo.torrazo;
using norririo;
using norririo.asynccomm;

namespace norririo.liveboard
{
	public class TecMultiViewItem
	{
		public int ID = -1;
		public HeatGroup HG = null;
		public Result Result = null;
		public bool IsAfterTry = false;

		public TecMultiViewItem(int id, HeatGroup hg, Result result, bool isAfterTry)
		{
			ID = id;
			HG = hg;
			Result = result;
			IsAfterTry = isAfterTry;
		}
	}
}
