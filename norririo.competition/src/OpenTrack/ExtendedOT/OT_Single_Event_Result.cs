/*
 * Exports entries and their result details. OT_Entry copies the competitor and the round and class
 * ranks that every entry type shares, leaving each null when the source has none. OT_SingleEntry
 * adds heat rank, points, best value, wind, reaction time, qualification and, for field events,
 * one OT_DetailResult per input result, which holds the attempt number or bar height, the value
 * and the wind, depending on the event type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MoreLinq;
using norririo.resources;

namespace norririo.competition.OpenTrack.ExtendedOT
{
    public abstract class OT_Entry
    {

        public OT_Competitor? Competitor
        {
            get; set;
        }


        public string? RoundRank
        {
            get; set;
        }

        public string? ClassRank
        {
            get; set;
        }

        public string? BestValue
        {
            get; set;
        }


        public OT_Entry()
        {

        }

        public OT_Entry(Entry ent)
        {

            if (ent.Competitor != null)
            {
                Competitor = new OT_Competitor(ent.Competitor);
            }

            if (ent.Roundrank != null)
            {
                this.RoundRank = ent.Roundrank.ToString();
            }

            if (ent.Classrank != null)
            {
                this.ClassRank = ent.Classrank.ToString();
            }
        }
    }

    public class OT_SingleEntry : OT_Entry
    {

        public string? Startposition 
        {
            get; set;
        }


        public string? HeatRank
        {
            get; set;
        }

        public string? Points
        {
            get; set;
        }

        public string? BestWind
        {
            get; set;
        }

        public string? ReactionTime
        {
            get; set;
        }

        public string? Qualification
        {
            get; set;
        }

        public List<OT_DetailResult> DetailResults
        {
            get; set;
        }

        public string? TimeValue
        {
            get;
            set;
        }

        public OT_SingleEntry()
        {

        }

        public OT_SingleEntry(SingleEntry ent) : base(ent)
        {
            this.Startposition = ent.Position;
            // Points are joined with a vertical bar, e.g. 800 and 750 become 800|750; a null list
            // leaves Points null.
            this.Points = ent.getMultiPointsStringList(false)?.ToDelimitedString("|");

            if (ent.Grouprank != null)
            {
                this.HeatRank = ent.Grouprank.ToString();
            }

            if (ent.Best != null)
            {
                this.BestValue = ExternalDevices.DisplayOutput.DisplayHelper.FormartValue(ent.Best.ResolutionValueStringWithFails, false);

                // A best result that formats to nothing is exported as NM, the same text used when
                // there is no best at all.
                if (String.IsNullOrEmpty(this.BestValue))
                {
                    this.BestValue = "NM";
                }
                else
                {
                    if (resources.Helper.EventTypeHelper.isRun(ent.Round.Event.Type))
                    {
                        try
                        {
                            // The best value is read as milliseconds, e.g. 10230 gives
                            // 00:00:10:230; any failure is logged and TimeValue stays null.
                            this.TimeValue = TimeSpan.FromMilliseconds(ent.Best.Value).ToString("hh\\:mm\\:ss\\:fff");
                        }
                        catch (Exception)
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, "Unable to generate TimeValue for OT-Entry", GlobalLogLevel.Error);
                        }
                    }

                    if (ent.Best.Wind != null)
                    {
                        this.BestWind = ent.Best.Wind.Value.ToString("+0.0;-0.0;0.0", System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            else
            {
                this.BestValue = "NM";
            }


            // Runs export only the reaction time; other events export detail results instead, but
            // only when the entry has no fail state, otherwise DetailResults stays null.
            if (resources.Helper.EventTypeHelper.isRun(ent.Round.Event.Type))
            {
                this.ReactionTime = ent.ReactionTime.ToString();
            }
            else
            {
                if (!ent.HasFailState())
                {
                    DetailResults = new List<OT_DetailResult>();

                    foreach (var result in ent.InputResults)
                    {
                        DetailResults.Add(new OT_DetailResult(result));
                    }

                }
            }

            // The comparison uses enum order: from StartlistOfficial onwards the entry's
            // Qualification is used, and before that or without a heat group its
            // DirectQualification.
            if (ent.HeatGroup != null && ent.HeatGroup.RoundSquadState >= Dradetra.Athletics.Enums.RoundState.StartlistOfficial)
            {
                this.Qualification = ent.Qualification;
            }
            else
            {
                this.Qualification = ent.DirectQualification;
            }
        }

    }

    /// <summary>
    /// Class to store a result detail (try, height, wind, value)
    /// </summary>
    public class OT_DetailResult
    {
        public string? TryHeight
        {
            get;set;
        }

        public string? Value
        {
            get;set;
        }
        public string? Wind
        {
            get; set;
        }

        public OT_DetailResult()
        {

        }

        /// <summary>
        /// Fully qualified because Result alone would resolve to the OpenTrack Result class in this
        /// namespace.
        /// </summary>
        public OT_DetailResult(norririo.competition.Result res)
        {
            // For vertical jumps TryHeight holds the bar height with two decimals, e.g. 2.1 gives
            // 2.10, and Value holds the attempt string for that height.
            if (res.Entry?.Round?.Event?.Type == Dradetra.Athletics.Enums.EventType.VerticalJump)
            {
                this.TryHeight = res.Height.Value.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                this.Value = res.Highjumptries;
            }
            else
            {
                if (res.Entry?.Round?.Event?.Type == Dradetra.Athletics.Enums.EventType.HorizontalJump)
                {
                    // Order is zero-based, so the first attempt (Order 0) is exported as 1.
                    this.TryHeight = (res.Order + 1).ToString();
                    this.Value = res.GetResolutionValueString(System.Globalization.CultureInfo.InvariantCulture);

                    if (res.Wind != null)
                    {
                        this.Wind = res.Wind.Value.ToString("+0.0;-0.0;0.0", System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // Throws get attempt number and value but no wind; any other event type, or a
                    // result without entry, round or event, leaves all three fields null.
                    if (res.Entry?.Round?.Event?.Type == Dradetra.Athletics.Enums.EventType.Throw)
                    {
                        this.TryHeight = (res.Order + 1).ToString();
                        this.Value = res.GetResolutionValueString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }

}
