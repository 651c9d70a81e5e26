/*
 * Builds the legend table printed with a round, listing only the abbreviations that occur among
 * the round's competing entries that have a heat group. Each Add...Tags method scans those entries
 * and returns the block, so the methods can be chained. Most of them add LegendTag values to
 * LegendTags, but AddRecordsTags writes finished record lines straight into the private legendData
 * list. getContentBlock then translates every collected tag, appends the text after any record
 * lines already present, and lays all lines out four to a row beneath a heading cell.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.OrisPrints
{
    public class OrisLegendBlock : BlockbasedPrintBlock
    {

        /// <summary>
        /// Holds the final legend lines in display order: ready-made record text first, then
        /// translated tags, with AddIfNotExists keeping each line only once.
        /// </summary>
        private List<string> legendData = new List<string>();

        /// <summary>
        /// Public and settable, so tags can also be added from outside the Add methods; they are
        /// turned into text only at render time.
        /// </summary>
        public List<LegendTag> LegendTags { get; set; } = new List<LegendTag>();

        public OrisLegendBlock(Round rd)
        {
            Type = PrintBlockType.Content;
        }

        /// <summary>
        /// Adds trial-symbol tags for field events. Vertical jumps are read from the attempt
        /// strings and horizontal jumps from sentinel result values; any other event type adds
        /// nothing.
        /// </summary>
        public OrisLegendBlock AddDetailResultsTags(Round rd)
        {
            // Only entries placed in a heat group are considered, and every Add method in this
            // class uses the same filter.
            foreach (SingleEntry e in rd.RealCompetingSingleEntries.Where(se => se.HeatGroup != null).ToList())
            {
                if (rd.Event.Type == EventType.VerticalJump)
                {
                    // Flattens every result's attempt string into one character list. For example,
                    // results with "XO" and "-" give X, O and -, which add FailedTrial, ValidTrial
                    // and PassedTrial below.
                    List<Char> ls = e.InputResults.SelectMany<Result, Char>(r => r.Highjumptries).ToList();
                    if (ls.Contains('X'))
                    {
                        this.LegendTags.AddIfNotExists(LegendTag.FailedTrial);
                    }

                    if(ls.Contains('O'))
                    {
                        this.LegendTags.AddIfNotExists(LegendTag.ValidTrial);
                    }

                    // The check is case-sensitive: only a lower-case r marks a retired trial.
                    if (ls.Contains('r'))
                    {
                        this.LegendTags.AddIfNotExists(LegendTag.TrialRetired);
                    }
                        
                    if (ls.Contains('-'))
                    {
                        this.LegendTags.AddIfNotExists(LegendTag.PassedTrial);
                    }
                }
                else if (rd.Event.Type == EventType.HorizontalJump || rd.Event.Type == EventType.VerticalJump)
                {
                    // Here each result's Value encodes the attempt: -1 is a failed trial and -2 is
                    // a trial not jumped, which its attempt string then splits further.
                    foreach (Result r in e.InputResults)
                    {
                        if (r.Value == -1)
                        {
                            this.LegendTags.AddIfNotExists(LegendTag.FailedTrial);
                        }

                        if (r.Value == -2)
                        {
                            // An attempt string of exactly "r" means retired; any other string
                            // with -2, including null or empty, is shown as a passed trial.
                            if (r.Highjumptries == "r")
                            {
                                this.LegendTags.AddIfNotExists(LegendTag.TrialRetired);
                            }
                            else
                            {
                                this.LegendTags.AddIfNotExists(LegendTag.PassedTrial);
                            }
                        }
                    }

                }
            }
            return this;
        }

        /// <summary>
        /// Adds status tags from each entry's state (DNS, DSQ, cancelled, DNF); states not listed
        /// in the switch add nothing there.
        /// </summary>
        public OrisLegendBlock AddResultsTags(Round rd)
        {

            foreach (SingleEntry e in rd.RealCompetingSingleEntries.Where(se => se.HeatGroup != null).ToList())
            {
                switch (e.State)
                {
                    case EntryState.Dns:
                        this.LegendTags.AddIfNotExists(LegendTag.Dns);
                        break;
                    case EntryState.Dsq:
                        this.LegendTags.AddIfNotExists(LegendTag.Dsq);
                        break;
                    case EntryState.Can:
                        this.LegendTags.AddIfNotExists(LegendTag.Can);
                        break;
                    case EntryState.Dnf:
                        this.LegendTags.AddIfNotExists(LegendTag.Dnf);
                        break;
                }

                // An entry still set to compete but with no positive best value, for example
                // BestValue 0 or -1, gets the not-marked tag.
                if (e.State == EntryState.Set && e.BestValue <= 0)
                {
                    this.LegendTags.AddIfNotExists(LegendTag.NotMarked);
                }

                if (e.IsLapped)
                {
                    this.LegendTags.AddIfNotExists(LegendTag.Lapped);
                }

            }

            return this;

        }

        /// <summary>
        /// Adds disciplinary tags: red card, a warning shown as a yellow card, and lane
        /// infringement when earlier infringements exist. A null infringement list counts as none.
        /// </summary>
        public OrisLegendBlock AddGeneralEntryTags(Round rd)
        {

            foreach (SingleEntry e in rd.RealCompetingSingleEntries.Where(se => se.HeatGroup != null).ToList())
            {
                if (e.RedCard)
                {
                    this.LegendTags.AddIfNotExists(LegendTag.RedCard);
                }

                if (e.Warning)
                {
                    this.LegendTags.AddIfNotExists(LegendTag.YellowCard);
                }

                if ((e.PreviousLaneInfringements != null) && (e.PreviousLaneInfringements.Any()))
                {
                    this.LegendTags.AddIfNotExists(LegendTag.LaneInfringement);
                }

            }

            return this;
        }

        public OrisLegendBlock AddRecordsTags(Round rd)
        {

            // Declared outside the entry loop, so it accumulates keys across all entries; a key
            // prefixed with = denotes an equalled record.
            List<string> recordKeys = new List<string>();

            foreach (SingleEntry e in rd.RealCompetingSingleEntries.Where(se => se.HeatGroup != null).ToList())
            {
                foreach (Tuple<string, Result> el in e.GetRecordStringList(true))
                {
                    recordKeys.AddIfNotExists(el.Item1);
                }

                // Runs once per entry against the keys gathered so far, ordered by ascending
                // priority. Because AddIfNotExists stops repeats, a record's line is placed when
                // its key first appears.
                foreach (Record rec in rd.GetRecordsList(false, RecordTrackCaller.PrintTag, false).OrderBy(t => t.ResolverTracker.Priority))
                {

                    if (recordKeys.Contains(rec.Code))
                    {
                        // A broken record becomes its code, three dots, then its long name.
                        this.legendData.AddIfNotExists(rec.Code + "..." + rec.ResolverTracker.Longname);
                    }
                    else if (recordKeys.Contains("=" + rec.Code))
                    {
                        // An equalled record uses a localized format string, with the code as
                        // argument 0 and the long name as argument 1.
                        this.legendData.AddIfNotExists(String.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("norririo.resources:printing:record_equal_legend"), rec.Code, rec.ResolverTracker.Longname));
                    }
                }

                // Personal and season bests are shown as tags rather than record lines, and the =
                // prefix selects the equalled variant.
                if (recordKeys.Contains("PB"))
                {
                    this.LegendTags.AddIfNotExists(LegendTag.Personalbest);
                }

                if (recordKeys.Contains("=PB"))
                {
                    this.LegendTags.AddIfNotExists(LegendTag.PersonalbestEqual);
                }

                if (recordKeys.Contains("SB"))
                {
                    this.LegendTags.AddIfNotExists(LegendTag.Seasonbest);
                }

                if (recordKeys.Contains("=SB"))
                {
                    this.LegendTags.AddIfNotExists(LegendTag.SeasonbestEqual);
                }
            }

            return this;

        }


        /// <summary>
        /// Maps each entry's qualification code to a tag. Lower- and upper-case q are split into
        /// run and technical variants by event type, and codes with no matching case, including
        /// null, add nothing.
        /// </summary>
        public OrisLegendBlock AddQualificationTags(Round rd)
        {

            foreach (SingleEntry e in rd.RealCompetingSingleEntries.Where(se => se.HeatGroup != null).ToList())
            {
                switch (e.Qualification)
                {
                    case "q":
                        if (e.Round.Event.Type.isRun())
                        {
                            this.LegendTags.AddIfNotExists(LegendTag.smallQRun);
                        }
                        else
                        {
                            this.LegendTags.AddIfNotExists(LegendTag.smallQTech);
                        }

                        break;

                    case "Q":
                        if (e.Round.Event.Type.isRun())
                        {
                            this.LegendTags.AddIfNotExists(LegendTag.bigQRun);
                        }
                        else
                        {
                            this.LegendTags.AddIfNotExists(LegendTag.bigQTech);
                        }

                        break;

                    case "qD":
                        this.LegendTags.AddIfNotExists(LegendTag.starQ);
                        break;

                    case "q+":
                        this.LegendTags.AddIfNotExists(LegendTag.plusQ);
                        break;

                    case "v":
                        this.LegendTags.AddIfNotExists(LegendTag.resignation);
                        break;

                    case "v+":
                        this.LegendTags.AddIfNotExists(LegendTag.resignationByDraw);
                        break;

                    case "qJ":
                        this.LegendTags.AddIfNotExists(LegendTag.qualifiedByJury);
                        break;

                    case "qR":
                        this.LegendTags.AddIfNotExists(LegendTag.qualifiedByReferee);
                        break;

                }
            }

            return this;
        }
        /// <summary>
        /// Returns an empty area when there is nothing to list, so neither the heading nor an empty
        /// table is printed.
        /// </summary>
        public override RenderObject getContentBlock()
        {
            RenderArea legendRA = new RenderArea();
            RenderTable renTab = new RenderTable();
            int legendCols; 


            // Each tag is looked up under a resource key of LegendTags_ plus its enum name.
            // Calling this again does not duplicate lines, because AddIfNotExists skips existing
            // text.
            foreach (LegendTag lt in this.LegendTags)
            {
                string s = NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:LegendTags_" + lt.ToString());
                this.legendData.AddIfNotExists(s);
            }

            if (this.legendData.Count < 1)
            {
                return (legendRA);
            }
            legendRA.Children.Add(renTab);
            legendCols = 4;
            renTab.Style.Borders.All = thinLine;

            // Four fixed columns of 4.5 cm make the table 18 cm wide.
            for (int i = 0; i < legendCols; i++)
            {
                renTab.Cols[i].Width = new Unit(4.5, UnitTypeEnum.Cm);
            }

            int row = 0, col = 0;

            // The heading sits alone in row 0, column 0; legend lines start on row 1.
            renTab.Cells[row, col].RenderObject = new RenderText(
                         NorririoLocExtension.GetLocalizedValue<String>("norririo.resources:printing:legend"),
                         smallerBoldFont);
            row++;
            foreach (String s in this.legendData)
            {
                renTab.Cells[row, col].RenderObject = new RenderText(
                             s,
                             smallerFont);
                // Fills each row left to right and wraps after the fourth column. For example, six
                // lines fill row 1 and the first two cells of row 2.
                col++;
                if (col >= legendCols)
                {
                    col = 0;
                    row++;
                    
                }
            }


            return (legendRA);
        }

    }
}
