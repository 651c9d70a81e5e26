/*
 * Exports one heat group with its state, round and event identifiers, and its real competing
 * entries converted to OT_SingleEntry. For run events it also adds the heat wind and the
 * unofficial winner time; other event types leave both null. GenerationDt yields the current tick
 * count at each read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.OpenTrack.ExtendedOT
{
    public class OT_Result_Heat : OT_Heat
    {


        [XmlAttribute(AttributeName = "GenerationDt")]
        public string GenerationDt { get { return DateTime.Now.Ticks.ToString(); } set { } }

        /// <summary>
        /// Wind reading
        /// </summary>
        public string Wind
        {
            get; set;
        }

        /// <summary>
        /// the time, winner of this heat is currently at
        /// </summary>
        public string UnoffTime
        {
            get; set;
        }

        public string RoundState
        {
            get;set;
        }

        public Guid Event_ID
        {
            get; set;
        }

        public Guid Round_ID
        {
            get;set;
        }

        //Event_GMS_ID
        public string Event_GMS_ID
        {
            get; set;
        }

        public List<OT_SingleEntry> Entries
        {
            get; set;
        }

        public OT_Result_Heat()
        {

        }

        public OT_Result_Heat(HeatGroup hg)
            : base(hg)
        {
            if (EventTypeHelper.isRun(hg.Round.Event.Type))
            {
                if (hg.Wind.HasValue)
                {
                    // The format shows a sign and one decimal: 1.5 gives +1.5, -0.8 gives -0.8 and
                    // zero gives 0.0; without a wind reading Wind stays null.
                    this.Wind = hg.Wind.Value.ToString("+0.0;-0.0;0.0", CultureInfo.InvariantCulture);
                }

                // The winner time is turned into text with two decimals and then passed through
                // the display formatter.
                var timeString = TextHelper.GetTimeNormalString(hg.UnofficialWinnerTime, 2);

                this.UnoffTime = DisplayHelper.FormartValue(timeString, false);
            }

            this.Entries = new List<OT_SingleEntry>();

            // Ordered by heat position, with ties broken by sub-position, so entries appear in
            // start order.
            foreach (var singleentry in hg.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition).ToList())
            {
                this.Entries.Add(new OT_SingleEntry(singleentry));
            }

            this.RoundState = hg.RoundSquadState.ToString();
            this.Round_ID = hg.Round.ObjId;
            this.Event_ID = hg.Round.Event.ObjId;
            this.Event_GMS_ID = hg.Round.Event.EventCode;

        }

    }
}
