/*
 * Holds one heat's reaction-time results read from a false-start file and writes them onto the
 * matching heat group's entries. A reader fills the numbers and SingleResults and sets HeatGroup.
 * SubmitToHeatgroup then copies each single result's reaction time onto its matched entry and
 * announces the change through GlobalListener.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.resources;

namespace norririo.competition.ExternalDevices.FailstartFile
{
    public class FailstartHeatResult
    {
        public FailstartHeatResult()
        {
            SingleResults = new List<FailstartSingleResult>();
            // Time starts at the time-of-day ticks of SqlDateTime.MinValue, which ToString treats
            // as "no time set".
            Time = TimeSpan.FromTicks(SqlDateTime.MinValue.TimeTicks);
        }
        public int Eventnumber { get; set; }
        public int Roundnumber { get; set; }
        public int Heatnumber { get; set; }
        public DateTime Date { get; set; }
        public TimeSpan Time { get; set; }
        public string Filename { get; set; }
        public List<FailstartSingleResult> SingleResults { get; set; }


        public HeatGroup HeatGroup { get; set; }

        public override string ToString()
        {
            string res = "";
            if (HeatGroup != null)
                res = HeatGroup.FullInfoNameLined;
            else
            {
                // With no heat group the label is the numbers only, prefixed by the time when it
                // is later than the sentinel: event 3, round 1, heat 2 at 14:05 gives "14:05-3 1
                // 2".
                if(Time > TimeSpan.FromTicks(SqlDateTime.MinValue.TimeTicks))
                    res += Time.ToString("hh\\:mm") + "-";
                res += Eventnumber + " " + Roundnumber + " " + Heatnumber;
            }
            return res;
        }

        /// <summary>
        /// A null group does nothing, and results with no matching entry are skipped without error.
        /// </summary>
        public void SubmitToHeatgroup(FotofinishSubmissionType submissionMode, HeatGroup hg)
        {
            if (hg == null)
                return;
            foreach (FailstartSingleResult singleRes in SingleResults)
            {
                // find entry
                SingleEntry entry = null;
                switch (submissionMode)
                {
                    case FotofinishSubmissionType.ByBib:
                        if (string.IsNullOrEmpty(singleRes.Bib))
                            entry = null;
                        else if (singleRes.Bib[0] == 'R')
                            entry = hg.Entries.FirstOrDefault(e => e.Competitor.ShortID.ToString() == singleRes.Bib.Replace("R", ""));
                        else
                            entry = hg.Entries.FirstOrDefault(e => e.Competitor.Bib == singleRes.Bib);
                        break;
                    case FotofinishSubmissionType.ByLane:
                        entry = hg.Entries.FirstOrDefault(e => e.HeatPosition == singleRes.Lane);
                        break;
                }
                if (entry != null)
                {
                    entry.ReactionTime = singleRes.ReactionTime;
                    GlobalListener.Instance.NotifyNetwork("this", entry, null, null, NetworkChangeHandleType.Instance);
                }
            }
        }
    }
}
